/*
 * Switches the item mall between its content tabs by the clicked tab's name, passing the matching
 * MallContentType to ItemMallController.LoadContent. The same script also handles the free-shard
 * tab and the dismiss button. Every branch plays the button sound before acting.
 */
using UnityEngine;

public class ItemMallTabClickScript : MonoBehaviour {

    AudioController audioController;

    // Use this for initialization
    void Start () {
        audioController = GameObject.Find("AudioController").GetComponent<AudioController>();
	}

    void OnClick() {
        // A name that matches no case does nothing, not even play the sound.
        switch(gameObject.name) {
            case "shardTab":
                audioController.playButtonAudio();
                GameObject.Find("ItemMallController").GetComponent<ItemMallController>().LoadContent(MallContentType.MallContentTypeShard);
                break;
            case "manaTab":
                audioController.playButtonAudio();
                GameObject.Find("ItemMallController").GetComponent<ItemMallController>().LoadContent(MallContentType.MallContentTypeMana);
                break;
            case "zelTab":
                audioController.playButtonAudio();
                GameObject.Find("ItemMallController").GetComponent<ItemMallController>().LoadContent(MallContentType.MallContentTypeZel);
                break;
            case "mysteryBoxTab":
                audioController.playButtonAudio();
                GameObject.Find("ItemMallController").GetComponent<ItemMallController>().LoadContent(MallContentType.MallContentTypeMysteryBox);
                break;
            case "freeShardTab":
                audioController.playButtonAudio();
                // The free-shard tab loads no content type; it launches an offer wall through
                // ItemMallController instead.
                GameObject.Find("ItemMallController").GetComponent<ItemMallController>().metapsLaunchOfferWall();
                break;
            case "button_dismiss":
                audioController.playButtonAudio();
                // Dismiss closes the whole popup through ViewController rather than through
                // ItemMallController.
                GameObject.Find("ViewController").GetComponent<ViewController>().closeItemMallPopup();
                break;
        }
    }
}
