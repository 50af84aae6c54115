/*
 * Sends each click on an asset-download popup button to AssetDownloadPopupController, choosing the
 * call by the clicked object's name, and plays the button sound.
 */
using UnityEngine;

public class AssetDownloadPopupClickScript : MonoBehaviour
{
	AudioController audioController;

	// Use this for initialization
	void Start ()
	{
		// The audio controller is found by scene name once, in Start, and reused on every click.
		audioController = GameObject.Find ("AudioController").GetComponent<AudioController>();
	}

	void OnClick()
	{
		// The two OK names share the dismiss path. Any other name does nothing and plays no sound.
		switch (gameObject.name)
		{
		case "button_retryFirstTime":
			GameObject.Find ("AssetDownloadPopupController").GetComponent<AssetDownloadPopupController>().retryDownload();
			audioController.playButtonAudio ();
			break;
		case "button_ok":
		case "button_okTandC":
			GameObject.Find ("AssetDownloadPopupController").GetComponent<AssetDownloadPopupController>().dismissPopup();
			audioController.playButtonAudio ();
			break;
		case "button_download":
			GameObject.Find ("AssetDownloadPopupController").GetComponent<AssetDownloadPopupController>().linkToAppStore();
			audioController.playButtonAudio ();
			break;
		
		}
	}
}
