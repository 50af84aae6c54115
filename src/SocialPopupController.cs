using System.Collections.Generic;
using UnityEngine;
using Prime31;

/// <summary>
/// Controller of the social popup (Panel_SocialPopup): connects the player's Facebook account.
/// Logged in, the player's Facebook details go to the server; a failed login shows the
/// Facebook error popup over this one.
/// </summary>

public class SocialPopupController : MonoBehaviour {

	//the popup's texts come from the asset download texts, in the player's language
	void Start() {
		GameObject.Find("AssetDownloadCSVReader").GetComponent<AssetDownloadCSVReader>().replaceTextInChildren(GameObject.Find("Panel_SocialPopup"));
	}

	void OnEnable() {
		FacebookManager.sessionOpenedEvent += getMe;
		FacebookManager.loginFailedEvent += loginFailedEvent;
	}

	void OnDisable() {
		FacebookManager.sessionOpenedEvent -= getMe;
		FacebookManager.loginFailedEvent -= loginFailedEvent;
	}

	void OnDestroy() {
		FacebookManager.sessionOpenedEvent -= getMe;
		FacebookManager.loginFailedEvent -= loginFailedEvent;
	}

	public void connectNow(){
		Json.useSimpleJson = true;
		FacebookCombo.init();
		if(!FacebookCombo.isSessionValid()){
			FacebookCombo.loginWithReadPermissions(new string[] { "email", "user_birthday", "user_location" });
		}else{
			getMe();
		}
	}

	private void getMe(){
		Facebook.instance.graphRequest("me", HTTPVerb.GET, getMeHandler);
	}

	private void getMeHandler(string error, object result){
		if(error != null){
			CommonAPI.debug("error:" + error);
			showFacebookError();
		}else{
			GameObject.Find("NetworkController").GetComponent<NetworkController>().sendCreateWithFB((Dictionary<string, object>)result);
		}
	}

	private void loginFailedEvent(P31Error error){
		CommonAPI.debug("error logging in " + error);
		showFacebookError();
	}

	private void showFacebookError(){
		GameObject.Find("ViewController").GetComponent<ViewController>().showAssetDownloadPopup(AssetDownloadPopupType.AssetDownloadPopupTypeFacebookErr);
	}
}
