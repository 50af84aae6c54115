/*
 * Handles the mall's mystery box buttons and the mystery box info popup's dismiss button. Each
 * instance gets an item id and a MallItem through setItemMallRefID. With an id above 0, a click
 * disables all mall buttons, plays the sound, and then either buys the box or asks
 * NetworkController to open one, open several or fetch the info link. Without an id, only the
 * dismiss button does anything.
 */
using UnityEngine;

public class mysteryBoxClickScript : MonoBehaviour {

    int itemMallRefID;
    MallItem mysteryBoxContentRef;
    AudioController audioController;

    void Awake() {
        // -1 means no item has been set; OnClick uses this to send the click to the dismiss branch
        // instead of the item actions.
        itemMallRefID = -1;
        audioController = GameObject.Find("AudioController").GetComponent<AudioController>();
    }

    public void setItemMallRefID(int newItemMallRefID, MallItem newMysteryBoxContentRef) {
        itemMallRefID = newItemMallRefID;
        mysteryBoxContentRef = newMysteryBoxContentRef;
    }

    void OnClick() {
        if(itemMallRefID > 0) {
            // Buttons are disabled before the name is checked, so even a name that matches no case
            // leaves them disabled.
            GameObject.Find("ItemMallController").GetComponent<ItemMallController>().disableAllButtons();
            audioController.playButtonAudio();
            switch(gameObject.name) {
                case "mysteryBoxBuyButton":
                    CommonAPI.debug("buying mysteryBox:" + itemMallRefID);
                    GameObject.Find("ItemMallController").GetComponent<ItemMallController>().buyItem(itemMallRefID);
                    break;
                case "mysteryBoxOpenButton":
                    CommonAPI.debug("open mysteryBox:" + mysteryBoxContentRef.getMallItemImage());
                    // The open, open-multiple and info requests identify the box by the MallItem's
                    // image value, not by itemMallRefID; only the buy branch uses the id.
                    GameObject.Find("NetworkController").GetComponent<NetworkController>().openMysteryBox(mysteryBoxContentRef.getMallItemImage());
                    break;
                case "mysteryBoxOpenMultipleButton":
                    GameObject.Find("NetworkController").GetComponent<NetworkController>().openMultipleMysteryBox(mysteryBoxContentRef.getMallItemImage());
                    break;
                case "mysteryBoxInfoButton":
                    CommonAPI.debug("info: " + mysteryBoxContentRef.getMallItemImage());
                    GameObject.Find("NetworkController").GetComponent<NetworkController>().getMysteryBoxInfoLink(mysteryBoxContentRef.getMallItemImage());
                    break;
                case "TutorialMysteryBoxOpenButton":
                    CommonAPI.debug("open mysteryBox:" + mysteryBoxContentRef.getMallItemImage());
                    GameObject.Find("NetworkController").GetComponent<NetworkController>().openMysteryBox(mysteryBoxContentRef.getMallItemImage());
                    break;
            }
        } else {
            audioController.playButtonAudio();
            switch(gameObject.name) {
                case "mysteryBoxInfo_dismissButton":
                    GameObject.Find("ViewController").GetComponent<ViewController>().closeMysteryBoxInfoPopup();
                    break;
            }
        }
    }
}
