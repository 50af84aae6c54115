/*
 * Builds and refreshes the customize screen: a category panel that lists suit, mount or pet rows
 * or shows four spirit slots, a pop up for one suit or mount, the preview avatar and the power-up
 * slots. Click handlers check the price on the client with checkCost and pass buys, equips and
 * upgrades to NetworkController. After the server answers, customizeUpdateUI clears the previews
 * and rebuilds the current category and any open pop up. Scene objects are found by name on every
 * refresh, so the names built here must match the prefab hierarchy. State shared between handlers
 * is the selected category, the selected suit or mount, and the previewed suit or mount.
 */
using UnityEngine;
using System.Collections.Generic;

public class CustomizeController : MonoBehaviour {

	//CACHE
	private Game game;
	/// <summary>
	/// Found by object name in Awake. If one of these objects is missing, GameObject.Find returns
	/// null and GetComponent throws, so every handler needs them present first.
	/// </summary>
	private AudioController audioController;
	private NetworkController networkController;
	private CommonScreenObject commonScreenObject;
	private ViewController viewController;

	//STAT
	private int selectedCategoryIndex;
	private Suit selectedSuit; //shown in the suit pop up
	private Mount selectedMount; //shown in the mount pop up
	/// <summary>
	/// Both previews are reset to null by customizeUpdateUI, so after any buy, equip or upgrade the
	/// avatar shows the equipped items again.
	/// </summary>
	private Suit previewSuit; //null = the equipped suit
	private Mount previewMount; //null = the equipped mount

	//CONST
	private int offsetX = 1300;
	/// <summary>
	/// Resting local position of the category panel. The slide tweens are measured from it:
	/// into-screen-left runs from (-1500,-35,0) to (-200,-35,0).
	/// </summary>
	private Vector3 itemPosition = new Vector3(-200,-35,0);
	/// <summary>
	/// Index i fills slot "CustomizeSpirit(i+1)", and spiritClick uses the same index, so this
	/// order decides which element each slot button opens.
	/// </summary>
	private GemType[] spiritSlotType = {GemType.kGemTypeRed, GemType.kGemTypeGreen, GemType.kGemTypeBlue, GemType.kGemTypeYellow};

	void Awake () {
		game = GameObject.Find("Game").GetComponent<Game>();
		audioController = GameObject.Find("AudioController").GetComponent<AudioController>();
		networkController = GameObject.Find("NetworkController").GetComponent<NetworkController>();
		commonScreenObject = GameObject.Find("CommonScreenObject").GetComponent<CommonScreenObject>();
		viewController = GameObject.Find("ViewController").GetComponent<ViewController>();
	}

