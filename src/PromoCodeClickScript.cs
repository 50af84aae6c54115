/*
 * Handles the promo code popup's buttons by name. Dismiss closes the popup through ViewController,
 * while the email and website-link buttons call PromoCodePopupController. Each branch plays the
 * button sound before acting.
 */
using UnityEngine;

public class PromoCodeClickScript : MonoBehaviour {

    AudioController audioController;

    // Use this for initialization
    void Start () {
        // Found once and reused, so later clicks skip the scene search.
        audioController = GameObject.Find("AudioController").GetComponent<AudioController>();
	}

    void OnClick() {
        switch(gameObject.name) {
            case "button_dismiss":
                audioController.playButtonAudio();
                GameObject.Find("ViewController").GetComponent<ViewController>().closePromoCodePopup();
                break;
            case "button_sendEmail":
                audioController.playButtonAudio();
                GameObject.Find("PromoCodePopupController").GetComponent<PromoCodePopupController>().sendEmail();
                break;
            case "button_websiteLink":
                audioController.playButtonAudio();
                GameObject.Find("PromoCodePopupController").GetComponent<PromoCodePopupController>().openIAHURL();
                break;
        }
    }
}
