/*
 * Drives a popup that reports download, account and reward states and lets the player retry a
 * failed network step. showPopup stores the step to repeat, finds the popup's text and button
 * objects by name and hides them all. It then turns on the text and button set for the chosen type
 * and has the CSV reader rewrite the text under Content. retryDownload later repeats the stored
 * step, using any hash saved through setFacebookHashResult, and closes the popup through
 * ViewController, as dismissPopup also does.
 */
using System.Collections.Generic;
using UnityEngine;

public class AssetDownloadPopupController : MonoBehaviour {
    AssetDownloadCSVReader assetDownloadCSVReader;
	NetworkController networkController;
	GameObject content;
	GameObject button_download;
	GameObject button_ok;
	GameObject button_okTandC;
	GameObject button_retry;
	GameObject button_retryFirstTime;
	GameObject button_skip;
	GameObject textCongratulations;
	GameObject textFacebookError;
	GameObject textFacebookExist;
	GameObject textFirstTime;
	GameObject textShardReward;
	GameObject textSubsequentTime;
	GameObject textTandC;
	GameObject textNewVersion;
	/// <summary>
	/// Request to repeat on retry; it is overwritten on every showPopup call and read only in
	/// retryDownload.
	/// </summary>
	RetryDlFunctionType functionType;
	/// <summary>
	/// Hash passed to the Facebook-based sends on retry; it holds whatever setFacebookHashResult
	/// last stored, or null if that was never called.
	/// </summary>
	Dictionary<string,object> facebookHashResult;

	/// <summary>
	/// Both helpers are looked up by name once at startup, so objects with these names must be in
	/// the scene and active when this component awakes.
	/// </summary>
	void Awake() {
        assetDownloadCSVReader = GameObject.Find("AssetDownloadCSVReader").GetComponent<AssetDownloadCSVReader>();
		networkController = GameObject.Find("NetworkController").GetComponent<NetworkController>();
	}
	
	public void setContent()
	{
		// GameObject.Find returns only active objects, so every element named here must be active
		// when this runs. Hiding them all afterwards lets each show method start from a blank
		// popup and enable just its own parts.
		content = GameObject.Find("Content");

		textCongratulations = GameObject.Find("textCongratulations");
		textFacebookError = GameObject.Find("textFacebookError");
		textFacebookExist = GameObject.Find("textFacebookExist");
		textFirstTime = GameObject.Find("textFirstTime");
		textShardReward = GameObject.Find("textShardReward");
		textSubsequentTime = GameObject.Find("textSubsequentTime");
		textTandC = GameObject.Find("textTandC");
        textNewVersion = GameObject.Find("textNewVersion");

		button_download = GameObject.Find("button_download");
		button_ok = GameObject.Find("button_ok");
		button_okTandC = GameObject.Find("button_okTandC");
		button_retry = GameObject.Find("button_retry");
		button_retryFirstTime = GameObject.Find("button_retryFirstTime");
		button_skip = GameObject.Find("button_skip");

		textCongratulations.SetActive(false);
		textFacebookError.SetActive(false);
		textFacebookExist.SetActive(false);
		textFirstTime.SetActive(false);
		textShardReward.SetActive(false);
		textSubsequentTime.SetActive(false);
		textTandC.SetActive(false);
        textNewVersion.SetActive(false);

		button_download.SetActive(false);
		button_retryFirstTime.SetActive(false);
		button_retry.SetActive(false);
		button_skip.SetActive(false);
		button_ok.SetActive(false);
		button_okTandC.SetActive(false);
	}
	
	private void showPopupFirstTime(string textLabel = "")
	{
		textFirstTime.SetActive(true);
		button_retryFirstTime.SetActive(true);

		// Text replacement runs after the activations; every show method ends with this same call
		// on content.
		assetDownloadCSVReader.replaceTextInChildren(content);
	}

	private void showPopupSubsequentTime()
	{}

	private void showPopupTandC()
	{
		textTandC.SetActive(true);
		button_okTandC.SetActive(true);

		assetDownloadCSVReader.replaceTextInChildren(content);
	}

    private void showNewVersionAvailable()
    {
        textNewVersion.SetActive(true);
        button_download.SetActive(true);

        assetDownloadCSVReader.replaceTextInChildren(content);
    }

	private void showPopupFacebookExist()
	{
		textFacebookExist.SetActive(true);
		button_ok.SetActive(true);

		assetDownloadCSVReader.replaceTextInChildren(content);
	}

