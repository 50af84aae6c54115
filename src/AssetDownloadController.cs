/*
 * Drives the startup loading screen through three stages, each marked by a flag: player creation,
 * reference data download and dynamic player data download. Awake either begins player creation
 * when no PlayerID is stored, or, for a returning player, requests the reference URL and marks
 * creation done. Outside callers then report progress through enableDownloadingText,
 * finishRefDownload and finishDynamicDownload. Update polls the flags each frame, starts the
 * dynamic download once the first two are set, and opens the home screen when all three are. The
 * Game object's timer runs from Awake until that point.
 */
using UnityEngine;
using System;
using WyrmTale;

public class AssetDownloadController : MonoBehaviour
{
    private ViewController viewController;
    private NetworkController networkController;
    private CommonScreenObject commonScreenObject;
    private AssetDownloadCSVReader assetDownloadCSVReader;
    private SdkController sdkController;

    private UISlider PercentageBar;
    private UILabel loadingLabel;

    private UIToggle accept_checkbox;
    private UILabel assetTextChecking;
    private UILabel assetTextDownloading;

    private GameObject button_connect;
    private GameObject button_noConnect;

    private bool createPlayerFinished;
    private bool refDownloadFinished;
    private bool dynamicDownloading;
    private bool dynamicDownloadFinished;

    void Awake()
    {
        viewController = GameObject.Find("ViewController").GetComponent<ViewController>();
        networkController = GameObject.Find("NetworkController").GetComponent<NetworkController>();
        commonScreenObject = GameObject.Find("CommonScreenObject").GetComponent<CommonScreenObject>();
        assetDownloadCSVReader = GameObject.Find("AssetDownloadCSVReader").GetComponent<AssetDownloadCSVReader>();
        sdkController = GameObject.Find("SdkController").GetComponent<SdkController>();

        PercentageBar = GameObject.Find("PercentageBar").GetComponent<UISlider>();
        loadingLabel = GameObject.Find("loadingLabel").GetComponent<UILabel>();

        PercentageBar.value = 0;
        loadingLabel.text = "0";

        assetTextChecking = GameObject.Find("assetTextChecking").GetComponent<UILabel>();
        assetTextDownloading = GameObject.Find("assetTextDownloading").GetComponent<UILabel>();
        assetTextDownloading.enabled = false;

        GameObject.Find("Game").GetComponent<Game>().startTimer();

        assetDownloadCSVReader.replaceTextInChildren(GameObject.Find("Panel_assetDownload"));

        // insertPlayer writes this key, so an empty value means no player has been created on this
        // device.
        if (PlayerPrefs.GetString("PlayerID").Equals(String.Empty))
        {
            sendCreateNoFB();
        }
        else
        {
            JsonFileController jsonControl = GameObject.Find("JsonFileController").GetComponent<JsonFileController>();

            // A blank local reference data file sets Constants.AUTODOWNLOAD to true before the
            // reference URL is requested.
            if (!jsonControl.checkContent(Constants.PATH_REF_DATA))
            {
                CommonAPI.debug("blank file");
                Constants.AUTODOWNLOAD = true;
            }

            networkController.getRefURL();
            createPlayerFinished = true;
        }

        dynamicDownloading = false;

        updateLogo();
    }

    void Update()
    {
        // Completion is tested first, so once all three flags are true the dynamic-download branch
        // is no longer taken.
        if(createPlayerFinished && refDownloadFinished && dynamicDownloadFinished)
        {
            viewController.startHomeScreen();
            GameObject.Find("Game").GetComponent<Game>().stopTimer();
        }
        else if(createPlayerFinished && refDownloadFinished && !dynamicDownloading)
        {
            dynamicDownloading = true;
            networkController.getAllPlayerInfo();
        }
    }

    private void updateLogo()
    {
        GameObject logoObject = GameObject.Find("FenlarixLogo");
        UITexture logoTexture = logoObject.GetComponent<UITexture>();
        logoTexture.mainTexture = (Texture2D)commonScreenObject.loadTexture("Texture/Atlas/UI/AssetDownload/" + CommonAPI.getTexturePrefix(Constants.LANGUAGE) + "_logo");
    }

