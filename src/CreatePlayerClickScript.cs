/*
 * Handles the player-creation screen buttons, matched by the clicked object's name, playing the
 * button sound and calling AssetDownloadController where needed.
 */
using UnityEngine;

public class CreatePlayerClickScript : MonoBehaviour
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
		
		    // button_connect and accept_checkbox only play the sound here.
		    case "button_connect":
			

			audioController.playButtonAudio ();

			break;
		
		    case "button_noConnect":

			
			audioController.playButtonAudio ();

				// The sound plays before the request is sent.
				GameObject.Find ("AssetDownloadController").GetComponent<AssetDownloadController>().sendCreateNoFB();

			break;

		   case "accept_checkbox":


			audioController.playButtonAudio ();

			break;

		   // tcButton opens its URL without playing the button sound.
		   case "tcButton":

				GameObject.Find ("AssetDownloadController").GetComponent<AssetDownloadController>().openTandCURL();

			break;
		}
	}
}
