/*
 * Handles the invite popup's two buttons by name. Invite goes to InviteFriendsController, and
 * dismiss closes the popup through ViewController, each after the button sound.
 */
using UnityEngine;

public class InviteFriendsClickScript : MonoBehaviour {

    AudioController audioController;

	// Use this for initialization
	void Start () {
        // Found once here and reused on every click, so a click does not search the scene for it.
        audioController = GameObject.Find("AudioController").GetComponent<AudioController>();
	}

    void OnClick() {
        switch(gameObject.name) {
            case "button_Invite":
                audioController.playButtonAudio();
                GameObject.Find("InviteFriendsController").GetComponent<InviteFriendsController>().inviteFriends();
                break;
            case "button_dismiss":
                audioController.playButtonAudio();
                GameObject.Find("ViewController").GetComponent<ViewController>().closeInvitePopup();
                break;
        }
    }
}
