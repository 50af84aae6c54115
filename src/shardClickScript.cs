/*
 * Buy button for one shard item in the mall, set up through setItemMallRefID with the item's id
 * and its MallItem. Clicks do nothing until that id is above 0, because Awake starts it at -1.
 */
using UnityEngine;

public class shardClickScript : MonoBehaviour {

    int itemMallRefID;
    MallItem shardContentRef;
    AudioController audioController;

    void Awake() {
        itemMallRefID = -1;
        audioController = GameObject.Find("AudioController").GetComponent<AudioController>();
    }

    public void setItemMallRefID(int newItemMallRefID, MallItem newShardContentRef) {
        itemMallRefID = newItemMallRefID;
        shardContentRef = newShardContentRef;
    }

    void OnClick() {
        if(itemMallRefID > 0) {
            CommonAPI.debug("buying :" + itemMallRefID);
            // On Android, when the publisher constant matches this value, the purchase goes
            // through a confirmation popup first. The popup text comes from text payment01, with
            // its [itemName], [currency] and [price] placeholders filled from shardContentRef. The
            // popup's yes-buy button in GeneralPopupClickScript then calls buySelectedItem. In
            // every other case the item is bought at once.
            if(Constants.PUBLISHER == "BRINORA" && Application.platform == RuntimePlatform.Android) {
                string generalText = GameObject.Find("Game").GetComponent<Game>().getGameData().getTextByRefId("payment01").Replace("[itemName]", shardContentRef.getMallItemName());
                generalText = generalText.Replace("[currency]", shardContentRef.getCurrency());
                generalText = generalText.Replace("[price]", shardContentRef.getPrice());
                GameObject.Find("ViewController").GetComponent<ViewController>().showGeneralPopup(GeneralPopupType.GeneralPopupTypeBuyConfirmation, generalText, null, itemMallRefID);
            } else {
                GameObject.Find("ItemMallController").GetComponent<ItemMallController>().buyItem(itemMallRefID);
            }
            audioController.playButtonAudio();
        }
    }
}
