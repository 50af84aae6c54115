/*
 * Drives a spirit selection screen: it builds a scrollable grid of spirit buttons from the game
 * data's spirit list, and keeps a detail panel, four element category buttons, per-item info
 * buttons and a fun-fact panel matched to the chosen spirit. createScreenInfo has to run after
 * Awake, because it uses the references Awake finds; it sorts the spirits, builds the grid and
 * hooks the scroll view's drag-finished event. The shared state is selectedSpiritIndex. Category
 * clicks, finished drags and refreshes set it, and the equip, upgrade and info handlers read it. A
 * grid position, the number suffix of an item's name and an index into the spirit list are all
 * treated as the same index.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class SpiritSelectController : MonoBehaviour {
    //class member
    private AudioController audioController = null;
    /// <summary>
    /// Source of the game data: the sorted spirit list, localized text and areas.
    /// </summary>
    private Game game = null;
    /// <summary>
    /// Creates and destroys prefabs, loads textures, and toggles visibility and clickability for
    /// every part of this screen.
    /// </summary>
    private CommonScreenObject commonScreenObject = null;

    /// <summary>
    /// Grid items in creation order, so a list position equals the index of its spirit in the array
    /// given to createScreenSpirit; updateScreenFunFact depends on this.
    /// </summary>
    private List<GameObject> gridObjectArray = null;
    /// <summary>
    /// Index into the game data's spirit list of the spirit shown in the detail panel; equip,
    /// upgrade and the external refresh methods act on it.
    /// </summary>
    private int selectedSpiritIndex = 0;

    /// <summary>
    /// Visibility of the fun-fact panel, which showScreenFunFactDetail flips on every call.
    /// </summary>
    private bool showFunFact = false;

    //class Method
    void Awake() {
        //init audio
        audioController = GameObject.Find("AudioController").
                                    GetComponent<AudioController>();

        //init Game
        game = GameObject.Find("Game").GetComponent<Game>();

        //init common screen object
        commonScreenObject = GameObject.Find("CommonScreenObject").
                                GetComponent<CommonScreenObject>();

        //init the screen object
        gridObjectArray = new List<GameObject>();

        //show funfact
        showFunFact = false;

    }

	void Update () {
	
	}

    /// <summary>
    /// Public entry point that builds the whole screen; the fields it uses are set in Awake.
    /// </summary>
    public void createScreenInfo() {
        //register onDragFinished events
        UIScrollView scrollView =  GameObject.Find("SpiritSelectScrollView").
                                            GetComponent<UIScrollView>();

        // Each call adds one more subscription, and each subscription runs scrollViewDragComplete
        // once per finished drag.
        scrollView.onDragFinished += scrollViewDragComplete;

        //create the screen
        GameData gameData = game.getGameData();
        //sort the spirit array first
        gameData.sortSpirit();

        // Grid positions, item names and every later getSpirit index refer to this sorted order,
        // so the sort must come before the grid is built.
        createScreenSpirit(gameData.getSpiritArray());
        updateScreenCategoryText();

        //set the first spirit index
        selectedSpiritIndex = 0;

        updateScreenFunFactDetail(gameData.getSpirit(0));
        // Set to true only so that the toggle below flips it to false: true becomes false,
        // showImage gets false, and the fun-fact panel starts hidden.
        showFunFact = true;

        showScreenFunFactDetail();
        // Button 0 is the fire category, so fire is highlighted at start whatever the first
        // spirit's element is.
        updateScreenCategoryHighlight(0);
    }

    //called when there is an update to the spirit status
    private void createScreenSpirit(List<Spirit> aArray) {
        //remove the created object first
        foreach (GameObject obj in gridObjectArray) {
            // Removes the previous items so that a rebuild after an equip change leaves no stale
            // buttons; the list is then cleared to stay in step.
            commonScreenObject.destroyPrefabImmediate(obj);
        }
        gridObjectArray.Clear();
        

        // get the spirit grid object
        GameObject spiritGridObject = GameObject.Find("SpiritSelectGrid");

        GameData gameData = game.getGameData();

        //create the spirit objects
        int count = 0;
        // Items are named "SpiritSelectItem" plus their position, and that prefix is 16 characters
        // long; scrollViewDragComplete strips it with Substring(16), so item 12 is named
        // "SpiritSelectItem12" and reads back as 12.
        foreach (Spirit iSpirit in aArray) {
            //create the object
            GameObject createdObject = commonScreenObject.createPrefab(
                                             spiritGridObject, 
                                             "SpiritSelectItem" + count,
                                             "Prefab/SpiritSelect/SpiritSelectSpiritButton",
                                             Vector3.zero,
                                             new Vector3(1.15f,1.15f,1f));

            //render the border
            GameObject spriteFrameObj = createdObject.transform.
                                        FindChild("SpiritSelectSpiritFrame").gameObject;
            // The frame is drawn only around owned spirits.
            commonScreenObject.showImage(spriteFrameObj, iSpirit.getIsOwned());

            //render the spirit image
            GameObject spriteObj = createdObject.transform.
                                   FindChild("SpiritSelectSpiritImage").gameObject;
            UITexture texture = spriteObj.GetComponent<UITexture>();

            // Owned spirits show their portrait; others load the "blank_" texture for the same ref
            // id.
            if(iSpirit.getIsOwned()) {
                texture.mainTexture = commonScreenObject.loadTexture(
                                      "Texture/SpiritPortrait/" + iSpirit.getSpiritRefId());
            }
            else {
                texture.mainTexture = commonScreenObject.loadTexture(
                                      "Texture/SpiritPortrait/blank_" + iSpirit.getSpiritRefId());
            }

            //render the equipped
            GameObject equippedObj = createdObject.transform.
                                 FindChild("SpiritSelectSpiritEquipped").gameObject;

            GameObject equippedLabelObj = equippedObj.transform.
                                 FindChild("SpiritSelectSpiritEquippedLbl").
                                 gameObject;
            UILabel equippedLabel = equippedLabelObj.GetComponent<UILabel>();
            // Every item gets the same localized equipped caption; only its visibility differs.
            equippedLabel.text = gameData.getTextByRefId("inGameText180");

            // The equipped marker shows only when the status is exactly kEquipStatusEquip.
            if (iSpirit.getEquipStatus() == EquipStatus.kEquipStatusEquip) {
                commonScreenObject.showImage(equippedObj, true);
            }
            else {
                commonScreenObject.showImage(equippedObj, false);
            }

            

            //show in grid list
            gridObjectArray.Add(createdObject);

            count++;
        }

        //reposition the grid
        UIGrid grid = spiritGridObject.GetComponent<UIGrid>();
        // Asks the NGUI grid to lay out its new children again, since they were all created at the
        // origin.
        grid.repositionNow = true;

        // render the spirit first array
        if (aArray.Count > 0) {
            // After a rebuild the detail panel and the info button go back to the first spirit,
            // but selectedSpiritIndex is left as it was.
            updateScreenSpiritDetail(aArray[0]);
            updateScreenFunFact(0);
        }
    }

    /// <summary>
    /// Fills the four category labels with localized text; the thunder label gets the "WIND" entry.
    /// </summary>
    private void updateScreenCategoryText() {
        GameData gameData = game.getGameData();
        GameObject fireObject = GameObject.Find("SpiritSelectCategoryFireLbl");
        UILabel fireLabel = fireObject.GetComponent<UILabel>();
        fireLabel.text = gameData.getTextByRefId("FIRE");

        GameObject earthObject = GameObject.Find("SpiritSelectCategoryEarthLbl");
        UILabel earthLabel = earthObject.GetComponent<UILabel>();
        earthLabel.text = gameData.getTextByRefId("EARTH");

        GameObject waterObject = GameObject.Find("SpiritSelectCategoryWaterLbl");
        UILabel waterLabel = waterObject.GetComponent<UILabel>();
        waterLabel.text = gameData.getTextByRefId("WATER");

        GameObject thunderObject = GameObject.Find("SpiritSelectCategoryThunderLbl");
        UILabel thunderLabel = thunderObject.GetComponent<UILabel>();
        thunderLabel.text = gameData.getTextByRefId("WIND");
    }

    /// <summary>
    /// aIndex 0 to 3 selects fire, earth, water or thunder. The selected button is disabled and its
    /// background dimmed to half grey, and the other three are enabled on a white background. A
    /// value outside 0 to 3 leaves all four enabled.
    /// </summary>
    private void updateScreenCategoryHighlight(int aIndex) {
        //init the button highlight
        GameObject fireButtonObject = GameObject.Find("SpiritSelectCategoryFireButton");
        UIButton fireButton = fireButtonObject.GetComponent<UIButton>();
        // Refreshes the button's color at once, before its enabled state is changed below.
        fireButton.UpdateColor(true, true);

        GameObject fireBackObject = GameObject.Find("SpiritSelectCategoryFireBg");
        UISprite fireBackSprite = fireBackObject.GetComponent<UISprite>();

        if (aIndex == 0) {
            fireButton.enabled = false;
            fireBackSprite.color = new Color(0.5f, 0.5f, 0.5f);
        }
        else {
            fireButton.enabled = true;
            fireBackSprite.color = new Color(1f, 1f, 1f);
        }

        GameObject earthButtonObject = GameObject.Find("SpiritSelectCategoryEarthButton");
        UIButton earthButton = earthButtonObject.GetComponent<UIButton>();
        earthButton.UpdateColor(true, true);

        GameObject earthBackObject = GameObject.Find("SpiritSelectCategoryEarthBg");
        UISprite earthBackSprite = earthBackObject.GetComponent<UISprite>();

        if (aIndex == 1) {
            earthButton.enabled = false;
            earthBackSprite.color = new Color(0.5f, 0.5f, 0.5f);
        }
        else {
            earthButton.enabled = true;
            earthBackSprite.color = new Color(1f, 1f, 1f);
        }

        GameObject waterButtonObject = GameObject.Find("SpiritSelectCategoryWaterButton");
        UIButton waterButton = waterButtonObject.GetComponent<UIButton>();
        waterButton.UpdateColor(true, true);

        GameObject waterBackObject = GameObject.Find("SpiritSelectCategoryWaterBg");
        UISprite waterBackSprite = waterBackObject.GetComponent<UISprite>();

        if (aIndex == 2) {
            waterButton.enabled = false;
            waterBackSprite.color = new Color(0.5f, 0.5f, 0.5f);
        }
        else {
            waterButton.enabled = true;
            waterBackSprite.color = new Color(1f, 1f, 1f);
        }

        GameObject thunderButtonObject = GameObject.Find("SpiritSelectCategoryThunderButton");
        UIButton thunderButton = thunderButtonObject.GetComponent<UIButton>();
        thunderButton.UpdateColor(true, true);

        GameObject thunderBackObject = GameObject.Find("SpiritSelectCategoryThunderBg");
        UISprite thunderBackSprite = thunderBackObject.GetComponent<UISprite>();

        if (aIndex == 3) {
            thunderButton.enabled = false;
            thunderBackSprite.color = new Color(0.5f, 0.5f, 0.5f);
        }
        else {
            thunderButton.enabled = true;
            thunderBackSprite.color = new Color(1f, 1f, 1f);
        }
    }

    //called by category click
    public void updateScreenSpirit(GemType aType) {
        GameData gameData = game.getGameData();

        // Jumps to the first spirit of the given element in the sorted list, which becomes the
        // selection.
        int position = gameData.getSpiritFirstElementIndex(aType);
        selectedSpiritIndex = position;
        

        GameObject scrollView = GameObject.Find("SpiritSelectScrollView");
        // If the scroll view is not found, only selectedSpiritIndex changes and the panels keep
        // showing the old spirit.
        if (scrollView != null) {
            // Items are spaced 280 units apart: position 5 gives x = 1400, and the panel springs
            // to -1400 so that item sits at the center.
            Vector3 targetPosition = new Vector3(position * 280, 0f, 0f);
            UIDragScrollView dragScrollView = scrollView.GetComponent<UIDragScrollView>();
            SpringPanel.Begin(scrollView, -targetPosition, 8f);

            Spirit spirit = gameData.getSpirit(position);

            updateScreenSpiritDetail(spirit);
            updateScreenFunFact(position);
            // The highlight comes from the element, and any type outside the four maps to index 0.
            updateScreenCategoryHighlight(getCategoryIndex(aType));
        }
    }

    /// <summary>
    /// Redraws every field of the detail panel for one spirit. Unowned spirits get a hidden skill
    /// name, an unlock hint instead of a description, "???" as the name, and disabled equip and
    /// upgrade buttons.
    /// </summary>
    private void updateScreenSpiritDetail(Spirit aSpirit) {

        //render the information
        GameData gameData = game.getGameData();
        

        //render the spirit skill name
        GameObject skillSetNameObj = GameObject.Find("SpiritSelectDetailSkillLbl");
        UILabel skillSetNameLabel = skillSetNameObj.GetComponent<UILabel>();

        skillSetNameLabel.text = aSpirit.getSkillName();

        // The skill name is set for every spirit but shown only for owned ones.
        commonScreenObject.showImage(skillSetNameObj, aSpirit.getIsOwned());

        //render the spirit type
        GameObject spiritTypeBackObj =  GameObject.Find("SpiritSelectDetailTypeBg");
        UISprite spiritTypeBackSprite = spiritTypeBackObj.GetComponent<UISprite>();
        // The background sprite and the localized type label both come from the spirit's gem type.
        spiritTypeBackSprite.spriteName = CommonAPI.getAtlasElementName(aSpirit.getGemType());

        GameObject spiritTypeObj = GameObject.Find("SpiritSelectDetailTypeLbl");
        UILabel spiritTypeLabel = spiritTypeObj.GetComponent<UILabel>();
        spiritTypeLabel.text = gameData.getTextByRefId(CommonAPI.getRefGemName(aSpirit.getGemType()));

        //render the spirit description
        GameObject spiritDescObj = GameObject.Find("SpiritSelectDetailDescLbl");
        UILabel spiritDescLabel = spiritDescObj.GetComponent<UILabel>();

        if (aSpirit.getIsOwned()) {
            spiritDescLabel.text = aSpirit.getSkillDescriptionLevelCurrent();
        }
        else {
            // The unlock hint template has its [areaCode] and [areaName] placeholders filled from
            // the area the spirit is tied to.
            string temp = gameData.getTextByRefId("inGameText164");


            Area area = gameData.getAreaByRefId(aSpirit.getAreaRefId());
            temp = temp.Replace("[areaCode]", area.getAreaCode());
            temp = temp.Replace("[areaName]", area.getAreaName());

            spiritDescLabel.text = temp;
        }

        //render the spirit name
        GameObject spiritNameObj = GameObject.Find("SpiritSelectDetailNameLbl");
        UILabel spiritNameLabel = spiritNameObj.GetComponent<UILabel>();

        spiritNameLabel.text = aSpirit.getSpiritName().ToUpper();

        // Replaces the upper-cased name set just above, so unowned spirits never show their real
        // name.
        if (!aSpirit.getIsOwned()) {
            spiritNameLabel.text = "???";

        }


        //render the equip button
        GameObject equipButtonObj = GameObject.Find("SpiritSelectDetailEquipButton");
        GameObject equipBgObj = GameObject.Find("SpiritSelectDetailEquipBg");
        UISprite equipBgSprite = equipBgObj.GetComponent<UISprite>();

        GameObject equipLblObj = GameObject.Find("SpiritSelectDetailEquipLbl");
        UILabel equipLbl = equipLblObj.GetComponent<UILabel>();
        equipLbl.text = gameData.getTextByRefId("inGameText179");

        CommonAPI.debug("equip" + aSpirit.getEquipStatus().ToString());
        // Equip is greyed and made unclickable when the spirit is already equipped or not owned;
        // equipClick checks the same two conditions again before sending.
        if (aSpirit.getEquipStatus() == EquipStatus.kEquipStatusEquip ||
            aSpirit.getIsOwned() == false) {

            UIButton equipButton = equipButtonObj.GetComponent<UIButton>();
            equipButton.UpdateColor(true, true);

            equipBgSprite.color = new Color(0.5f, 0.5f, 0.5f);
            commonScreenObject.enableClick(equipButtonObj, false);

        }
        else {
            equipBgSprite.color = new Color(1f, 1f, 1f);
            commonScreenObject.enableClick(equipButtonObj, true);
        }

        //render the spirit level
        GameObject spiritLvlObj = GameObject.Find("SpiritSelectDetailLvlLbl");
        UILabel spiritLvlLabel = spiritLvlObj.GetComponent<UILabel>();
        // Concatenating with an empty string turns the integer level into text.
        spiritLvlLabel.text = "" + aSpirit.getLevel();

        //render the upgrade button
        GameObject upgradeButtonObj = GameObject.Find("SpiritSelectDetailUpgradeButton");
        GameObject upgradeBgObj = GameObject.Find("SpiritSelectDetailUpgradeBg");
        UISprite upgradeBgSprite = upgradeBgObj.GetComponent<UISprite>();

        GameObject upgradeLblObj = GameObject.Find("SpiritSelectDetailUpgradeLbl");
        UILabel upgradeLbl = upgradeLblObj.GetComponent<UILabel>();
        upgradeLbl.text = gameData.getTextByRefId("UIText129");

        // Upgrade is disabled for unowned spirits and for any level at or above the maximum.
        if (!aSpirit.getIsOwned() || aSpirit.getLevel() >= aSpirit.getMaxLevel()) {

            UIButton upgradeButton = upgradeButtonObj.GetComponent<UIButton>();
            upgradeButton.UpdateColor(true, true);

            upgradeBgSprite.color = new Color(0.5f, 0.5f, 0.5f);
            commonScreenObject.enableClick(upgradeButtonObj, false);

        }
        else {
            upgradeBgSprite.color = new Color(1f, 1f, 1f);
            commonScreenObject.enableClick(upgradeButtonObj, true);
        }
    }

    /// <summary>
    /// Shows the info button only on the grid item at aIndex and hides it on all the others, then
    /// refills the fun-fact text for that spirit.
    /// </summary>
    private void updateScreenFunFact(int aIndex) {
        //reset info button
        int count = 0;
        foreach (GameObject iObj in gridObjectArray) {
            GameObject infoBtnObj = iObj.transform.FindChild("SpiritSelectInfoButton").gameObject;

            if (count == aIndex) {
                commonScreenObject.showImage(infoBtnObj, true);
            }
            else {
                commonScreenObject.showImage(infoBtnObj, false);
            }

            count++;
        }
        updateScreenFunFactDetail(game.getGameData().getSpirit(aIndex));
    }

    private void updateScreenFunFactDetail(Spirit aSpirit) {

        GameObject funFactObj = GameObject.Find("SpiritSelectDetailFunFact");
        GameObject funFactLblObj = funFactObj.transform.FindChild("SpiritSelectDetailFunFactLbl").gameObject;
        UILabel funFactLabel = funFactLblObj.GetComponent<UILabel>();

        funFactLabel.text = aSpirit.getBackgroundStory(); 
    }

    /// <summary>
    /// Flips showFunFact and applies it to the panel, so each info click opens or closes it.
    /// </summary>
    private void showScreenFunFactDetail() {
        GameObject funFactObj = GameObject.Find("SpiritSelectDetailFunFact");
        
        if (showFunFact) {
            showFunFact = false;
        }
        else {
            showFunFact = true;
        }

        commonScreenObject.showImage(funFactObj, showFunFact);

        //init alpha
        if(showFunFact) {
            GameObject funFactBgObj = funFactObj.transform.FindChild("SpiritSelectDetailFunFactBg").gameObject;
            UISprite funFactBg = funFactBgObj.GetComponent<UISprite>();

            // The background is set to 0.7 alpha each time the panel is shown.
            funFactBg.alpha = 0.7f;
        }

    }

    //helper method
    private int getCategoryIndex(GemType aType) {
        // Gives the category button index for an element, matching the mapping in categoryClick;
        // any other type falls through and returns 0, the fire button.
        int index = 0;
        switch (aType) {
            case GemType.kGemTypeRed: index = 0; break;
            case GemType.kGemTypeGreen: index = 1; break;
            case GemType.kGemTypeBlue: index = 2; break;
            case GemType.kGemTypeYellow: index = 3; break;
        }

        return index;
    }

    //ui event
    private void scrollViewDragComplete() {
        CommonAPI.debug("on drag finished");

        // NGUI's center-on-child component reports the grid item that ended up centered after the
        // drag.
        GameObject centeredObject = GameObject.Find("SpiritSelectGrid").
                                GetComponent<UICenterOnChild>().centeredObject;

        //get the index after the item name prefix
        string objNameLastChar = centeredObject.gameObject.name.Substring(16);
        // Parses the position suffix of the item name: "SpiritSelectItem7" gives "7" and index 7.
        int convertedId = int.Parse(objNameLastChar);

        selectedSpiritIndex = convertedId;

        Spirit spirit = game.getGameData().getSpirit(convertedId);
        updateScreenSpiritDetail(spirit);
        updateScreenCategoryHighlight(getCategoryIndex(spirit.getGemType()));

        updateScreenFunFact(convertedId);
    }

    /// <summary>
    /// Buttons 0 to 3 map to red, green, blue and yellow gems; any other value passes kGemTypeBlank
    /// to updateScreenSpirit.
    /// </summary>
    public void categoryClick(int aIndex) {
        CommonAPI.debug("Category click: " + aIndex);

        audioController.playButtonAudio();

        GemType type = GemType.kGemTypeBlank;
        switch (aIndex) {
            case 0: type = GemType.kGemTypeRed; break;
            case 1: type = GemType.kGemTypeGreen; break;
            case 2: type = GemType.kGemTypeBlue; break;
            case 3: type = GemType.kGemTypeYellow; break;
            default: break;
        }

        updateScreenSpirit(type);
        // For 0 to 3 this repeats the highlight that updateScreenSpirit already applied through
        // getCategoryIndex.
        updateScreenCategoryHighlight(aIndex);
    }

    /// <summary>
    /// Sends an equip request only for an owned spirit that is not equipped yet; in any other case
    /// nothing happens, not even the click sound.
    /// </summary>
    public void equipClick() {
        CommonAPI.debug("Equip click: " + selectedSpiritIndex);

        Player player = game.getPlayer();
        GameData gameData = game.getGameData();
        Spirit selectedSpirit = gameData.getSpirit(selectedSpiritIndex);

        //if not currently equipped, send the equip spririt function
        if (selectedSpirit.getEquipStatus() != EquipStatus.kEquipStatusEquip &&
            selectedSpirit.getIsOwned()) {
            audioController.playButtonAudio();

            NetworkController networkController = GameObject.Find("NetworkController").
                                                    GetComponent<NetworkController>();
            networkController.equipSpirit(selectedSpirit.getSpiritId());
        }
    }

    public void upgradeClick() {
        CommonAPI.debug("upgrade click: " + selectedSpiritIndex);

        audioController.playButtonAudio();
        ViewController viewController = GameObject.Find("ViewController").
                                            GetComponent<ViewController>();
        // Hands the selected list index to the view controller, which opens the upgrade flow.
        viewController.startSpiritUpgrade(selectedSpiritIndex);
    }

    public void infoClick() {
        CommonAPI.debug("info click: " + selectedSpiritIndex);

        audioController.playButtonAudio();
        showScreenFunFactDetail();
    }

    /// <summary>
    /// Reads the current spirit before the rebuild, rebuilds the grid, then jumps to the first
    /// spirit of that spirit's element. If spirit 6 was selected and its element starts at 4, the
    /// selection becomes 4.
    /// </summary>
    public void spiritEquipUpdateUI() {
        GameData gameData = game.getGameData();
        Spirit currentSpirit = gameData.getSpirit(selectedSpiritIndex);

        createScreenSpirit(gameData.getSpiritArray());
        updateScreenSpirit(currentSpirit.getGemType());
    }

    /// <summary>
    /// Redraws only the detail panel for the spirit at selectedSpiritIndex, without rebuilding the
    /// grid.
    /// </summary>
    public void spiritUpdateSpiritDetail() {
        GameData gameData = game.getGameData();
        Spirit currentSpirit = gameData.getSpirit(selectedSpiritIndex);

        updateScreenSpiritDetail(currentSpirit);
    }
}
