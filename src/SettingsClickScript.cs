/*
 * Handles the settings popup's buttons by name. Close goes to ViewController, while the four sound
 * and music buttons switch sound or music on or off through SettingsController. The button sound
 * always plays before the setting changes.
 */
using UnityEngine;

public class SettingsClickScript : MonoBehaviour {

    AudioController audioController;

	// Use this for initialization
	void Start () {
        audioController = GameObject.Find("AudioController").GetComponent<AudioController>();
	}

    void OnClick() {

        switch(gameObject.name) {
            case "settingsCloseButton":
                audioController.playButtonAudio();
                GameObject.Find("ViewController").GetComponent<ViewController>().closeSettingPopup();
                break;
            case "soundOffButton":
                audioController.playButtonAudio();
                GameObject.Find("SettingsController").GetComponent<SettingsController>().turnSound(false);
                break;
            case "soundOnButton":
                audioController.playButtonAudio();
                GameObject.Find("SettingsController").GetComponent<SettingsController>().turnSound(true);
                break;
            case "musicOffButton":
                audioController.playButtonAudio();
                // Both music branches pass true as the second argument to turnMusic, whereas
                // turnSound takes only the on/off flag.
                GameObject.Find("SettingsController").GetComponent<SettingsController>().turnMusic(false,true);
                break;
            case "musicOnButton":
                audioController.playButtonAudio();
                GameObject.Find("SettingsController").GetComponent<SettingsController>().turnMusic(true,true);
                break;
        }
    }
}
