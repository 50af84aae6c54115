/*
 * Dispatches clicks on the home screen buttons by GameObject name. Each branch plays the button
 * sound first, then finds a scene controller by name to open a popup, start loading or make a
 * network request. The announcement and mail branches also call updateNotification with an empty
 * string after their main action.
 */
using UnityEngine;

public class HomeClickScript : MonoBehaviour {

    AudioController audioController;

    // Use this for initialization
    void Start () {
        audioController = GameObject.Find("AudioController").GetComponent<AudioController>();
	}

    void OnClick() {
        
        switch(gameObject.name) {
            case "button_settings":
                audioController.playButtonAudio();
                GameObject.Find("ViewController").GetComponent<ViewController>().showSettingPopup();
                break;
            case "button_play":
                audioController.playButtonAudio();
                CommonAPI.debug("button_play");
                // Play opens no popup; it starts the loading flow with the customize loading type.
                GameObject.Find("ViewController").GetComponent<ViewController>().startLoading(LoadingType.kLoadingTypeCustomize);
                break;
            case "button_announcement":
                audioController.playButtonAudio();
                GameObject.Find("NetworkController").GetComponent<NetworkController>().sendGetWebViewLinks();
                // Called with String.Empty after the web-view link request; the mail branch makes
                // the same call after opening the inbox.
                GameObject.Find("NotificationController").GetComponent<NotificationController>().updateNotification(System.String.Empty);
                break;
            case "button_friends":
                audioController.playButtonAudio();
                GameObject.Find("ViewController").GetComponent<ViewController>().showInvitePopup();
                break;
            case "button_mail":
                audioController.playButtonAudio();
                GameObject.Find("ViewController").GetComponent<ViewController>().showInboxPopup();
                GameObject.Find("NotificationController").GetComponent<NotificationController>().updateNotification(System.String.Empty);
                break;
            case "button_store":
                audioController.playButtonAudio();
                // The store always opens on the shard content type; ItemMallTabClickScript
                // switches to other tabs afterwards.
                GameObject.Find("ViewController").GetComponent<ViewController>().showItemMallPopup(MallContentType.MallContentTypeShard);
                break;
        }
    }
}
