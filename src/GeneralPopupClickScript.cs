/*
 * Routes clicks on the general popup's buttons by the clicked object's own name, so the same
 * script sits on each button and the GameObject name picks the action. Most buttons only dismiss
 * the popup through GeneralPopupController. The download button opens the store link, the yes
 * button quits the application, and the yes-buy button completes a purchase and changes the popup
 * text. The AudioController is found once in Start and reused for every click sound.
 */
using UnityEngine;


public class GeneralPopupClickScript : MonoBehaviour {

    AudioController audioController;

	// Use this for initialization
	void Start () {
        audioController = GameObject.Find("AudioController").GetComponent<AudioController>();
	}

    void OnClick() {
        switch(gameObject.name) {
            case "button_ok":
                GameObject.Find("GeneralPopupController").GetComponent<GeneralPopupController>().dismissGeneralPopup();
                audioController.playButtonAudio();
                break;
            case "button_noBuy":
            // button_noBuy and button_no share this branch and, like ok and retry, only dismiss
            // the popup.
            case "button_no":
                GameObject.Find("GeneralPopupController").GetComponent<GeneralPopupController>().dismissGeneralPopup();
                audioController.playButtonAudio();
                break;
            case "button_retry":
                GameObject.Find("GeneralPopupController").GetComponent<GeneralPopupController>().dismissGeneralPopup();
                audioController.playButtonAudio();
                break;
            case "button_download":
                GameObject.Find("GeneralPopupController").GetComponent<GeneralPopupController>().linkToAppStore();
                audioController.playButtonAudio();
                break;
            case "button_yes":
                Application.Quit();
                audioController.playButtonAudio();
                break;
            case "button_yesBuy":
                GameObject.Find("GeneralPopupController").GetComponent<GeneralPopupController>().buySelectedItem();
                GameObject.Find("GeneralPopupController").GetComponent<GeneralPopupController>().disableYesNoBuy();
                // After buying, the yes and no buy buttons are disabled and the popup text becomes
                // the game-data text with ref id payment04, so the popup stays open instead of
                // being dismissed.
                GameObject.Find("GeneralPopupController").GetComponent<GeneralPopupController>().changeGeneralText(GameObject.Find("Game").GetComponent<Game>().getGameData().getTextByRefId("payment04"));
                audioController.playButtonAudio();
                break;
        }
    }
}
