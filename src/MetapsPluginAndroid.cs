/*
 * Connects C# to an Android Java wrapper class. Static methods forward calls, by Java method name,
 * through a lazily created AndroidJavaClass. Public instance methods take callbacks and raise
 * matching static C# events. Awake renames the host object to the class name and passes that name
 * to the Java side, so the object must be awake before callbacks can reach it. Offer callbacks
 * turn a JSON string into a Java offer object, copy its fields into an Offer, release the Java
 * reference and only then raise the event.
 */
using UnityEngine;
using System;

public class MetapsPluginAndroid : MonoBehaviour {

    // Android metaps plugin
    static private AndroidJavaClass factory;

    // events
    public static event Action<int, Offer> retrievePoints;
    /// <summary>
    /// Static events survive scene changes, so subscribers must unsubscribe themselves. Each one is
    /// null while nobody has subscribed.
    /// </summary>
    public static event Action<Offer> finalizeOfferOnError;
    public static event Action onStartWaiting, onShowDialog, onNoFeaturedApplication, onCancelDialog, onDownloadApplication, onShowDialogNotPossible;

    /// <summary>
    /// The Java class is created on first use and only on Android. Elsewhere the property returns
    /// null and logs the loading message on every access.
    /// </summary>
    private static AndroidJavaClass Factory
    {
        get
        {
            if (factory == null)
            {
                Debug.Log("Loading metaps unity wrapper");
                if (Application.platform == RuntimePlatform.Android)
                {
                    factory = new AndroidJavaClass("net.metaps.sdk.UnityWrapper");
                }
            }
            return factory;
        }
    }

    /// <summary>
    /// The object name is set before SetCallbackHandler because the Java side is given that exact
    /// name, the class name. Callbacks sent to any other name would find no target.
    /// </summary>
    void Awake()
    {
        gameObject.name = GetType().ToString();
        SetCallbackHandler(gameObject.name);
        Debug.Log("Wrapper sends message to " + gameObject.name);
        // Keeps the callback target alive across scene loads.
        DontDestroyOnLoad(this);
    }

    private static void SetCallbackHandler(string handlerName)
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            Factory.CallStatic("setHandlerName", handlerName);
        }
    }

    #region Static methods

    /// <summary>
    /// Returns the integer the Java side uses for production mode, for passing as Initialize's mode
    /// argument.
    /// </summary>
    public static int SdkModeProduction()
    {
        return Factory.CallStatic<int>("getSdkModeProductionValue");
    }

    /// <summary>
    /// Returns the integer for test mode, used in the same way as the production value.
    /// </summary>
    public static int SdkModeTest()
    {
        return Factory.CallStatic<int>("getSdkModeTestValue");
    }

    /// <summary>
    /// Does nothing off Android. The mode is normally one of the two values read above.
    /// </summary>
    public static void Initialize(string clientId, string applicationId,
                                                    string applicationKey, bool useReceiver, int mode)
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            Factory.CallStatic("initialize", clientId, applicationId, applicationKey, useReceiver, mode);
        }
    }

    public static bool IsInitializationFinished()
    {
        return Factory.CallStatic<bool>("isInitializationFinished");
    }

    public static void LaunchOfferWall(string endUserId, string scenario)
    {
        Factory.CallStatic("launchOfferWall", endUserId, scenario);
    }

    public static void SendAction(string clientId, string applicationId, string applicationKey, int mode)
    {
        Factory.CallStatic("sendAction", clientId, applicationId, applicationKey, mode);
    }

    public static void CheckInvitation()
    {
        Factory.CallStatic("checkInvitation");
    }

    public static void RunInstallReport()
    {
        Factory.CallStatic("runInstallReport");
    }

    public static void PrepareFeaturedAppDialog(string endUserId, string scenario)
    {
        Factory.CallStatic("prepare", endUserId, scenario);
    }

    public static void ShowFeaturedAppDialog(bool useListener)
    {
        Factory.CallStatic("show", useListener);
    }

    #endregion

    #region Call back methods from Android

    /// <summary>
    /// Builds the offer only when someone is subscribed. The reward for the end user is passed
    /// separately as the first event argument.
    /// </summary>
    public void ReceiverRetrieve(string offerJsonString)
    {
        if (retrievePoints != null)
        {
            var androidOffer = Factory.CallStatic<AndroidJavaObject>("buildOfferFromJson", offerJsonString);
            var offer = new Offer(androidOffer);
            // The Java reference is released once the Offer has copied every field, so handlers
            // get a plain C# snapshot.
            androidOffer.Dispose();
            retrievePoints(offer.RewardEndUser, offer);
        }
    }

    public void ReceiverFinalizeOnError(string offerJsonString)
    {
        if (finalizeOfferOnError != null)
        {
            // Uses the Java side's finalizeOfferOnError to turn the JSON into an offer object. The
            // copy-then-release order matches ReceiverRetrieve.
            var androidOffer = Factory.CallStatic<AndroidJavaObject>("finalizeOfferOnError", offerJsonString);
            var offer = new Offer(androidOffer);
            androidOffer.Dispose();
            finalizeOfferOnError(offer);
        }
    }

    /// <summary>
    /// The featured-app dialog callbacks below each raise their event only when it has a
    /// subscriber.
    /// </summary>
    public void FeaturedAppDialogOnStartWaiting()
    {
        if (onStartWaiting != null) onStartWaiting();
    }

    public void FeaturedAppDialogOnShowDialog()
    {
        if (onShowDialog != null) onShowDialog();
    }

    public void FeaturedAppDialogOnNoFeaturedApplication()
    {
        if (onNoFeaturedApplication != null) onNoFeaturedApplication();
    }

    public void FeaturedAppDialogOnCancelDialog()
    {
        if (onCancelDialog != null) onCancelDialog();
    }

    public void FeaturedAppDialogOnDownloadApplication()
    {
        if (onDownloadApplication != null) onDownloadApplication();
    }

    public void FeaturedAppDialogOnShowDialogNotPossible()
    {
        if (onShowDialogNotPossible != null) onShowDialogNotPossible();
    }

    #endregion

    #region Sub classes

    /// <summary>
    /// An immutable snapshot of a Java offer object. Each getter is called once, in the
    /// constructor.
    /// </summary>
    public class Offer
    {
        public readonly string AppId, CampaignId, PackageName, Scenario, AppName;
        public readonly int RewardEndUser, RewardDeveloper, OfferStatus;

        public Offer(AndroidJavaObject androidOffer)
        {
            AppId = androidOffer.Call<string>("getAppId");
            CampaignId = androidOffer.Call<string>("getCampaignId");
            PackageName = androidOffer.Call<string>("getPackageName");
            Scenario = androidOffer.Call<string>("getScenario");
            AppName = androidOffer.Call<string>("getAppName");
            RewardEndUser = androidOffer.Call<int>("getRewardForUser");
            // RewardDeveloper comes from the Java getter getRewardForMedia.
            RewardDeveloper = androidOffer.Call<int>("getRewardForMedia");
            OfferStatus = androidOffer.Call<int>("getStatus");
        }
    }
    #endregion
}
