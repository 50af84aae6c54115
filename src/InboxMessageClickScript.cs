/*
 * Handles the buttons inside one inbox message row. The row is this button's parent object, and it
 * carries the script that does the work for that kind of message.
 */
using UnityEngine;

public class InboxMessageClickScript : MonoBehaviour {

    AudioController audioController;
    GameObject inbox_message;

    void Awake() {
        // The button must be a direct child of the message object, because the collect, help or
        // system script is read from this cached parent on each click.
        inbox_message = this.transform.parent.gameObject;
        audioController = GameObject.Find("AudioController").GetComponent<AudioController>();
    }

    void OnClick() {
        switch(gameObject.name) {
            case "button_inboxClaim":
                audioController.playButtonAudio();
                inbox_message.GetComponent<InboxCollectScript>().claimGift();
                break;
            case "button_inboxHelp":
                audioController.playButtonAudio();
                inbox_message.GetComponent<InboxHelpScript>().helpFriend();
                break;
            case "button_systemClaim":
                audioController.playButtonAudio();
                inbox_message.GetComponent<InboxSystemScript>().claimGift();
                break;
            case "button_inboxSendBack":
                audioController.playButtonAudio();
                // Send-back uses the same InboxCollectScript as the collect claim, calling
                // sendBackMana instead of claimGift.
                inbox_message.GetComponent<InboxCollectScript>().sendBackMana();
                break;
        }
    }
}
