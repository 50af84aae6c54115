using UnityEngine;

/// <summary>
/// Controller of the settings popup (Panel_SettingsPopup): music and sound on/off, kept in
/// PlayerPrefs "musicOnOff" and "soundOnOff" (1 on, -1 off) as AudioController reads them.
/// The button of the current choice is greyed out.
/// </summary>

public class SettingsController : MonoBehaviour {

	private AudioController audioController;
	private GameObject musicOnButton;
	private GameObject musicOffButton;
	private GameObject soundOnButton;
	private GameObject soundOffButton;

	void Start () {
		audioController = GameObject.Find("AudioController").GetComponent<AudioController>();
		musicOnButton = GameObject.Find("musicOnButton");
		musicOffButton = GameObject.Find("musicOffButton");
		soundOnButton = GameObject.Find("soundOnButton");
		soundOffButton = GameObject.Find("soundOffButton");

		turnMusic(PlayerPrefs.GetInt("musicOnOff", 1) >= 1, false);
		turnSound(PlayerPrefs.GetInt("soundOnOff", 1) >= 1);
	}

	//aButtonPressed: the player switched it, so the music starts or stops now
	public void turnMusic(bool aIsOn, bool aButtonPressed){
		setButtons(musicOnButton, musicOffButton, aIsOn);
		if(aIsOn){
			PlayerPrefs.SetInt("musicOnOff", 1);
			if(aButtonPressed){
				audioController.playBGMAudio();
			}
		}else{
			PlayerPrefs.SetInt("musicOnOff", -1);
			if(aButtonPressed){
				audioController.stopBGMAudio();
			}
		}
	}

	public void turnSound(bool aIsOn){
		setButtons(soundOnButton, soundOffButton, aIsOn);
		PlayerPrefs.SetInt("soundOnOff", aIsOn ? 1 : -1);
	}

	private void setButtons(GameObject aOnButton, GameObject aOffButton, bool aIsOn){
		aOnButton.GetComponent<UIButton>().isEnabled = !aIsOn;
		aOnButton.GetComponent<UIButton>().UpdateColor(!aIsOn, true);
		aOffButton.GetComponent<UIButton>().isEnabled = aIsOn;
		aOffButton.GetComponent<UIButton>().UpdateColor(aIsOn, true);
		aOnButton.GetComponentInChildren<UILabel>().color = aIsOn ? Color.grey : Color.white;
		aOffButton.GetComponentInChildren<UILabel>().color = aIsOn ? Color.white : Color.grey;
	}
}
