/*
 * Handles the webview popup's close and open-link buttons, choosing the action by the clicked
 * object's name.
 */
using UnityEngine;

public class WebviewClickScript : MonoBehaviour { 

	private AudioController audioController;

	// Use this for initialization
	void Start () {
		audioController = GameObject.Find ("AudioController").GetComponent<AudioController> ();
	}

	void OnClick()
	{
		// Both buttons play the button sound before acting; other object names do nothing.
		switch (this.gameObject.name)
		{
		case "webviewCloseButton":
			audioController.playButtonAudio();
			GameObject.Find ("ViewController").GetComponent<ViewController> ().closeWebviewPopup ();
			break;

		case "webviewOpenURLButton":
			audioController.playButtonAudio();
			GameObject.Find ("AnnouncementController").GetComponent<AnnouncementController> ().openURL ();
			break;
		}
	}
}
