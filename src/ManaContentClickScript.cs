/*
 * Buy button for one mana item in the mall. The item's id is stored through setItemMallRefID, and
 * a click buys that item.
 */
using UnityEngine;

public class ManaContentClickScript : MonoBehaviour {

    int itemMallRefID;
    AudioController audioController;

    void Awake() {
        // -1 marks that no item is assigned yet. Until setItemMallRefID stores an id above 0,
        // clicks do nothing.
        itemMallRefID = -1;
        audioController = GameObject.Find("AudioController").GetComponent<AudioController>();
    }

    public void setItemMallRefID(int newItemMallRefID) {
        itemMallRefID = newItemMallRefID;
    }

    void OnClick() {
        switch(gameObject.name) {
            case "manaBuyButton":
                if(itemMallRefID > 0) {
                    CommonAPI.debug("buying item: " + itemMallRefID);
                    GameObject.Find("ItemMallController").GetComponent<ItemMallController>().buyItem(itemMallRefID);
                    // On a purchase, the quest-claim sound plays as well as the button sound.
                    audioController.playQuestClaimAudio();
                    audioController.playButtonAudio();
                }
                break;
        }
    }
}