	//CATEGORY (0 suit, 1 spirit, 2 mount, 3 pet)
	//------------------------------------------------------------------------------------------------------
	public void updateScreenCategory(int aCategoryIndex){
		// Stored before anything else so later refreshes reuse this category.
		selectedCategoryIndex = aCategoryIndex;
		GameData gameData = game.getGameData();
		// All three arrays are sorted first, so row indexes follow the sorted order that the rows
		// are built from.
		gameData.sortSuit();
		gameData.sortMount();
		gameData.sortPet();

		// The old panel is removed at once, not deferred. createPrefab returns any existing object
		// of that name, so a panel still pending destruction would be reused instead of rebuilt.
		destroyScreenCategory();
		GameObject panel = commonScreenObject.createPrefab(GameObject.Find("Anchor_back"),"Panel_CustomizeCategoryItem","Prefab/Customize/Panel_CustomizeCategoryItem",itemPosition,new Vector3(1.15f,1.15f,1f));
		GameObject spiritSlots = panel.transform.Find("CustomizeSpirit").gameObject;
		spiritSlots.SetActive(aCategoryIndex == 1);

		// One counter numbers the rows in every case. Case 1 reuses it as the slot loop variable.
		int i = 0;
		switch(aCategoryIndex){
		case 0:
			foreach(Suit suit in gameData.getSuitArray()){
				updateScreenSuit(createRow(panel,"CustomizeSuit",i++),"CustomizeSuit",suit);
			}
			break;
		case 1:
			// An empty slot gets an empty name label and its image widgets are disabled. The slot
			// objects themselves stay active.
			for(i = 0; i < spiritSlotType.Length; i++){
				string slotName = "CustomizeSpirit" + (i+1);
				Spirit spirit = game.getPlayer().getSpiritByElement(spiritSlotType[i]);
				bool hasSpirit = spirit != null;
				GameObject slot = spiritSlots.transform.Find(slotName + "Button").gameObject;
				setLabel(slot,slotName + "NameLbl",hasSpirit ? spirit.getSpiritName() : "");
				commonScreenObject.showImage(slot.transform.Find(slotName + "Image").gameObject,hasSpirit);
				if(hasSpirit){
					setTexture(slot,slotName + "Image","Texture/SpiritPortrait/" + spirit.getSpiritRefId());
				}
			}
			break;
		case 2:
			foreach(Mount mount in gameData.getMountArray()){
				updateScreenMount(createRow(panel,"CustomizeMount",i++),"CustomizeMount",mount);
			}
			break;
		// Pets have no pop up, so their rows are filled here directly.
		case 3:
			foreach(Pet pet in gameData.getPetArray()){
				GameObject row = createRow(panel,"CustomizePet",i++);
				setTexture(row,"CustomizePetImage","Texture/Pet/" + pet.getPetRefId());
				setLabel(row,"CustomizePetNameLbl",pet.getPetName());
				setLabel(row,"CustomizePetSkillLbl",pet.getSkillName());
				updateScreenItemState(row,"CustomizePet",pet.getIsOwned(),pet.getEquipStatus(),pet.getIsPurchasable(),pet.getCost(),pet.getCostType());
			}
			break;
		}
		// The preview and power-up slots are refreshed on every category change, including the
		// refresh after a server answer.
		updateScreenPreview();
		updateScreenPowerUp();
	}

	public void categoryClick(int category){
		audioController.playButtonAudio();
		// Both pop ups are closed and the avatar is shown again, because opening a pop up hides
		// it.
		destroyScreenSuitPopUp();
		destroyScreenMountPopUp();
		showAnimation();
		updateScreenCategory(category);
	}

	//called by NetworkController after a suit, mount or pet was bought, upgraded or equipped
	public void customizeUpdateUI(){
		previewSuit = null;
		previewMount = null;
		updateScreenCategory(selectedCategoryIndex);
		// A pop up is refreshed only if it is still open. It keeps showing the same selectedSuit
		// or selectedMount object.
		if(GameObject.Find("Panel_CustomizeSuitPopUp") != null){
			updateScreenSuitPopUp();
		}
		if(GameObject.Find("Panel_CustomizeMountPopUp") != null){
			updateScreenMountPopUp();
		}
	}

	public void moveScreenCategoryIntoScreenLeft(){
		// Into-screen moves run from an offset of ±offsetX back to the rest position; off-screen
		// moves run from rest to that offset.
		moveScreenCategory(-offsetX,0);
	}

	public void moveScreenCategoryIntoScreenRight(){
		moveScreenCategory(offsetX,0);
	}

	public void moveScreenCategoryOffScreenLeft(){
		moveScreenCategory(0,-offsetX);
	}

	public void moveScreenCategoryOffScreenRight(){
		moveScreenCategory(0,offsetX);
	}

	private void moveScreenCategory(int aFromX, int aToX){
		TweenPosition tweenPos = GameObject.Find("Panel_CustomizeCategoryItem").GetComponent<TweenPosition>();
		// Half-second slide with no finish callback.
		commonScreenObject.tweenPosition(tweenPos,itemPosition + new Vector3(aFromX,0,0),itemPosition + new Vector3(aToX,0,0),0.5f);
	}

	public void destroyScreenCategory(){
		commonScreenObject.destroyPrefabImmediate(GameObject.Find("Panel_CustomizeCategoryItem"));
	}

