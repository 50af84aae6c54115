/*
 * Handles the social popup's two buttons. Connect calls SocialPopupController.connectNow, and
 * no-connect just closes the popup through ViewController, each after the button sound.
 */
using UnityEngine;

public class SocialPopupClickScript : MonoBehaviour {

    AudioController audioController;

	// Use this for initialization
	void Start () {
        audioController = GameObject.Find("AudioController").GetComponent<AudioController>();
	}

    void OnClick() {
        switch(gameObject.name) {
            case "button_noConnect":
                audioController.playButtonAudio();
                GameObject.Find("ViewController").GetComponent<ViewController>().closeSocialPopup();
                break;
            case "button_connect":
                audioController.playButtonAudio();
                GameObject.Find("SocialPopupController").GetComponent<SocialPopupController>().connectNow();
                break;
        }
    }
}