    public void disableButton()
    {
        button_connect.GetComponent<UIButton>().isEnabled = false;
        button_noConnect.GetComponent<UIButton>().isEnabled = false;

        button_connect.GetComponent<UIButton>().UpdateColor(false, true);
        button_noConnect.GetComponent<UIButton>().UpdateColor(false, true);
    }

    public void enableButton()
    {
        button_connect.GetComponent<UIButton>().isEnabled = true;
        button_noConnect.GetComponent<UIButton>().isEnabled = true;

        button_connect.GetComponent<UIButton>().UpdateColor(true, true);
        button_noConnect.GetComponent<UIButton>().UpdateColor(true, true);
    }

    public void sendCreateNoFB()
    {
        // With no checkbox referenced, creation proceeds as if the terms were accepted. With an
        // unticked box the terms popup is shown instead and creation waits.
        if (accept_checkbox != null)
        {
            if (accept_checkbox.value)
            {
    		CommonAPI.debug("sendCreateNoFB");
                viewController.closeCreatePlayerPopup();

                // Only this one publisher value routes to language selection first; every other
                // publisher goes straight to name input.
                if (Constants.PUBLISHER == "WELVONIX")
                {
                    viewController.startLanguageSelectPopUp();
                }
                else
                {
                    viewController.startInputNamePopUp();
                }
            }
            else
            {
                viewController.showAssetDownloadPopup(AssetDownloadPopupType.AssetDownloadPopupTypeTandC, RetryDlFunctionType.RetryDlFunctionTypeBlank, null);
            }
        }
        else
        {
    		CommonAPI.debug("sendCreateNoFB");
            viewController.closeCreatePlayerPopup();

            if (Constants.PUBLISHER == "WELVONIX")
            {
                viewController.startLanguageSelectPopUp();
            }
            else
            {
                viewController.startInputNamePopUp();
            }
        }
    }

    public void sendCreateWithFB()
    {
        if (accept_checkbox != null)
        {
            if (accept_checkbox.value)
            {
    		    CommonAPI.debug("sendCreateWithFB");
            }
            else
            {
                viewController.showAssetDownloadPopup(AssetDownloadPopupType.AssetDownloadPopupTypeTandC, RetryDlFunctionType.RetryDlFunctionTypeBlank, null);
            }
        }
        else
        {
        	CommonAPI.debug("sendCreateWithFB");
        }
    }

    public void insertPlayer(JSON playerJSON)
    {
        CommonAPI.debug("playerID insert: " + CommonAPI.Encrypt(playerJSON.ToString("playerID"), Constants.ENCODE_KEY_PLAYER));
        // The stored ID is encrypted with ENCODE_KEY_PLAYER, so anything reading PlayerPrefs
        // "PlayerID" gets the encrypted form, and the empty check in Awake only tests for
        // presence.
        PlayerPrefs.SetString("PlayerID", CommonAPI.Encrypt(playerJSON.ToString("playerID"), Constants.ENCODE_KEY_PLAYER));
    }

    public void enableDownloadingText()
	{
        assetTextChecking.enabled = false;
        assetTextDownloading.enabled = true;

        // The bar advances in fixed thirds: 0.33 here, 0.66 after reference data and 1.0 after
        // dynamic data.
        setLoadingBar(0.33f);

        createPlayerFinished = true;
	}

    public void finishRefDownload()
    {
        refDownloadFinished = true;
        setLoadingBar(0.66f);
    }

    public void finishDynamicDownload()
	{
        dynamicDownloadFinished = true;
        setLoadingBar(1.0f);
	}

    public void openTandCURL()
    {
        Application.OpenURL(Constants.URL_TANDC);
    }

    private void setLoadingBar(float aVal)
	{
        PercentageBar.value = aVal;
        // The label shows a rounded percentage; for example 0.33 becomes 33 and 0.66 becomes 66.
        loadingLabel.text = Mathf.Round(aVal * 100).ToString();
	}
}