	private void showPopupFacebookError()
	{
		textFacebookError.SetActive(true);
		button_ok.SetActive(true);

		assetDownloadCSVReader.replaceTextInChildren(content);
	}

	private void showShardPopup()
	{
        textCongratulations.SetActive(true);
		textShardReward.SetActive(true);
		button_ok.SetActive(true);

		assetDownloadCSVReader.replaceTextInChildren(content);
	}

	public void retryDownload()
	{
        CommonAPI.debug("functionType: " + functionType);
		switch(functionType)
		{
		case RetryDlFunctionType.RetryDlFunctionTypeGetRefURL:
			networkController.getRefURL();
			break;
		case RetryDlFunctionType.RetryDlFunctionTypeGetRefData:
			networkController.getRefData();
			break;
		case RetryDlFunctionType.RetryDlFunctionTypeGetAllPlayerInfo:
			networkController.getAllPlayerInfo();
			break;
		// Resends with the hash saved earlier, so setFacebookHashResult must be called before the
		// retry for this case.
		case RetryDlFunctionType.RetryDlFunctionTypeSendCreateWithFB:
			networkController.sendCreateWithFB(facebookHashResult);
			break;
		case RetryDlFunctionType.RetryDlFunctionTypeSendCreateNoFB:
			// The name-entry step is repeated by calling its confirm handler again. If no object
			// with this name is active, nothing is resent, but the popup still closes.
			GameObject inputNameController = GameObject.Find("InputNameController");
			if(inputNameController != null)
			{
				InputNameController inc    = inputNameController.GetComponent<InputNameController>();
				inc.confirmClick();
			}
			break;
		// The initial send and the backend-result step both go through the same call with the
		// saved hash.
		case RetryDlFunctionType.RetryDlFunctionTypeSendToWELVONIX:
        case RetryDlFunctionType.RetryDlFunctionTypeSendWELVONIXResultBackend:
            networkController.sendToWELVONIX(facebookHashResult);
			break;
		}
        // Runs after every case, including a type with no matching case, so the popup closes
        // whether or not a request was made.
        GameObject viewController = GameObject.Find("ViewController");
        viewController.GetComponent<ViewController>().closeAssetDownloadPopup();
	}

	public void skipDownload()
	{}

	public void dismissPopup()
	{
        GameObject viewController = GameObject.Find("ViewController");
        viewController.GetComponent<ViewController>().closeAssetDownloadPopup();
	}

    public void linkToAppStore()
    {
        // The store page is chosen by publisher first, then by language. Any other publisher whose
        // language is not Arabic opens nothing.
        if (Constants.PUBLISHER == "WELVONIX")
        {
            Application.OpenURL("market://details?id=com.examplepublisher.spirithorizonsea");
        }
        else
        {
            if (Constants.LANGUAGE == LanguageType.kLanguageTypeArabic)
            {
                Application.OpenURL("market://details?id=com.examplestudio.spirithorizonarabic");
            }
        }
    }

	public void setFacebookHashResult(Dictionary<string,object> hashResult)
	{
		facebookHashResult = hashResult;
	}

	public void showPopup( AssetDownloadPopupType type, RetryDlFunctionType aFunctionType)
	{
		// Stored before the content is reset, so a later retry knows which request to repeat.
		functionType = aFunctionType;
		setContent();

		// A type with no case here leaves every element hidden by setContent.
		switch (type)
		{
		case AssetDownloadPopupType.AssetDownloadPopupTypeFacebookErr:
			showPopupFacebookError();
			break;
		case AssetDownloadPopupType.AssetDownloadPopupTypeFacebookExist:
			showPopupFacebookExist();
			break;
		case AssetDownloadPopupType.AssetDownloadPopupTypeFirstTime:
			showPopupFirstTime();
			break;
        case AssetDownloadPopupType.AssetDownloadPopupTypeNewVersion:
                showNewVersionAvailable();
                break;
		case AssetDownloadPopupType.AssetDownloadPopupTypeSubsequentTime:
			showPopupSubsequentTime();
			break;
		case AssetDownloadPopupType.AssetDownloadPopupTypeTandC:
			showPopupTandC();
			break;
		case AssetDownloadPopupType.AssetDownloadPopupTypeShard:
			showShardPopup();
			break;
		}
	}
}
