/*
 * Closes the daily event popup through ViewController when its dismiss button is clicked, after
 * playing the button sound.
 */
using UnityEngine;

public class DailyEventClickScript : MonoBehaviour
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
		
		// Only the object named button_dismiss reacts. Any other name does nothing.
		case "button_dismiss":
			audioController.playButtonAudio ();
			GameObject.Find ("ViewController").GetComponent<ViewController>().closeDailyEventPopup();
			break;
		}
	}
}
