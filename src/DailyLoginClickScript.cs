/*
 * Closes the daily login popup through ViewController when its OK button is clicked, after playing
 * the button sound.
 */
using UnityEngine;

public class DailyLoginClickScript : MonoBehaviour
{
	AudioController audioController;
	
	// Use this for initialization
	void Start ()
	{
		audioController = GameObject.Find ("AudioController").GetComponent<AudioController>();
	}
	
	void OnClick()
	{
		switch (gameObject.name)
		{
		
		// Only the object named button_ok reacts. Any other name does nothing.
		case "button_ok":
			audioController.playButtonAudio ();
			GameObject.Find ("ViewController").GetComponent<ViewController>().closeDailyLoginPopup();
			break;
		}
	}
}