	//SUIT
	//------------------------------------------------------------------------------------------------------
	private void updateScreenSuit(GameObject aRoot, string aPrefix, Suit aSuit){
		setTexture(aRoot,aPrefix + "Image","Texture/Suit/" + aSuit.getSuitRefId());
		setLabel(aRoot,aPrefix + "NameLbl",aSuit.getSuitName());
		setLabel(aRoot,aPrefix + "LvlLbl","" + aSuit.getLevel());
		updateScreenItemState(aRoot,aPrefix,aSuit.getIsOwned(),aSuit.getEquipStatus(),aSuit.getIsPurchasable(),aSuit.getCost(),aSuit.getCostType());
		GameObject upgradeButton = aRoot.transform.Find(aPrefix + "UpgradeButton").gameObject;
		// Shown only for an owned suit below its maximum level. The cost label is still written
		// when the button is hidden.
		upgradeButton.SetActive(aSuit.getIsOwned() && aSuit.getLevel() < aSuit.getMaxLevel());
		setLabel(upgradeButton,aPrefix + "UpgradeLbl",game.getGameData().getTextByRefId("UIText129") + " " + getSuitUpgradeCost(aSuit));
	}

	//zel needed to raise the suit one level
	private int getSuitUpgradeCost(Suit aSuit){
		// Example: base 100, increment 50, level 3 gives 100 + 50 × 2 = 200. At level 1 the cost
		// is the base alone.
		return aSuit.getBaseUpgrade() + aSuit.getIncrement() * (aSuit.getLevel() - 1);
	}

	public void suitImageClick(int suitIndex){
		audioController.playButtonAudio();
		destroyScreenMountPopUp();
		// Kept for the pop up's buy, equip and upgrade buttons. The mount pop up is closed first
		// so only one pop up is open.
		selectedSuit = game.getGameData().getSuit(suitIndex);
		// If the suit pop up is already open, createPrefab returns it, so clicking another suit
		// only refills it.
		commonScreenObject.createPrefab(GameObject.Find("Anchor_front"),"Panel_CustomizeSuitPopUp","Prefab/Customize/Panel_CustomizeSuitPopUp",Vector3.zero,new Vector3(1.15f,1.15f,1f));
		updateScreenSuitPopUp();
		hideAnimation();
	}

	private void updateScreenSuitPopUp(){
		GameObject popup = GameObject.Find("Panel_CustomizeSuitPopUp");
		// The pop up uses the same child names as a row, under the prefix "CustomizeSuitPopUp", so
		// one method fills both.
		updateScreenSuit(popup,"CustomizeSuitPopUp",selectedSuit);
		setLabel(popup,"CustomizeSuitPopUpDescLbl",selectedSuit.getSuitDesc());
	}

	public void suitPopupCloseClick(){
		audioController.playButtonAudio();
		destroyScreenSuitPopUp();
		showAnimation();
	}

	public void destroyScreenSuitPopUp(){
		commonScreenObject.destroyPrefabImmediate(GameObject.Find("Panel_CustomizeSuitPopUp"));
	}

	public void suitPreviewClick(int previewIndex){
		audioController.playButtonAudio();
		// Previewing changes only the avatar. Nothing is sent to the server.
		previewSuit = game.getGameData().getSuit(previewIndex);
		updateScreenPreview();
	}

	public void suitBuyClick(int suitIndex){
		buySuit(game.getGameData().getSuit(suitIndex));
	}

	public void suitPopupBuyClick(){
		buySuit(selectedSuit);
	}

	private void buySuit(Suit aSuit){
		audioController.playButtonAudio();
		// Buying sends the ref id. Equip and upgrade send getSuitId, which DynamicDataController
		// fills from the server's rows for owned suits.
		if(checkCost(aSuit.getCostType(),aSuit.getCost())){
			networkController.buySuit(aSuit.getSuitRefId());
		}
	}

