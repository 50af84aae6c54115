/*
 * Handles the inbox popup's top-level buttons by name. Dismiss closes the popup through
 * ViewController, while claim-all and the collect, help and system tabs go to InboxController.
 * Every branch plays the button sound before acting.
 */
using UnityEngine;

public class InboxClickScript : MonoBehaviour {

    AudioController audioController;

	// Use this for initialization
	void Start () {
        audioController = GameObject.Find("AudioController").GetComponent<AudioController>();
	}

    void OnClick() {

        switch(gameObject.name) {
            case "button_dismiss":
                audioController.playButtonAudio();
                GameObject.Find("ViewController").GetComponent<ViewController>().closeInboxPopup();
                break;
            case "inbox_ClaimAll":
                audioController.playButtonAudio();
                GameObject.Find("InboxController").GetComponent<InboxController>().sendClaimInboxAll();
                break;
            case "inboxButton_1collect":
                audioController.playButtonAudio();
                // Only the collect tab asks for a download, passing true; the help and system tabs
                // call show methods with no download argument.
                GameObject.Find("InboxController").GetComponent<InboxController>().sendDownloadInbox(true);
                break;
            case "inboxButton_2help":
                audioController.playButtonAudio();
                GameObject.Find("InboxController").GetComponent<InboxController>().showHelpInbox();
                break;
            case "inboxButton_3system":
                audioController.playButtonAudio();
                GameObject.Find("InboxController").GetComponent<InboxController>().showSystemInbox();
                break;
        }
    }
}
