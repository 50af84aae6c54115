/*
 * Buy button for one zel item. Once setItemMallRefID stores an id above 0, a click buys that item
 * through ItemMallController and plays the claim and button sounds.
 */
using UnityEngine;

public class zelClickScript : MonoBehaviour {

    int itemMallRefID;
    MallItem zelContentRef;
    AudioController audioController;

    void Awake() {
        // -1 means no item is set, so clicks before setup do nothing.
        itemMallRefID = -1;
        audioController = GameObject.Find("AudioController").GetComponent<AudioController>();
    }

    public void setItemMallRefID(int newItemMallRefID, MallItem newzelContentRef) {
        itemMallRefID = newItemMallRefID;
        zelContentRef = newzelContentRef;
    }

    void OnClick() {
        if(itemMallRefID > 0) {
            CommonAPI.debug("buying zel:" + itemMallRefID);
            GameObject.Find("ItemMallController").GetComponent<ItemMallController>().buyItem(itemMallRefID);
            audioController.playQuestClaimAudio();
            audioController.playButtonAudio();
        }
    }
}
