/*
 * Maps the two language buttons to LanguageType values and passes the chosen one to
 * LanguageSelectController.changeLanguage after the button sound. Any other button name is
 * ignored.
 */
using UnityEngine;

public class LanguageSelectClickScript : MonoBehaviour {

    AudioController audioController;

	// Use this for initialization
	void Start () {
        // Cached once so that each click reuses the same AudioController instead of searching the
        // scene again.
        audioController = GameObject.Find("AudioController").GetComponent<AudioController>();
	}

    void OnClick() {

        switch(gameObject.name) {
            case "button_English":
                audioController.playButtonAudio();
                GameObject.Find("LanguageSelectController").GetComponent<LanguageSelectController>().changeLanguage(LanguageType.kLanguageTypeEnglish);
                break;
            case "button_Thai":
                audioController.playButtonAudio();
                GameObject.Find("LanguageSelectController").GetComponent<LanguageSelectController>().changeLanguage(LanguageType.kLanguageTypeThai);
                break;
        }
    }
}