	public void suitEquipClick(int suitIndex){
		audioController.playButtonAudio();
		networkController.equipSuit(game.getGameData().getSuit(suitIndex).getSuitId());
	}

	public void suitPopupEquipClick(){
		audioController.playButtonAudio();
		networkController.equipSuit(selectedSuit.getSuitId());
	}

	public void suitUpgradeClick(int suitIndex){
		upgradeSuit(game.getGameData().getSuit(suitIndex));
	}

	public void suitPopupUpgradeClick(){
		upgradeSuit(selectedSuit);
	}

	private void upgradeSuit(Suit aSuit){
		audioController.playButtonAudio();
		// Upgrades are always checked as zel, whatever currency the suit is bought with.
		if(checkCost(CostType.kCostTypeZel,getSuitUpgradeCost(aSuit))){
			networkController.upgradeSuit(aSuit.getSuitId());
		}
	}

	//MOUNT
	//------------------------------------------------------------------------------------------------------
	private void updateScreenMount(GameObject aRoot, string aPrefix, Mount aMount){
		setTexture(aRoot,aPrefix + "Image","Texture/MountPortrait/" + aMount.getMountRefId());
		setLabel(aRoot,aPrefix + "NameLbl",aMount.getMountName());
		// Skill name and damage text share one label, separated by a space.
		setLabel(aRoot,aPrefix + "SkillLbl",aMount.getSkillName() + " " + aMount.getMinMaxDamage());
		updateScreenItemState(aRoot,aPrefix,aMount.getIsOwned(),aMount.getEquipStatus(),aMount.getIsPurchasable(),aMount.getCost(),aMount.getCostType());
	}

	public void mountImageClick(int mountIndex){
		audioController.playButtonAudio();
		destroyScreenSuitPopUp();
		selectedMount = game.getGameData().getMount(mountIndex);
		commonScreenObject.createPrefab(GameObject.Find("Anchor_front"),"Panel_CustomizeMountPopUp","Prefab/Customize/Panel_CustomizeMountPopUp",Vector3.zero,new Vector3(1.15f,1.15f,1f));
		updateScreenMountPopUp();
		hideAnimation();
	}

	private void updateScreenMountPopUp(){
		updateScreenMount(GameObject.Find("Panel_CustomizeMountPopUp"),"CustomizeMountPopUp",selectedMount);
	}

	public void mountPopupCloseClick(){
		audioController.playButtonAudio();
		destroyScreenMountPopUp();
		showAnimation();
	}

	public void destroyScreenMountPopUp(){
		commonScreenObject.destroyPrefabImmediate(GameObject.Find("Panel_CustomizeMountPopUp"));
	}

	public void mountPreviewClick(int mountIndex){
		audioController.playButtonAudio();
		previewMount = game.getGameData().getMount(mountIndex);
		updateScreenPreview();
	}

	public void mountBuyClick(int mountIndex){
		buyMount(game.getGameData().getMount(mountIndex));
	}

	public void mountPopupBuyClick(){
		buyMount(selectedMount);
	}

	private void buyMount(Mount aMount){
		audioController.playButtonAudio();
		if(checkCost(aMount.getCostType(),aMount.getCost())){
			networkController.buyMount(aMount.getMountRefId());
		}
	}

	public void mountEquipClick(int mountIndex){
		audioController.playButtonAudio();
		networkController.equipMount(game.getGameData().getMount(mountIndex).getMountId());
	}

	public void mountPopupEquipClick(){
		audioController.playButtonAudio();
		networkController.equipMount(selectedMount.getMountId());
	}

	//PET
	//------------------------------------------------------------------------------------------------------
	public void petBuyClick(int petIndex){
		audioController.playButtonAudio();
		Pet pet = game.getGameData().getPet(petIndex);
		// Same client-side price check as suits and mounts before anything is sent.
		if(checkCost(pet.getCostType(),pet.getCost())){
			networkController.buyPet(pet.getPetRefId());
		}
	}

