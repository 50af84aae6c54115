/*
 * Each mall tab is shown by clearing the old content, having ViewController load the tab and
 * filling its rows from the mall items in GameData. contentType remembers the tab, so
 * createContent can pick the row script and buyItemUpdateUI can reload the same tab. A purchase
 * goes through buyItem: shard packs are paid through the store and send the receipt, and other
 * items check the player's balance and then send an empty receipt. NetworkController reports the
 * finished purchase through buyItemUpdateUI.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class ItemMallController : MonoBehaviour {

	//CACHE
	private Game game;
	private NetworkController networkController;
	private CommonScreenObject commonScreenObject;
	private ViewController viewController;

	//STAT
	private MallContentType contentType;

	void Awake () {
		game = GameObject.Find("Game").GetComponent<Game>();
		networkController = GameObject.Find("NetworkController").GetComponent<NetworkController>();
		commonScreenObject = GameObject.Find("CommonScreenObject").GetComponent<CommonScreenObject>();
		viewController = GameObject.Find("ViewController").GetComponent<ViewController>();
	}

	//CONTENT
	//------------------------------------------------------------------------------------------------------
	public void LoadContent(MallContentType aType){
		// Set before createContent, which switches on it to choose the row script.
		contentType = aType;
		// The old content goes first because createPrefab returns any existing object with the
		// same name, so old rows would be reused instead of built again.
		viewController.destoryAllMallContent();
		switch(aType){
		case MallContentType.MallContentTypeShard:
			viewController.loadShardContent();
			createContent("shardCon","SHARD","shardContent");
			//the packs are listed from the ref data, nothing left to wait for
			commonScreenObject.destroyPrefabImmediate(GameObject.Find("loadingCon"));
			break;
		case MallContentType.MallContentTypeZel:
			viewController.loadZelContent();
			createContent("zelCon","ZEL","zelContent");
			break;
		case MallContentType.MallContentTypeMana:
			viewController.loadManaContent();
			// Only the first MANA item is shown; indexing [0] throws if GameData has none.
			MallItem mana = game.getGameData().getItemByItemType("MANA")[0];
			GameObject manaCon = GameObject.Find("manaCon");
			manaCon.transform.Find("manaName").GetComponent<UILabel>().text = mana.getMallItemName();
			manaCon.transform.Find("manaQty").GetComponent<UILabel>().text = mana.getQuantity().ToString();
			manaCon.transform.Find("manaBuyButton/manaPrice").GetComponent<UILabel>().text = mana.getPriceShard().ToString();
			// The ref id is held as a string and converted for the click script.
			manaCon.transform.Find("manaBuyButton").GetComponent<ManaContentClickScript>().setItemMallRefID(Convert.ToInt32(mana.getMallItemRefId()));
			break;
		case MallContentType.MallContentTypeMysteryBox:
			viewController.loadMysteryBoxContent();
			createContent("MysteryBoxCon","MYSTERY_BOX","mysteryBoxContent");
			break;
		}
	}

	//one row per mall item of the type, in display order
	private void createContent(string aConName, string aItemType, string aRowName){
		List<MallItem> itemArray = game.getGameData().getItemByItemType(aItemType);
		// Rows follow display order; for example, orders 3, 1, 2 give rows 1, 2, 3.
		itemArray.Sort((a, b) => a.getDisplayOrder().CompareTo(b.getDisplayOrder()));
		GameObject con = GameObject.Find(aConName);
		int count = 1;
		foreach(MallItem item in itemArray){
			// Row names and positions come from count, which starts at 1: the second zel row is
			// "zelContent2" at y = -110, and the first row sits at 0.
			GameObject row = commonScreenObject.createPrefab(con,aRowName + count,"Prefab/Popup/ItemMall/" + aRowName,new Vector3(0,-110 * (count - 1),0),Vector3.one);
			// The Mana tab never calls createContent, so it has no case here.
			switch(contentType){
			case MallContentType.MallContentTypeShard:
				row.GetComponent<shardContentScript>().setShardContent(item,count);
				break;
			case MallContentType.MallContentTypeZel:
				row.GetComponent<zelContentScript>().setZelContent(item,count);
				break;
			case MallContentType.MallContentTypeMysteryBox:
				row.GetComponent<mysteryBoxContentScript>().setMysteryBoxContent(item,count);
				break;
			}
			count++;
		}
	}

	//keeps the rows from being clicked again while a request is on its way; LoadContent makes new ones
	public void disableAllButtons(){
		commonScreenObject.enableClick(GameObject.Find("mallContent"),false);
	}

	private void enableAllButtons(){
		GameObject mallContent = GameObject.Find("mallContent");
		// The mall may have closed while the request was pending, so a missing object is skipped.
		if(mallContent != null){
			commonScreenObject.enableClick(mallContent,true);
		}
	}

	//BUY
	//------------------------------------------------------------------------------------------------------
	public void buyItem(int itemMallRefID){
		MallItem item = game.getGameData().getItemByRefId(itemMallRefID.ToString());
		// Shard packs skip the balance check below.
		if(item.getMallItemType() == "SHARD"){
			//shard packs are paid with real money through the store
			Billing.purchaseProduct(item.getAndroidIdentifier(),delegate(bool aPaid, string aReceipt){
				// If payment fails, the payment03 text is shown and no request is sent.
				if(aPaid){
					networkController.buyItem(itemMallRefID,aReceipt);
				}else{
					viewController.showGeneralPopup(GeneralPopupType.GeneralPopupTypeGeneral,game.getGameData().getTextByRefId("payment03"));
				}
			});
			return;
		}
		Player player = game.getPlayer();
		string textRefId = null;
		// Shards are checked before zel, so when both are short only notEnoughShard is shown. For
		// example, 5 shards against a price of 10 gives notEnoughShard whatever the zel balance
		// is.
		if(player.getShard() < item.getPriceShard()){
			textRefId = "notEnoughShard";
		}else if(player.getZel() < item.getPriceZel()){
			textRefId = "notEnoughZel";
		}
		if(textRefId != null){
			// No request will be sent, so the rows are made clickable again.
			enableAllButtons();
			viewController.showGeneralPopup(GeneralPopupType.GeneralPopupTypeGeneral,game.getGameData().getTextByRefId(textRefId));
			return;
		}
		// Zel and shard purchases send an empty receipt.
		networkController.buyItem(itemMallRefID,"");
	}

	//called by NetworkController once the purchase is done
	public void buyItemUpdateUI(){
		// Each stats view is refreshed only if it is on screen now.
		if(GameObject.Find("PlayerStatsController") != null){
			GameObject.Find("PlayerStatsController").GetComponent<PlayerStatsController>().setPlayerStats();
		}
		if(GameObject.Find("StatsController") != null){
			GameObject.Find("StatsController").GetComponent<StatsController>().updateScreenPlayerStats();
		}
		if(GameObject.Find("mallContent") != null){
			// Rebuilding the tab shows the new prices and balances with fresh, clickable rows.
			LoadContent(contentType);
		}
	}

	//FREE SHARDS
	//------------------------------------------------------------------------------------------------------
	public void metapsLaunchOfferWall(){
		// Nothing happens on other platforms.
		if(Application.platform == RuntimePlatform.Android){
			if(!MetapsPluginAndroid.IsInitializationFinished()){
				// The SDK is set up only the first time; the flag chooses production or test mode.
				MetapsPluginAndroid.Initialize(Constants.clientId,Constants.applicationId,Constants.applicationKey,false,Constants.METAPSPRODUCTION ? MetapsPluginAndroid.SdkModeProduction() : MetapsPluginAndroid.SdkModeTest());
			}
			MetapsPluginAndroid.LaunchOfferWall(Constants.endUserId,Constants.scenario);
		}
	}
}
