/*
 * Handles the mana request popup by button name. The ask and buy buttons call askMana and buyMana
 * on RequestManaPopupController, and dismiss closes the popup through ViewController. Every branch
 * plays the button sound first.
 */
using UnityEngine;

public class RequestManaClickScript : MonoBehaviour {

    AudioController audioController;

	// Use this for initialization
	void Start () {
        // Found once and reused for every click.
        audioController = GameObject.Find("AudioController").GetComponent<AudioController>();
	}

    void OnClick() {
        switch(gameObject.name) {
            case "askManaButton":
                audioController.playButtonAudio();
                GameObject.Find("RequestManaPopupController").GetComponent<RequestManaPopupController>().askMana();
                break;
            case "buyManaButton":
                audioController.playButtonAudio();
                GameObject.Find("RequestManaPopupController").GetComponent<RequestManaPopupController>().buyMana();
                break;
            case "button_dismiss":
                audioController.playButtonAudio();
                GameObject.Find("ViewController").GetComponent<ViewController>().closeRequestManaPopup();
                break;
        }
    }
}