	public void petEquipClick(int petIndex){
		audioController.playButtonAudio();
		networkController.equipPet(game.getGameData().getPet(petIndex).getPetId());
	}

	//SPIRIT, POWER UP, NEXT, SHOP
	//------------------------------------------------------------------------------------------------------
	public void spiritClick(int spirit){
		audioController.playButtonAudio();
		// The slot index 0–3 is turned into the element type through spiritSlotType.
		viewController.startSpiritSelect(spiritSlotType[spirit]);
	}

	public void addClick(int addButton){
		audioController.playButtonAudio();
		viewController.startPowerUpSelect();
	}

	public void updateScreenPowerUp(){
		List<PowerUp> powerUpArray = game.getPlayer().getPowerUpArray();
		// One pass per slot. For example, with two power-ups held and three slots, slots 1–2 show
		// sprite and name, and slot 3 gets alpha 0 and the add text.
		for(int i = 0; i < Constants.MAX_POWERUPS; i++){
			string slotName = "CustomizePreviewPowerUp" + (i+1);
			// Slots are found by name anywhere in the scene, so the preview panel must exist
			// whenever this runs.
			GameObject slot = GameObject.Find(slotName + "Button");
			UISprite image = slot.transform.Find(slotName + "Image").GetComponent<UISprite>();
			if(powerUpArray.Count > i){
				image.spriteName = CommonAPI.getAtlasPowerUpName(powerUpArray[i].getPowerUpType());
				image.alpha = 1;
				setLabel(slot,slotName + "Lbl",powerUpArray[i].getPowerUpName());
			}else{
				image.alpha = 0;
				setLabel(slot,slotName + "Lbl",game.getGameData().getTextByRefId("powerUpAdd"));
			}
		}
	}

	public void nextClick(){
		audioController.playButtonAudio();
		viewController.startStageSelect();
	}

	public void shopClick(){
		audioController.playButtonAudio();
		viewController.showItemMallPopup();
	}

	//PREVIEW (the avatar with its suit, mount and pet)
	//------------------------------------------------------------------------------------------------------
	private void updateScreenPreview(){
		Player player = game.getPlayer();
		GameObject avatar = getPreviewAvatar();
		List<GameObject> oldArray = new List<GameObject>();
		// Children are copied to a list first and then destroyed, so the transform's child list is
		// not changed while it is being enumerated.
		foreach(Transform child in avatar.transform){
			oldArray.Add(child.gameObject);
		}
		foreach(GameObject old in oldArray){
			commonScreenObject.destroyPrefabImmediate(old);
		}
		// A previewed suit or mount wins over the equipped one. The pet always comes from the
		// player.
		Suit suit = previewSuit != null ? previewSuit : player.getSuit();
		Mount mount = previewMount != null ? previewMount : player.getMount();
		createPreviewAnimation(avatar,"PreviewSuit","Animation/Suits/",suit.getSuitRefId(),new Vector3(0,0,-101));
		createPreviewAnimation(avatar,"PreviewMount","Animation/Mounts/",mount.getMountRefId(),new Vector3(0,0,-100));
		createPreviewAnimation(avatar,"PreviewPet","Animation/Pets/",player.getPet().getPetRefId(),new Vector3(-150,0,-100));
	}

	private void createPreviewAnimation(GameObject aAvatar, string aName, string aPath, string aRefId, Vector3 aPosition){
		if(aRefId != string.Empty){
			// Each part is named by its prefix plus ref id. The avatar was just emptied, so a new
			// instance is made each time.
			GameObject previewObject = commonScreenObject.createPrefab(aAvatar,aName + aRefId,aPath + aRefId + "/" + aRefId,aPosition,Vector3.one);
			// Only the first BoneAnimation found is set to Idle.
			commonScreenObject.playAnimation(previewObject.GetComponentsInChildren<SmoothMoves.BoneAnimation>(true)[0],"Idle"); //the avatar may be hidden
		}
	}

