/*
 * Runs an inbox popup with three tabs: friend gifts ("COLLECT"), friend requests ("HELP") and
 * system rewards ("SYSTEM"). A download reply reaches loadInboxContent, which stores each tab's
 * count and JSON list, sets the badges and opens a tab; each show method then rebuilds that tab's
 * row prefabs from its stored list. A single claim is split in two calls: sendClaimInboxOne
 * records the row index and category, and claimInboxGift reads them when the reply arrives,
 * applies the reward and clears them. Claim-all uses the shown tab (activeInbox) instead of the
 * recorded row. Row i of a tab's GameObject list and entry i of its JSON list describe the same
 * message, and the claim code depends on that.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using LitJson;
using WyrmTale;

public class InboxController : MonoBehaviour
{

	/// <summary>
	/// Label colours for the claim-all button in its disabled and enabled states, set once in
	/// Awake.
	/// </summary>
	Color disabledText;
	Color enabledText;
	
	Game game;
	NetworkController networkController;
	CommonScreenObject commonScreenObject;
	ViewController viewController;
	DynamicDataController dynamicDataController;

	/// <summary>
	/// The pending single claim: the row index and category stored by sendClaimInboxOne and read by
	/// claimInboxGift and enableClaimButtonBack; -1 and null mean no claim is waiting.
	/// </summary>
	int buttonPressedIndex = -1;
	string categoryPressed = null;
	
	UISprite collect_selector, help_selector, system_selector;
	GameObject inboxCollect_no, inboxHelp_no, inboxSystem_no;
	BoxCollider collectCollider, helpCollider, systemCollider;
	UILabel noMsgLabel;
	GameObject inboxCollect_draggablePanel, inboxHelp_draggablePanel, inboxSystem_draggablePanel;
	UIScrollBar inbox_scrollBar;
	GameObject scrollbar_bg;
	UIButton button_inboxClaimAll;
		
	/// <summary>
	/// Shown tab, one of "COLLECT", "HELP" or "SYSTEM"; it stays null until a show method runs, and
	/// the claim-all request and reply branch on it.
	/// </summary>
	string activeInbox;
	/// <summary>
	/// Row objects for each tab, built by the show methods in list order so that index i matches
	/// index i of the matching JSON list below.
	/// </summary>
	List<GameObject> collectGameobjects, helpGameobjects, systemGameobjects;
	
	/// <summary>
	/// Server counts drive the badges and the empty-tab message; each list is null whenever its
	/// count was 0 at load time.
	/// </summary>
	int InboxFriendGiftCount, InboxFriendRequestCount, InboxSystemCount;
	List<JSON> InboxFriendGiftList, InboxFriendRequestList, InboxSystemList;
	
	Texture2D wickhamProfile;
	
	/// <summary>
	/// Both are read as ints from game constants in Awake; MANA_REQUEST is added to the player's
	/// mana on each single help claim.
	/// </summary>
	int MAX_ENERGY_CAP, MANA_REQUEST;
	
	public InboxController() : base()
	{
		
	}
	
	/// <summary>
	/// Caches scene objects found by name and sets the localized static labels before any inbox
	/// data arrives.
	/// </summary>
	void Awake() 
	{
		disabledText = Color.grey;
		enabledText = Color.white;
		game = GameObject.Find("Game").GetComponent<Game>();
		networkController = GameObject.Find("NetworkController").GetComponent<NetworkController>();
		commonScreenObject = GameObject.Find("CommonScreenObject").GetComponent<CommonScreenObject>();
		viewController = GameObject.Find("ViewController").GetComponent<ViewController>();
		dynamicDataController = GameObject.Find("DynamicDataController").GetComponent<DynamicDataController>();
		
		collect_selector = GameObject.Find("collect_Selector").GetComponent<UISprite>();
		help_selector = GameObject.Find("help_Selector").GetComponent<UISprite>();
		system_selector = GameObject.Find("system_Selector").GetComponent<UISprite>();
		inboxCollect_no = GameObject.Find("collect_number");
		inboxHelp_no = GameObject.Find("help_number");
		inboxSystem_no = GameObject.Find("system_number");
		// Badges start hidden and are only shown by loadInboxContent when a count is above zero.
		inboxCollect_no.SetActive(false);
		inboxHelp_no.SetActive(false);
		inboxSystem_no.SetActive(false);
		
		collectCollider = GameObject.Find("inboxButton_1collect").GetComponent<BoxCollider>();
		helpCollider = GameObject.Find("inboxButton_2help").GetComponent<BoxCollider>();
		systemCollider = GameObject.Find("inboxButton_3system").GetComponent<BoxCollider>();
		noMsgLabel = GameObject.Find("noMsgLabel").GetComponent<UILabel>();
		inboxCollect_draggablePanel = GameObject.Find("inboxCollect_draggablePanel");
		inboxHelp_draggablePanel = GameObject.Find("inboxHelp_draggablePanel");
		inboxSystem_draggablePanel = GameObject.Find("inboxSystem_draggablePanel");
		inbox_scrollBar = GameObject.Find("inbox_scrollBar").GetComponent<UIScrollBar>();
		scrollbar_bg = GameObject.Find("scrollbar_bg");
		button_inboxClaimAll = GameObject.Find("inbox_ClaimAll").GetComponent<UIButton>();
		
		GameObject.Find("inbox_title").GetComponent<UILabel>().text = game.getGameData().getTextByRefId("UIText107");
		GameObject.Find("collect_Label").GetComponent<UILabel>().text = game.getGameData().getTextByRefId("inboxText02");
		GameObject.Find("help_Label").GetComponent<UILabel>().text = game.getGameData().getTextByRefId("inboxText03");
		GameObject.Find("system_Label").GetComponent<UILabel>().text = game.getGameData().getTextByRefId("inboxText04");
		GameObject.Find("inbox_note").GetComponent<UILabel>().text = game.getGameData().getTextByRefId("inGameText158");
		
		buttonPressedIndex = -1;
		categoryPressed = null;
		
		MAX_ENERGY_CAP = Convert.ToInt32(game.getGameData().getConstant("MANA_MAX"));
		MANA_REQUEST = Convert.ToInt32(game.getGameData().getConstant("MANA_REQUEST"));
		
		wickhamProfile = Resources.Load("Texture/Inbox/profile_wickham") as Texture2D;
	}
	
	/// <summary>
	/// Clears all three tabs at once: it destroys every row, hides the panels and selectors,
	/// re-enables every tab collider and hides the scrollbar background. Each show method calls it
	/// first, so only the chosen tab ends up visible, with its own collider disabled. The row lists
	/// themselves are not emptied here; each show method replaces its own list.
	/// </summary>
	void reset() 
	{
		//remove old gameobjects
		if(collectGameobjects != null){
			foreach(GameObject tmp in collectGameobjects){
				commonScreenObject.destroyPrefabImmediate(tmp);
			}
		}
		if(helpGameobjects != null){
			foreach(GameObject tmp in helpGameobjects){
				commonScreenObject.destroyPrefabImmediate(tmp);
			}
		}
		if(systemGameobjects != null){
			foreach(GameObject tmp in systemGameobjects){
				commonScreenObject.destroyPrefabImmediate(tmp);
			}
		}
		
			
		inboxCollect_draggablePanel.SetActive(false);
		inboxHelp_draggablePanel.SetActive(false);
		inboxSystem_draggablePanel.SetActive(false);
		
		collect_selector.enabled = false;
		help_selector.enabled = false;
		system_selector.enabled = false;
		collectCollider.enabled = true;
		helpCollider.enabled = true;
		systemCollider.enabled = true;
		scrollbar_bg.GetComponent<UISprite>().enabled = false;
	}
	
	/// <summary>
	/// The flag defaults to false and is passed on unchanged to the network controller.
	/// </summary>
	public void sendDownloadInbox(bool showCollect = false) 
	{
		networkController.sendDownloadInbox(showCollect);
	}
	
	/// <summary>
	/// Parses a download reply: the outer object's "value" member holds the three counts and their
	/// arrays.
	/// </summary>
	public void loadInboxContent(string encodedString, bool showCollect) 
	{
		reset();
		
		JSON jsonString = new JSON();			//outer response
		JSON jsonValue = new JSON();			//value inner response
		
		jsonString.serialized = encodedString;
		jsonValue.serialized = jsonString.ToJSON("value").serialized;
		
		InboxFriendGiftCount = jsonValue.ToInt("InboxFriendGiftCount");
		InboxFriendRequestCount = jsonValue.ToInt("InboxFriendRequestCount");
		InboxSystemCount = jsonValue.ToInt("InboxSystemCount");
		
		//get array
		if (InboxFriendGiftCount > 0) {
			InboxFriendGiftList = new List<JSON>(jsonValue.ToArray<JSON>("InboxFriendGiftList"));
			inboxCollect_no.SetActive(true);
			inboxCollect_no.GetComponentInChildren<UILabel>().text = ""+InboxFriendGiftCount;
		} else {
			InboxFriendGiftList = null;
			inboxCollect_no.SetActive(false);
		}
		
		if (InboxFriendRequestCount > 0) {
			InboxFriendRequestList = new List<JSON>(jsonValue.ToArray<JSON>("InboxFriendRequestList"));
			inboxHelp_no.SetActive(true);
			inboxHelp_no.GetComponentInChildren<UILabel>().text = ""+InboxFriendRequestCount;
		} else {
			InboxFriendRequestList = null;
			inboxHelp_no.SetActive(false);
		}
		
		if (InboxSystemCount > 0) {
			InboxSystemList = new List<JSON>(jsonValue.ToArray<JSON>("InboxSystemList"));
			inboxSystem_no.SetActive(true);
			inboxSystem_no.GetComponentInChildren<UILabel>().text = ""+InboxSystemCount;
		} else {
			InboxSystemList = null;
			inboxSystem_no.SetActive(false);
		}
		
		// Opens the collect tab when the player's social id is not "-1" or the caller asks for it;
		// otherwise it opens the system tab.
		if(game.getPlayer().getSocialId() != "-1" || showCollect){
			showCollectInbox(); //default
		} else {
			showSystemInbox();
		}
	}
	
	/// <summary>
	/// Rebuilds the gift rows from InboxFriendGiftList. Each row is named and indexed with its
	/// position in the list, and that index is later used against both collectGameobjects and
	/// InboxFriendGiftList.
	/// </summary>
	public void showCollectInbox() 
	{
		reset();
		
		activeInbox = "COLLECT";
		collect_selector.enabled = true;
		collectCollider.enabled = false;
		inboxCollect_draggablePanel.SetActive(true);
		
		collectGameobjects = new List<GameObject>();
		if (InboxFriendGiftList != null) {
			int counter = 0;
			foreach (JSON child in InboxFriendGiftList) {
				GameObject inbox_collect = commonScreenObject.createPrefab(inboxCollect_draggablePanel.GetComponentInChildren<UIGrid>().gameObject, "inbox_collect"+counter, "Prefab/Popup/Inbox/inbox_collect", Vector3.zero, Vector3.one);
				inbox_collect.GetComponent<InboxCollectScript>().setGift(child, counter);
				
				collectGameobjects.Add(inbox_collect);
				counter++;
			}
			// Lays out the newly created children of the grid.
			inboxCollect_draggablePanel.GetComponentInChildren<UIGrid>().Reposition();
		}
		
		// The stored count, not the list, decides the empty state. With no gifts, the claim-all
		// button stays visible but is disabled and greyed, and the "commonError701" text is shown.
		if (InboxFriendGiftCount > 0) {
			noMsgLabel.enabled = false;
			button_inboxClaimAll.gameObject.SetActive(true);
			button_inboxClaimAll.isEnabled = true;
			button_inboxClaimAll.UpdateColor(true,true);
			button_inboxClaimAll.GetComponentInChildren<UILabel>().color = enabledText;
			scrollbar_bg.GetComponent<UISprite>().enabled = true;
			inboxCollect_no.GetComponentInChildren<UILabel>().text = ""+InboxFriendGiftCount;
		} else {
			noMsgLabel.enabled = true;
			noMsgLabel.GetComponent<UILabel>().text = game.getGameData().getTextByRefId("commonError701");
			button_inboxClaimAll.gameObject.SetActive(true);
			button_inboxClaimAll.isEnabled = false;
			button_inboxClaimAll.UpdateColor(false,true);
			button_inboxClaimAll.GetComponentInChildren<UILabel>().color = disabledText;
			inboxCollect_no.SetActive(false);
		}
		// The claim-all label text differs per tab: "inboxButton02" here, "inboxButton01" on the
		// help tab.
		button_inboxClaimAll.GetComponentInChildren<UILabel>().text = game.getGameData().getTextByRefId("inboxButton02");
		
		// Moves the scroll position back to the start after the rows are rebuilt.
		inbox_scrollBar.value = 0f;
	}

	/// <summary>
	/// Follows the same steps as showCollectInbox, using InboxFriendRequestList and the help prefab
	/// and row script.
	/// </summary>
	public void showHelpInbox() 
	{
		reset();
		
		activeInbox = "HELP";
		help_selector.enabled = true;
		helpCollider.enabled = false;
		inboxHelp_draggablePanel.SetActive(true);
		
		helpGameobjects = new List<GameObject>();
		
		if (InboxFriendRequestList != null) {
			int counter = 0;
			foreach (JSON child in InboxFriendRequestList) {
				GameObject inbox_help = commonScreenObject.createPrefab(inboxHelp_draggablePanel.GetComponentInChildren<UIGrid>().gameObject, "inbox_help"+counter, "Prefab/Popup/Inbox/inbox_help", Vector3.zero, Vector3.one);
				inbox_help.GetComponent<InboxHelpScript>().setRequest(child, counter);
				
				helpGameobjects.Add(inbox_help);
				counter++;
			}
			inboxHelp_draggablePanel.GetComponentInChildren<UIGrid>().Reposition();
		}
		
		if (InboxFriendRequestCount > 0) {
			noMsgLabel.enabled = false;
			button_inboxClaimAll.gameObject.SetActive(true);
			button_inboxClaimAll.isEnabled = true;
			button_inboxClaimAll.UpdateColor(true,true);
			button_inboxClaimAll.GetComponentInChildren<UILabel>().color = enabledText;
			scrollbar_bg.GetComponent<UISprite>().enabled = true;
			inboxHelp_no.GetComponentInChildren<UILabel>().text = ""+InboxFriendRequestCount;
		} else {
			noMsgLabel.enabled = true;
			noMsgLabel.GetComponent<UILabel>().text = game.getGameData().getTextByRefId("commonError701");
			button_inboxClaimAll.gameObject.SetActive(true);
			button_inboxClaimAll.isEnabled = false;
			button_inboxClaimAll.UpdateColor(false,true);
			button_inboxClaimAll.GetComponentInChildren<UILabel>().color = disabledText;
			inboxHelp_no.SetActive(false);
		}
		button_inboxClaimAll.GetComponentInChildren<UILabel>().text = game.getGameData().getTextByRefId("inboxButton01");
		
		inbox_scrollBar.value = 0f;
	}

	/// <summary>
	/// Rebuilds the system rows, passing each row the profile texture loaded in Awake. Claim-all is
	/// hidden on this tab whether or not it has messages.
	/// </summary>
	public void showSystemInbox() 
	{
		reset();
		
		activeInbox = "SYSTEM";
		system_selector.enabled = true;
		systemCollider.enabled = false;
		inboxSystem_draggablePanel.SetActive(true);
		
		systemGameobjects = new List<GameObject>();
		
		if (InboxSystemList != null) {
			int counter = 0;
			foreach (JSON child in InboxSystemList) {
				CommonAPI.debug("JSON"+counter+": "+child);
				GameObject inbox_system = commonScreenObject.createPrefab(inboxSystem_draggablePanel.GetComponentInChildren<UIGrid>().gameObject, "inbox_system"+counter, "Prefab/Popup/Inbox/inbox_system", Vector3.zero, Vector3.one);
				inbox_system.GetComponent<InboxSystemScript>().setSystemContent(child, counter, wickhamProfile);
				
				systemGameobjects.Add(inbox_system);
				counter++;
			}
			inboxSystem_draggablePanel.GetComponentInChildren<UIGrid>().Reposition();
		}
		
		if (InboxSystemCount > 0) {
			noMsgLabel.enabled = false;
			button_inboxClaimAll.gameObject.SetActive(false);
			scrollbar_bg.GetComponent<UISprite>().enabled = true;
			inboxSystem_no.GetComponentInChildren<UILabel>().text = ""+InboxSystemCount;
		} else {
			noMsgLabel.enabled = true;
			noMsgLabel.GetComponent<UILabel>().text = game.getGameData().getTextByRefId("commonError701");
			inboxSystem_no.SetActive(false);
			button_inboxClaimAll.gameObject.SetActive(false);
		}
		
		inbox_scrollBar.value = 0f;
	}
	
	/// <summary>
	/// Sets the empty-message text and hides the scrollbar background, but does not enable the
	/// label itself.
	/// </summary>
	public void showNoMsg() 
	{
		noMsgLabel.GetComponent<UILabel>().text = game.getGameData().getTextByRefId("commonError701");
		scrollbar_bg.GetComponent<UISprite>().enabled = false;
	}
	
	/// <summary>
	/// Re-enables the button on the row recorded by sendClaimInboxOne. "SENDBACK" and "COLLECT"
	/// both point into the gift rows. With no claim pending, a null category matches no case, so
	/// nothing happens.
	/// </summary>
	public void enableClaimButtonBack() 
	{
		switch(categoryPressed) { 
			case "SENDBACK": 
				collectGameobjects[buttonPressedIndex].GetComponent<InboxCollectScript>().enableClaimButton();
				break;
			case "COLLECT": 
				collectGameobjects[buttonPressedIndex].GetComponent<InboxCollectScript>().enableClaimButton();
				break;
			case "HELP": 
				helpGameobjects[buttonPressedIndex].GetComponent<InboxHelpScript>().enableHelpButton();
				break;
			case "SYSTEM": 
				systemGameobjects[buttonPressedIndex].GetComponent<InboxSystemScript>().enableClaimButton();
				break;
		}
	}
	
	/// <summary>
	/// The index and category are stored before the request so that the reply handler can find the
	/// row. Each category reads its id from a different key; an unlisted category sends an empty
	/// id.
	/// </summary>
	public void sendClaimInboxOne(int buttonIndex, string category) 
	{
		buttonPressedIndex = buttonIndex;
		categoryPressed = category;
		
		string friendGiftID = string.Empty;
		switch(category) { 
			case "SENDBACK": 
				friendGiftID = InboxFriendGiftList[buttonIndex].ToString("inboxFriendGiftID");
				break;
			case "COLLECT": 
				friendGiftID = InboxFriendGiftList[buttonIndex].ToString("inboxFriendGiftID");
				break;
			case "HELP": 
				friendGiftID = InboxFriendRequestList[buttonIndex].ToString("inboxFriendRequestID");
				break;
			case "SYSTEM": 
				friendGiftID = InboxSystemList[buttonIndex].ToString("inboxSystemID");
				break;
		}
		
		networkController.sendClaimInboxOne(friendGiftID, category);
		
	}
	
	/// <summary>
	/// Collects the id of every entry in the shown tab's list; for "SYSTEM" an empty id list is
	/// sent.
	/// </summary>
	public void sendClaimInboxAll() 
	{
		List<String> idList = new List<String>();
		switch(activeInbox) { 
			case "COLLECT": 
				foreach (JSON child in InboxFriendGiftList) {
					idList.Add(child.ToString("inboxFriendGiftID"));
				}
				break;
			case "HELP": 
				foreach (JSON child in InboxFriendRequestList) {
					idList.Add(child.ToString("inboxFriendRequestID"));
				}
				break;
			case "SYSTEM": 
				break;
		}
		
		networkController.sendClaimInboxAll(activeInbox, idList);
		
	}
	
	/// <summary>
	/// Handles the reply to a single claim, using the recorded index and category rather than
	/// anything in the reply; both are cleared at the end in every case.
	/// </summary>
	public void claimInboxGift(string encodedString) 
	{
		JSON jsonString = new JSON();			//outer response
		JSON jsonValue = new JSON();			//value inner response
		
		jsonString.serialized = encodedString;
		jsonValue = jsonString.ToJSON("value");
		
		JSON jsonInbox = jsonValue.ToJSON("Inbox");
		
		string successMsg;
		// "SENDBACK" removes the row, its list entry and one from the count, then rebuilds the
		// tab. For example, claiming index 1 of 3 leaves two entries, and the rebuild renumbers
		// them 0 and 1 so that indices stay aligned.
		switch(categoryPressed) { 
			case "SENDBACK": 
				CommonAPI.debug("buttonPressedIndex: "+buttonPressedIndex+"categoryPressed: "+categoryPressed);
				if(buttonPressedIndex != -1 && categoryPressed != null){
					CommonAPI.debug("destroying: "+buttonPressedIndex);
					GameObject.DestroyImmediate(collectGameobjects[buttonPressedIndex]);
					collectGameobjects.RemoveAt(buttonPressedIndex);
					InboxFriendGiftCount--;
					InboxFriendGiftList.RemoveAt(buttonPressedIndex);
					showCollectInbox();
				}
				break;
			// "COLLECT" keeps the row and switches it to its send-back state. Mana is set to the
			// absolute value returned by the server. The popup is shown even when no claim was
			// recorded.
			case "COLLECT": 
				JSON jsonPlayer = jsonValue.ToJSON("Player");
				if(buttonPressedIndex != -1 && categoryPressed != null){
					GameObject.Find("Game").GetComponent<Game>().getPlayer().setMana(Convert.ToInt32(jsonPlayer.ToString("mana")));
					
					collectGameobjects[buttonPressedIndex].GetComponent<InboxCollectScript>().changeButtonSendBack();
				}
				// The template's [type] is replaced with localized text keyed by the server's
				// type, and [qty] with the server's qty.
				successMsg = game.getGameData().getTextByRefId("inboxSuccessMsg01").Replace("[type]",game.getGameData().getTextByRefId(jsonInbox.ToString("type")));
				viewController.showGeneralPopup(GeneralPopupType.GeneralPopupTypeGeneral, successMsg.Replace("[qty]",jsonInbox.ToString("qty")), null, 0);
				break;
			// Unlike "COLLECT", mana is raised locally by MANA_REQUEST instead of being read from
			// the reply, and the popup appears only when a claim was recorded.
			case "HELP": 
				if(buttonPressedIndex != -1 && categoryPressed != null){
					GameObject.DestroyImmediate(helpGameobjects[buttonPressedIndex]);
					helpGameobjects.RemoveAt(buttonPressedIndex);
					
					GameObject.Find("Game").GetComponent<Game>().getPlayer().setMana(GameObject.Find("Game").GetComponent<Game>().getPlayer().getMana()+MANA_REQUEST);
					
					CommonAPI.debug("***before: "+InboxFriendRequestCount);
					InboxFriendRequestCount--;
					CommonAPI.debug("***after: "+InboxFriendRequestCount);
					InboxFriendRequestList.RemoveAt(buttonPressedIndex);
					
					showHelpInbox();
					
					successMsg = game.getGameData().getTextByRefId("inboxSuccessMsg02").Replace("[type]",game.getGameData().getTextByRefId(jsonInbox.ToString("type")));
					viewController.showGeneralPopup(GeneralPopupType.GeneralPopupTypeGeneral, successMsg.Replace("[qty]",jsonInbox.ToString("qty")), null, 0);
				}
				break;
			// Removes the claimed system row, then applies the reward according to the Inbox
			// "type". Only the listed types change player or game data; any other type leaves
			// claimOneString empty, so the popup text is empty too.
			case "SYSTEM": 
				string claimOneString = string.Empty;
				if(buttonPressedIndex != -1 && categoryPressed != null){
					GameObject.DestroyImmediate(systemGameobjects[buttonPressedIndex]);
					systemGameobjects.RemoveAt(buttonPressedIndex);
					switch(jsonInbox.ToString("type")) { 
						// The three mystery-box cases are identical: the new quantity comes from
						// the reply's "MysteryBox" object, and the box type is derived from the
						// type string.
						case "MYSTERY_BOX": 
							JSON jsonMysteryBox = jsonValue.ToJSON("MysteryBox");
							MysteryBox boxBefore = game.getPlayer().getMysteryBoxByType(CommonAPI.getBoxType(jsonInbox.ToString("type")));
							CommonAPI.debug("Mystery box before: "+boxBefore.getQuantity());
							
							game.getPlayer().setMysteryBox("1",Convert.ToInt32(jsonMysteryBox.ToString("quantity")),jsonInbox.ToString("type"),CommonAPI.getBoxType(jsonInbox.ToString("type")));
							
							CommonAPI.debug("Mystery box after: "+boxBefore.getQuantity());
							
							claimOneString = game.getGameData().getTextByRefId("inboxSuccessMsg03").Replace("[type]",game.getGameData().getTextByRefId(jsonInbox.ToString("type")));
							break;
						case "MYSTERY_BOX_2": 
							JSON jsonMysteryBox2 = jsonValue.ToJSON("MysteryBox");
							MysteryBox boxBefore2 = game.getPlayer().getMysteryBoxByType(CommonAPI.getBoxType(jsonInbox.ToString("type")));
							CommonAPI.debug("Mystery box before: "+boxBefore2.getQuantity());
							
							game.getPlayer().setMysteryBox("1",Convert.ToInt32(jsonMysteryBox2.ToString("quantity")),jsonInbox.ToString("type"),CommonAPI.getBoxType(jsonInbox.ToString("type")));
							
							CommonAPI.debug("Mystery box after: "+boxBefore2.getQuantity());
							
							claimOneString = game.getGameData().getTextByRefId("inboxSuccessMsg03").Replace("[type]",game.getGameData().getTextByRefId(jsonInbox.ToString("type")));
							break;
						case "MYSTERY_BOX_3": 
							JSON jsonMysteryBox3 = jsonValue.ToJSON("MysteryBox");
							MysteryBox boxBefore3 = game.getPlayer().getMysteryBoxByType(CommonAPI.getBoxType(jsonInbox.ToString("type")));
							CommonAPI.debug("Mystery box before: "+boxBefore3.getQuantity());
							
							game.getPlayer().setMysteryBox("1",Convert.ToInt32(jsonMysteryBox3.ToString("quantity")),jsonInbox.ToString("type"),CommonAPI.getBoxType(jsonInbox.ToString("type")));
							
							CommonAPI.debug("Mystery box after: "+boxBefore3.getQuantity());
							
							claimOneString = game.getGameData().getTextByRefId("inboxSuccessMsg03").Replace("[type]",game.getGameData().getTextByRefId(jsonInbox.ToString("type")));
							break;
						// Shard, zel and mana take absolute values from the reply's "Player"
						// object rather than adding to the current ones.
						case "SHARD": 
							JSON jsonPlayerShard = jsonValue.ToJSON("Player");
							GameObject.Find("Game").GetComponent<Game>().getPlayer().setShard(Convert.ToInt32(jsonPlayerShard.ToString("shard")));
							
							claimOneString = game.getGameData().getTextByRefId("inboxSuccessMsg03").Replace("[type]",game.getGameData().getTextByRefId(jsonInbox.ToString("type")));
							break;
						case "ZEL": 
							JSON jsonPlayerZel = jsonValue.ToJSON("Player");
							GameObject.Find("Game").GetComponent<Game>().getPlayer().setZel(Convert.ToInt32(jsonPlayerZel.ToString("zel")));
							
							claimOneString = game.getGameData().getTextByRefId("inboxSuccessMsg03").Replace("[type]",game.getGameData().getTextByRefId(jsonInbox.ToString("type")));
							break;
						case "MANA": 
							JSON jsonPlayerMana = jsonValue.ToJSON("Player");
							GameObject.Find("Game").GetComponent<Game>().getPlayer().setMana(Convert.ToInt32(jsonPlayerMana.ToString("mana")));
							
							claimOneString = game.getGameData().getTextByRefId("inboxSuccessMsg03").Replace("[type]",game.getGameData().getTextByRefId(jsonInbox.ToString("type")));
							break;
						// Power-ups and materials set the quantity on the game data entry found by
						// ref id; the popup uses that entry's own name instead of a text lookup.
						case "POWERUP": 
							JSON jsonPU = jsonValue.ToJSON("PowerUp");
							PowerUp pu = game.getGameData().getPowerUpByRefId(jsonPU.ToString("powerUpRefID"));
							pu.setQuantity(Convert.ToInt32(jsonPU.ToString("quantity")));
							
							claimOneString = game.getGameData().getTextByRefId("inboxSuccessMsg03").Replace("[type]",pu.getPowerUpName());
							break;
						case "MATERIAL": 
							JSON jsonMaterial = jsonValue.ToJSON("Material");
							SpiritMaterial mat = game.getGameData().getMaterialByRefId(jsonMaterial.ToString("materialRefID"));
							mat.setQuantity(Convert.ToInt32(jsonMaterial.ToString("quantity")));
							
							claimOneString = game.getGameData().getTextByRefId("inboxSuccessMsg03").Replace("[type]",mat.getMaterialName());
							break;
							// Suits, mounts and pets map the reply object with JsonMapper into a
							// one-element list for the dynamic data controller, then look the item
							// up by ref id to get its name.
							case "AVATAR_SUIT": 
							JSON jsonSuit = jsonValue.ToJSON("AvatarSuit");
							List<ServerDynSuit> suitsList = new List<ServerDynSuit>();
							ServerDynSuit tmpSuit = JsonMapper.ToObject<ServerDynSuit>(jsonSuit.serialized);
							suitsList.Add(tmpSuit);
							
							dynamicDataController.processDynamicSuit(suitsList);
							
							Suit suit = game.getGameData().getSuitByRefId(jsonSuit.ToString("avatarSuitRefID"));
							
							CommonAPI.debug("suit name: "+suit.getSuitName());
							
							claimOneString = game.getGameData().getTextByRefId("inboxSuccessMsg03").Replace("[type]",suit.getSuitName());
							break;
						case "MOUNT": 
							JSON jsonMount = jsonValue.ToJSON("Mount");
							List<ServerDynMount> mountsList = new List<ServerDynMount>();
							ServerDynMount tmpMount = JsonMapper.ToObject<ServerDynMount>(jsonMount.serialized);
							mountsList.Add(tmpMount);
							
							dynamicDataController.processDynamicMount(mountsList);
							
							Mount mount = game.getGameData().getMountByRefId(jsonMount.ToString("mountRefID"));
							
							CommonAPI.debug("mount name: "+mount.getMountName());
							
							claimOneString = game.getGameData().getTextByRefId("inboxSuccessMsg03").Replace("[type]",mount.getMountName());
							break;
						case "PET": 
							JSON jsonPet = jsonValue.ToJSON("Pet");
							List<ServerDynPet> petsList = new List<ServerDynPet>();
							ServerDynPet tmpPet = JsonMapper.ToObject<ServerDynPet>(jsonPet.serialized);
							petsList.Add(tmpPet);
							
							dynamicDataController.processDynamicPet(petsList);
							
							Pet pet = game.getGameData().getPetByRefId(jsonPet.ToString("petRefID"));
							
							CommonAPI.debug("pet name: "+pet.getPetName());
							
							claimOneString = game.getGameData().getTextByRefId("inboxSuccessMsg03").Replace("[type]",pet.getPetName());
							break;						
					}
					// List and count shrink after the reward step, and the tab is rebuilt so that
					// the remaining rows are re-indexed before the popup appears.
					InboxSystemCount--;
					InboxSystemList.RemoveAt(buttonPressedIndex);
					
					showSystemInbox();
					
					viewController.showGeneralPopup(GeneralPopupType.GeneralPopupTypeGeneral, claimOneString.Replace("[qty]",jsonInbox.ToString("qty")), null, 0);
				}
				break;
		}
		
		// Clears the pending claim, so a later enableClaimButtonBack call does nothing until the
		// next sendClaimInboxOne.
		buttonPressedIndex = -1;
		categoryPressed = null;
	}
	
	/// <summary>
	/// Handles the claim-all reply for the shown tab. The rows are destroyed and the tab's count
	/// and list are cleared in place, without rebuilding the tab.
	/// </summary>
	public void claimAllInboxGift(string encodedString)
	{
		JSON jsonString = new JSON();			//outer response
		JSON jsonValue = new JSON();			//value inner response
		
		jsonString.serialized = encodedString;
		jsonValue = jsonString.ToJSON("value");
		
		JSON jsonInbox = jsonValue.ToJSON("Inbox");
		
		switch(activeInbox) {
			case "COLLECT":
				foreach(GameObject go in collectGameobjects) GameObject.DestroyImmediate(go);
				InboxFriendGiftCount = 0;
				InboxFriendGiftList = null;
				// Mana is updated only when the reply's type is "MANA", using the absolute value
				// from "Player".
				if(jsonInbox.ToString("type").Equals("MANA")){
					JSON jsonPlayer = jsonValue.ToJSON("Player");
					GameObject.Find("Game").GetComponent<Game>().getPlayer().setMana(Convert.ToInt32(jsonPlayer.ToString("mana")));
				}
				inboxCollect_no.SetActive(false);
				string successMsg = game.getGameData().getTextByRefId("inboxSuccessMsg01").Replace("[type]",game.getGameData().getTextByRefId(jsonInbox.ToString("type")));
				viewController.showGeneralPopup(GeneralPopupType.GeneralPopupTypeGeneral, successMsg.Replace("[qty]",jsonInbox.ToString("qty")), null, 0);
				break;
			case "HELP":
				foreach(GameObject go in helpGameobjects) GameObject.DestroyImmediate(go);
				InboxFriendRequestCount = 0;
				InboxFriendRequestList = null;
				if(jsonInbox.ToString("type").Equals("MANA")){
					JSON jsonPlayer = jsonValue.ToJSON("Player");
					GameObject.Find("Game").GetComponent<Game>().getPlayer().setMana(Convert.ToInt32(jsonPlayer.ToString("mana")));
				}
				inboxHelp_no.SetActive(false);
				string successMsg2 = game.getGameData().getTextByRefId("inboxSuccessMsg02").Replace("[type]",game.getGameData().getTextByRefId(jsonInbox.ToString("type")));
				viewController.showGeneralPopup(GeneralPopupType.GeneralPopupTypeGeneral, successMsg2.Replace("[qty]",jsonInbox.ToString("qty")), null, 0);
				break;
			case "SYSTEM":
				break;
		}
		
		// These steps run for every tab, "SYSTEM" included: the empty message is shown and the
		// claim-all button is disabled and greyed.
		noMsgLabel.enabled = true;
		noMsgLabel.GetComponent<UILabel>().text = game.getGameData().getTextByRefId("commonError701");
		button_inboxClaimAll.isEnabled = false;
		button_inboxClaimAll.UpdateColor(false,true);
		button_inboxClaimAll.GetComponentInChildren<UILabel>().color = disabledText;
		
		CommonAPI.debug("claiming all gift");
	}
	
}