	private GameObject getPreviewAvatar(){
		return GameObject.Find("Panel_CustomizePreview").transform.Find("CustomizePreviewAvatar").gameObject;
	}

	//the bone animations draw over the NGUI pop ups, so they are hidden while one is open
	public void showAnimation(){
		getPreviewAvatar().SetActive(true);
	}

	public void hideAnimation(){
		getPreviewAvatar().SetActive(false);
	}

	//HELPERS
	//------------------------------------------------------------------------------------------------------
	private GameObject createRow(GameObject aPanel, string aName, int aIndex){
		GameObject grid = aPanel.transform.Find("CustomizeCategoryGrid").gameObject;
		// Rows stack downward 110 units apart: index 2 sits at y = -220.
		return commonScreenObject.createPrefab(grid,aName + aIndex,"Prefab/Customize/" + aName,new Vector3(0,-110 * aIndex,0),Vector3.one);
	}

	//buy / equip buttons and the equipped mark of a row or pop up
	private void updateScreenItemState(GameObject aRoot, string aPrefix, bool aIsOwned, EquipStatus aEquipStatus, bool aIsPurchasable, int aCost, CostType aCostType){
		GameData gameData = game.getGameData();
		// Only kEquipStatusEquip counts as equipped. Any other status shows the item as
		// unequipped.
		bool isEquipped = aEquipStatus == EquipStatus.kEquipStatusEquip;
		GameObject buyButton = aRoot.transform.Find(aPrefix + "BuyButton").gameObject;
		// At most one of buy, equip and the equipped mark shows: buy for unowned purchasable
		// items, equip for owned unequipped ones, the mark for equipped ones. An unowned item that
		// can't be bought shows none. All labels are written even on hidden objects.
		buyButton.SetActive(!aIsOwned && aIsPurchasable);
		setLabel(buyButton,aPrefix + "BuyLbl",gameData.getTextByRefId("UIText145") + " " + aCost);
		buyButton.transform.Find(aPrefix + "BuyCoin").GetComponent<UISprite>().spriteName = CommonAPI.getAtlasCostType(aCostType);
		GameObject equipButton = aRoot.transform.Find(aPrefix + "EquipButton").gameObject;
		equipButton.SetActive(aIsOwned && !isEquipped);
		setLabel(equipButton,aPrefix + "EquipLbl",gameData.getTextByRefId("inGameText179"));
		GameObject equipped = aRoot.transform.Find(aPrefix + "Equipped").gameObject;
		equipped.SetActive(isEquipped);
		setLabel(equipped,aPrefix + "EquippedLbl",gameData.getTextByRefId("inGameText180"));
	}

	//the game's own refusal when the player has too little zel or shard
	private bool checkCost(CostType aCostType, int aCost){
		Player player = game.getPlayer();
		string textRefId = null;
		// Only zel and shard are compared with the player's balance, and any other cost type
		// passes. Example: 50 zel against a cost of 80 shows the "notEnoughZel" text and returns
		// false.
		if(aCostType == CostType.kCostTypeZel && player.getZel() < aCost){
			textRefId = "notEnoughZel";
		}else if(aCostType == CostType.kCostTypeShard && player.getShard() < aCost){
			textRefId = "notEnoughShard";
		}
		if(textRefId == null){
			return true;
		}
		viewController.showGeneralPopup(GeneralPopupType.GeneralPopupTypeGeneral,game.getGameData().getTextByRefId(textRefId));
		return false;
	}

	private void setLabel(GameObject aRoot, string aName, string aText){
		// If no child of that name exists, Find returns null and this throws, so names must match
		// the prefab exactly.
		aRoot.transform.Find(aName).GetComponent<UILabel>().text = aText;
	}

	private void setTexture(GameObject aRoot, string aName, string aPath){
		// The texture is loaded from Resources on every refresh, and a path with no texture leaves
		// mainTexture null.
		aRoot.transform.Find(aName).GetComponent<UITexture>().mainTexture = commonScreenObject.loadTexture(aPath);
	}
}
