/*
 * Drives the stage select screen: a scrollable row of region buttons, up to five area buttons for
 * the chosen region, up to three quest slots for the chosen area, a quest detail panel, and lock
 * panels for regions whose first area is locked. Start builds the regions and then runs the chain
 * refreshMissionArea → refreshMissionAreaHighlight → refreshMissionQuest →
 * refreshMissionQuestHighlight → refreshMissionDetail; drags and clicks re-enter that chain after
 * storing the new selection on the Player. Selected region, area and quest indexes live on the
 * Player, so the methods read each other's choices from there. Playing runs a timed chain: a
 * stamina tween, then a mana effect, then a flag that a polling coroutine waits for before loading
 * battle. Delayed steps are started by method name through Invoke, StartCoroutine and the tween
 * callback.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq; 

public class StageSelectController : MonoBehaviour {
	
	/// <summary>
	/// Scene objects looked up by name in Start; every later method uses them without a null check,
	/// so Start must run before any click or refresh.
	/// </summary>
	private AudioController audioController;
	private Game game;
	
	//common screen object
	private CommonScreenObject commonScreenObject;
	
	//mission screen variable
	private List<GameObject> regionObjectArray;
	/// <summary>
	/// regionObjectArray gets one button per region in creation order, so a list position equals
	/// the region index that hideScreenLock and updateScreenRegion use. This list holds only the
	/// current region's area buttons (at most five), with positions matching the area's place in
	/// the region's area list, and is emptied and refilled on each refreshMissionArea.
	/// </summary>
	private List<GameObject> areaObjectArray;
	
	//play animation state
	private bool manaAnimComplete;
	
	//start method
	void Start () {
		//get common component
		audioController = GameObject.Find("AudioController").GetComponent<AudioController>();
		// Game supplies both the Player, which stores the selected indexes, and the GameData,
		// which holds areas, quests, star totals and text.
		game = GameObject.Find("Game").GetComponent<Game>();
		commonScreenObject = GameObject.Find("CommonScreenObject").GetComponent<CommonScreenObject>();
		
		//create list
		regionObjectArray = new List<GameObject>();
		areaObjectArray = new List<GameObject>();
		
		//scroll view
		UIScrollView scrollView = GameObject.Find("MissionRegionScrollView").GetComponent<UIScrollView>();
		// After a drag ends, scrollViewDragComplete reads whichever region the grid centred and
		// rebuilds the screen for it.
		scrollView.onDragFinished += scrollViewDragComplete;
		
		Player player = game.getPlayer();
		GameData gameData = game.getGameData();
		
		//initialize start value
		createMissionRegion(game.getGameData().getRegionCount());
		// createMissionRegion has to run before the area refresh below, because it is what writes
		// the selected region index that line reads.
		updateScreenStar();
		updateScreenText();
		// The Player index is 0-based while the region number in area codes is 1-based, so index 0
		// asks for region 1's areas. Passing false lets the refresh select the area holding the
		// first unlocked quest.
		refreshMissionArea(gameData.getAreaByRegion(player.getSelectedRegionIndex()+1), false);
	}
	
	//update method
	void Update () {
		
	}
	
	//update screen text
	public void updateScreenText(){
		
		//stage select play button
		GameObject stageSelectPlayButton = GameObject.Find ("MissionDetailPlayBg");
		UITexture stageSelectPlayButtonTexture = stageSelectPlayButton.GetComponent<UITexture> ();
		// Builds the texture path from the language prefix, so each language needs its own
		// "<prefix>_play_button" texture under Texture/Customize.
		stageSelectPlayButtonTexture.mainTexture = commonScreenObject.loadTexture("Texture/Customize/" + CommonAPI.getTexturePrefix(Constants.LANGUAGE) + "_play_button");
		
	}
	
	/* mission method */
	
	//create mission region
	public void createMissionRegion(int aRegionCount){
		
		// Builds aRegionCount buttons, picks the starting region, places the mist after the last
		// region and scrolls to the selection. If the grid is not found, nothing is built and the
		// selected region index is left as it was.
		GameData gameData = game.getGameData();
		
		GameObject gridContainer = GameObject.Find ("MissionRegionGrid");
		if(gridContainer != null){
			//create region button
			for(int i=0; i<aRegionCount; i++){
				// The name "MissionRegion" + i is what scrollViewDragComplete later parses back
				// into i, so the prefix and the number suffix must stay in this form.
				GameObject newRegionButton = commonScreenObject.createPrefab(gridContainer, "MissionRegion" + i, "Prefab/StageSelect/MissionRegionButton", Vector3.zero, Vector3.one);
				
				UISprite newRegionImage = newRegionButton.transform.FindChild("MissionRegionImage").GetComponent<UISprite>();
				newRegionImage.spriteName = CommonAPI.getAtlasRegionName(i);
				
				TweenPosition tweenPosition = newRegionButton.GetComponent<TweenPosition>();
				// Buttons are spaced 250 units apart along x, and the tween lifts the selected one
				// 20 units in y; for example, region 2 moves from (500,0) to (500,20). The same
				// 250 step is used everywhere the scroll target is computed.
				tweenPosition.from = new Vector3(i*250, 0, 0);
				tweenPosition.to = new Vector3(i*250, 20, 0);
				
				UISprite newLock = newRegionButton.transform.FindChild("MissionRegionLock").GetComponent<UISprite>();
				
				// A region shows its lock when its first area is locked; for i = 2 this checks
				// area code "3-1".
				if( gameData.getAreaByCode(""+(i+1)+"-1").getAreaStatus() == AreaStatus.kAreaStatusLock ){
					newLock.alpha = 1;
				}else{
					newLock.alpha = 0;
				}
				
				regionObjectArray.Add(newRegionButton);
			}
			
			Player player = game.getPlayer ();
			
			int regionIndex = 0;
			bool initialBreak = false;
			
			// Walks areas in GameData order and stops at the first area holding any quest with
			// unlocked status, taking that area's region as the starting one. If no such quest
			// exists, region 0 is used.
			foreach (Area loopArea in gameData.getAreaArray()) {
				foreach(AreaQuest loopQuest in loopArea.getQuestArray()){
					if(loopQuest.getQuestStatus() == QuestStatus.kQuestStatusUnlock ) {
						string[] areaStr = loopArea.getAreaCode().Split(new char[] { '-' });
						if (areaStr.Length > 0) {
							// The region number comes before the dash in the area code, so "3-2"
							// gives index 2; a parsed 0 or less is clamped to 0.
							regionIndex = ( int.Parse(areaStr[0])-1 );
							if(regionIndex < 0){
								regionIndex = 0;
							}
						}
						
						initialBreak = true;
						break;
					}
				}
				
				if(initialBreak){
					break;
				}
			}
			
			// This choice replaces whatever region was stored before, so the screen opens on the
			// region of the first unlocked quest rather than the last one viewed.
			player.setSelectedRegionIndex(regionIndex);
			
			
			//mist
			GameObject missionRegionMist = GameObject.Find("MissionRegionMist");
			
			if (missionRegionMist != null) {
				// Puts the mist at the x of the last region button; with 4 regions that is 750.
				missionRegionMist.transform.localPosition = new Vector3(((aRegionCount - 1) * 250), 0, 0);	
			}
			
			//scroll view
			updateScreenRegion(new Vector3(player.getSelectedRegionIndex() * 250, 0, 0), player.getSelectedRegionIndex());
			
		}
		
	}
	
	//update screen star
	private void updateScreenStar(){
		
		GameData gameData = game.getGameData();
		
		GameObject totalYellowStarLabel = GameObject.Find ("MissionStarYellowLbl");
		UILabel totalYellowStarLabelUILabel = totalYellowStarLabel.GetComponent<UILabel>();
		// Shows earned over available stars, such as "12/45".
		totalYellowStarLabelUILabel.text = ""+gameData.getTotalYellowStar()+"/"+gameData.getAllYellowStar();
		
		GameObject totalBlueStarLabel = GameObject.Find ("MissionStarBlueLbl");
		UILabel totalBlueStarLabelUILabel = totalBlueStarLabel.GetComponent<UILabel>();
		totalBlueStarLabelUILabel.text = ""+gameData.getTotalBlueStar()+"/"+gameData.getAllBlueStar();
		
	}
	
	//update screen region
	private void updateScreenRegion(Vector3 aPosition, int aSelectedIndex){
		
		GameObject missionRegionScrollView = GameObject.Find ("MissionRegionScrollView");
		
		if (missionRegionScrollView != null) {
			
			UIDragScrollView uiDragView = missionRegionScrollView.GetComponent<UIDragScrollView>();
			
			// SpringPanel moves the panel to the negated target so the chosen button comes to the
			// centre; region 3 at x = 750 scrolls the panel to -750.
			SpringPanel.Begin (missionRegionScrollView, -aPosition, 8.0f);	
		}
		
		int regionIndex = 0;
		foreach (GameObject loopObject in regionObjectArray) {
			
			TweenPosition tweenPosition = loopObject.GetComponent<TweenPosition>();
			
			// Only the selected region plays its rising tween. The others are reset to their start
			// position and disabled, so a button selected earlier drops back down.
			if(regionIndex == aSelectedIndex){
				//open tween
				tweenPosition.enabled = true;
				tweenPosition.PlayForward();
			}else{
				//close tween
				tweenPosition.ResetToBeginning();
				tweenPosition.enabled = false;
			}
			
			regionIndex++;
		}
		
		//lock check
		GameData gameData = game.getGameData();
		
		GameObject missionLockObject = GameObject.Find("MissionLock");
		GameObject missionDetailLockObject = GameObject.Find("MissionDetailLock");
		
		// The region lock panels depend on the status of the region's first area ("n-1"), and they
		// are filled in with that area's star requirements and unlock price.
		Area firstArea = gameData.getAreaByCode((""+(aSelectedIndex+1)+"-1"));
		if (firstArea.getAreaStatus() == AreaStatus.kAreaStatusLock) {
			commonScreenObject.showImage(missionLockObject, true);
			commonScreenObject.showImage(missionDetailLockObject, true);
			updateScreenLockArea(firstArea);
			updateScreenLockDetail(firstArea);
		}else {
			commonScreenObject.showImage(missionLockObject, false);
			commonScreenObject.showImage(missionDetailLockObject, false);
		}
		
	}
	
	/// <summary>
	/// Fills the region lock panel with text from GameData, the yellow and blue stars the area
	/// requires, and the player's current star totals.
	/// </summary>
	private void updateScreenLockArea(Area aArea){
		
		GameData gameData = game.getGameData ();
		
		GameObject missionLockObject = GameObject.Find ("MissionLock");
		
		GameObject missionLockTitleContainer = missionLockObject.transform.FindChild ("MissionLockTitleLbl").gameObject;
		UILabel missionLockTitleLabel = missionLockTitleContainer.GetComponent<UILabel> ();
		missionLockTitleLabel.text = gameData.getTextByRefId ("inGameText167");
		
		GameObject missionLockUnlockContainer = missionLockObject.transform.FindChild ("MissionLockUnlock").gameObject;
		
		GameObject missionLockUnlockLabelContainer = missionLockUnlockContainer.transform.FindChild ("MissionLockUnlockLbl").gameObject;
		UILabel missionLockUnlockLabel = missionLockUnlockLabelContainer.GetComponent<UILabel> ();
		missionLockUnlockLabel.text = gameData.getTextByRefId ("inGameText168");
		
		GameObject missionLockUnlockYellowContainer = missionLockUnlockContainer.transform.FindChild ("MissionLockUnlockYellow").gameObject;
		GameObject missionLockUnlockYellowLabelContainer = missionLockUnlockYellowContainer.transform.FindChild ("MissionLockUnlockYellowLbl").gameObject;
		UILabel missionLockUnlockYellowLabel = missionLockUnlockYellowLabelContainer.GetComponent<UILabel> ();
		missionLockUnlockYellowLabel.text = ""+aArea.getYellowStarRequired();
		
		GameObject missionLockUnlockBlueContainer = missionLockUnlockContainer.transform.FindChild ("MissionLockUnlockBlue").gameObject;
		GameObject missionLockUnlockBlueLabelContainer = missionLockUnlockBlueContainer.transform.FindChild ("MissionLockUnlockBlueLbl").gameObject;
		UILabel missionLockUnlockBlueLabel = missionLockUnlockBlueLabelContainer.GetComponent<UILabel> ();
		missionLockUnlockBlueLabel.text = ""+aArea.getBlueStarRequired();			
		
		GameObject missionLockCurrentContainer = missionLockObject.transform.FindChild ("MissionLockCurrent").gameObject;
		
		GameObject missionLockCurrentLabelContainer = missionLockCurrentContainer.transform.FindChild ("MissionLockCurrentLbl").gameObject;
		UILabel missionLockCurrentLabel = missionLockCurrentLabelContainer.GetComponent<UILabel> ();
		missionLockCurrentLabel.text = gameData.getTextByRefId ("inGameText169");		
		
		GameObject missionLockCurrentYellowContainer = missionLockCurrentContainer.transform.FindChild ("MissionLockCurrentYellow").gameObject;
		GameObject missionLockCurrentYellowLabelContainer = missionLockCurrentYellowContainer.transform.FindChild ("MissionLockCurrentYellowLbl").gameObject;
		UILabel missionLockCurrentYellowLabel = missionLockCurrentYellowLabelContainer.GetComponent<UILabel> ();
		
		int totalYellowStar = gameData.getTotalYellowStar();
		missionLockCurrentYellowLabel.text = ""+totalYellowStar;
		
		// A current total below the requirement is tinted red; this method never sets the colour
		// back.
		if( totalYellowStar < aArea.getYellowStarRequired()){
			missionLockCurrentYellowLabel.color = new Color(1f, 0f, 0f);
		}
		
		GameObject missionLockCurrentBlueContainer = missionLockCurrentContainer.transform.FindChild ("MissionLockCurrentBlue").gameObject;
		GameObject missionLockCurrentBlueLabelContainer = missionLockCurrentBlueContainer.transform.FindChild ("MissionLockCurrentBlueLbl").gameObject;
		UILabel missionLockCurrentBlueLabel = missionLockCurrentBlueLabelContainer.GetComponent<UILabel> ();

		int totalBlueStar = gameData.getTotalBlueStar();
		missionLockCurrentBlueLabel.text = ""+totalBlueStar;		
		
		if( totalBlueStar < aArea.getBlueStarRequired()){
			missionLockCurrentBlueLabel.color = new Color(1f, 0f, 0f);
		}
	}
	
	/// <summary>
	/// Fills the detail lock panel with its labels and the price to unlock without earning the
	/// missing stars.
	/// </summary>
	private void updateScreenLockDetail(Area aArea){
		GameData gameData = game.getGameData ();
		
		GameObject missionDetailLockObject = GameObject.Find ("MissionDetailLock");
		
		GameObject missionDetailLockLblContainer = missionDetailLockObject.transform.FindChild ("MissionDetailLockLbl").gameObject;
		UILabel missionDetailLockLblUILabel = missionDetailLockLblContainer.GetComponent<UILabel> ();
		missionDetailLockLblUILabel.text = gameData.getTextByRefId ("inGameText171");
		
		GameObject missionDetailLockOrLblContainer = missionDetailLockObject.transform.FindChild ("MissionDetailLockOrLbl").gameObject;
		UILabel missionDetailLockOrLblUILabel = missionDetailLockOrLblContainer.GetComponent<UILabel> ();
		missionDetailLockOrLblUILabel.text = gameData.getTextByRefId ("inGameText172");

		GameObject missionDetailUnlockButtonContainer = missionDetailLockObject.transform.FindChild ("MissionDetailUnlockButton").gameObject;
		
		GameObject missionDetailUnlockLblContainer = missionDetailUnlockButtonContainer.transform.FindChild ("MissionDetailUnlockLbl").gameObject;
		UILabel missionDetailUnlockLblUILabel = missionDetailUnlockLblContainer.GetComponent<UILabel> ();
		missionDetailUnlockLblUILabel.text = gameData.getTextByRefId ("inGameText170");

		GameObject missionDetailUnlockValueLblContainer = missionDetailUnlockButtonContainer.transform.FindChild ("MissionDetailUnlockValueLbl").gameObject;
		UILabel missionDetailUnlockValueLblUILabel = missionDetailUnlockValueLblContainer.GetComponent<UILabel> ();
		
		int totalYellowStar = gameData.getTotalYellowStar();
		int totalBlueStar = gameData.getTotalBlueStar();
		
		// The price is the number of missing stars times the STAGE_UNLOCK constant parsed as an
		// int. For example, 30 yellow + 10 blue required against 25 + 5 owned gives 10 missing;
		// with a constant of 5 the price is 50. When the player already has enough stars, the
		// result is negative and is clamped to 0.
		int unlockPrice = ((aArea.getYellowStarRequired () + aArea.getBlueStarRequired ()) - totalYellowStar - totalBlueStar) * int.Parse(gameData.getConstant("STAGE_UNLOCK"));
		if (unlockPrice < 0) {
			unlockPrice = 0;	
		}
		
		missionDetailUnlockValueLblUILabel.text = ""+unlockPrice;
		
	}
	
	//avaliable now - hide lock
	private void hideScreenLock(){
		
		Player player = game.getPlayer ();
		
		int selectedRegionIndex = player.getSelectedRegionIndex();
		
		// Clears the lock sprite only on the selected region's button; the bounds check skips the
		// step when that index has no button.
		if (selectedRegionIndex < regionObjectArray.Count) {
			
			GameObject currSelectedScreen = regionObjectArray [selectedRegionIndex];
			if ( currSelectedScreen != null ){
				
				UISprite missionLockSprite = currSelectedScreen.transform.FindChild("MissionRegionLock").GetComponent<UISprite>();
				
				missionLockSprite.alpha = 0;					
				
			}
		}
	}
	
	//create unlock effect
	private void createUnlockEffect(){
		// The effect is created under the name "Effect_IslandUnlock", which is the name
		// destroyUnlockEffect looks up later.
		GameObject effect = commonScreenObject.createPrefab(GameObject.Find("Panel_Mission"), "Effect_IslandUnlock", "Prefab/StageSelect/Effect_IslandUnlock", new Vector3(0,120,0), Vector3.one );
		
		// Removes the effect after 3 seconds by method name; renaming destroyUnlockEffect would
		// make this call find nothing.
		Invoke("destroyUnlockEffect", 3.0f);
	}
	
	//destroy unlock effect
	private void destroyUnlockEffect(){
		// Only the first object with this name is destroyed, so if two unlocks overlap, one effect
		// is removed per call.
		GameObject unlockEffect = GameObject.Find("Effect_IslandUnlock");
		if (unlockEffect != null) {
			commonScreenObject.destroyPrefabImmediate( unlockEffect );	
		}
	}
	
	//refresh mission area
	public void refreshMissionArea(List<Area> aArray, bool isRegionChanged){
		
		// Buttons from the previous region are destroyed before new ones are built, so repeated
		// refreshes never stack buttons or leave stale entries in the list.
		foreach (GameObject loopObject in areaObjectArray) {
			commonScreenObject.destroyPrefabImmediate(loopObject);
		}
		areaObjectArray.Clear();
		
		GameObject panelObject = GameObject.Find ("Panel_Mission");
		
		CommonAPI.debug("array count:" + aArray.Count);
		
		if (panelObject != null) {
			int startPosX = 0;
			
			// The start x is set so that after the 120-unit step below, the buttons sit centred on
			// 0. For 3 areas they land at -120, 0 and 120; for 4 at -180, -60, 60 and 180. Counts
			// of 5 and 6 share one start because only five buttons are placed; any other count
			// leaves the start at 0.
			switch (aArray.Count) {
				case 1:
					startPosX = -120;
					break;
				case 2:
					startPosX = -180;
					break;
				case 3:
					startPosX = -240;
					break;
				case 4:
					startPosX = -300;
					break;
				case 5:
				case 6:
					startPosX = -360;
					break;
			}
			
			int startPosY = -57;
			
			int index = 0;
			foreach (Area loopArea in aArray) {
				//only maximum 5 object
				if( index < 5 ){
					
					// The step comes before creation, so the first button lands at the start plus
					// 120, not at the start itself.
					startPosX += 120;
					GameObject newAreaButton = commonScreenObject.createPrefab(panelObject, "MissionArea"+index, "Prefab/StageSelect/MissionAreaButton", new Vector3(startPosX, startPosY, 0), Vector3.one );
					
					UIButton newButtonUIButton = newAreaButton.GetComponent<UIButton>();
					
					//area availability
					if(loopArea.getAreaStatus() == AreaStatus.kAreaStatusUnlock){
						newButtonUIButton.enabled = true;
					}else{
						newButtonUIButton.enabled = false;
					}
					
					//area bg
					GameObject newAreaBg = newAreaButton.transform.FindChild("MissionAreaBg").gameObject;
					UISprite newAreaBgSprite = newAreaBg.GetComponent<UISprite>();
					
					//area availability
					if(loopArea.getAreaStatus() == AreaStatus.kAreaStatusUnlock){
						newAreaBgSprite.color = Color.white;
					}else{
						newAreaBgSprite.color = new Color(0.5f, 0.5f, 0.5f);
					}
					
					//area label
					UILabel newAreaLabel = newAreaButton.GetComponentInChildren<UILabel>();
					newAreaLabel.text = loopArea.getAreaCode(); 
					
					//area lock
					GameObject newAreaLock = newAreaButton.transform.FindChild("MissionAreaLock").gameObject;
					
					//area availability
					if(loopArea.getAreaStatus() == AreaStatus.kAreaStatusUnlock){
						commonScreenObject.showImage(newAreaLock, false);
					}else{
						commonScreenObject.showImage(newAreaLock, true);
					}
					
					areaObjectArray.Add(newAreaButton);
					
					index++;
				}
			}
		}
		
		Player player = game.getPlayer();
		
		// Finds the position in aArray of the first area that has an unlocked quest. The counter
		// goes up before each area is checked, so it stops on that area's index, and it is reset
		// to -1 when no area qualifies.
		int firstAvailableQuestAreaIndex = -1;
		bool initialBreak = false;
		
		foreach(Area loopArea in aArray){
			firstAvailableQuestAreaIndex++;
			foreach(AreaQuest loopQuest in loopArea.getQuestArray()){
				if(loopQuest.getQuestStatus() == QuestStatus.kQuestStatusUnlock ) {
					initialBreak = true;
					break;
				}
			}
			
			if(initialBreak){
				break;
			}
		}
		// Without this reset, a search that found nothing would leave the index on the last area.
		if(!initialBreak){
			firstAvailableQuestAreaIndex = -1;
		}
		
		//changed region index to zero
		if(isRegionChanged || firstAvailableQuestAreaIndex == -1){
			player.setSelectedAreaIndex(0);
			refreshMissionAreaHighlight(0);
		}else{
			player.setSelectedAreaIndex(firstAvailableQuestAreaIndex);	
			refreshMissionAreaHighlight(firstAvailableQuestAreaIndex);
		}
		
		// An empty area list leaves index 0 out of range, so the quest slots and the detail panel
		// are not refreshed.
		if (player.getSelectedAreaIndex() < aArray.Count) {
			refreshMissionQuest(aArray[player.getSelectedAreaIndex()]);
		}
	}
	
	//refresh mission area highlight
	public void refreshMissionAreaHighlight(int aIndex){
		// Marks one area button as selected by swapping sprite names. An index of -1 or one past
		// the buttons leaves every button plain.
		int index = 0;
		foreach(GameObject loopAreaButton in areaObjectArray){
			
			// This takes the first UISprite found on the button or its children, so the plate
			// sprite must come before MissionAreaBg in the prefab for this swap to change the
			// plate.
			UISprite loopAreaButtonUISprite = loopAreaButton.GetComponentInChildren<UISprite>();
			
			if( index == aIndex ){
				//selected
				loopAreaButtonUISprite.spriteName = "subarea-plate-selected";
				
			}else{
				//not selected
				loopAreaButtonUISprite.spriteName = "subarea-plate";
				
			}
			
			index++;
		}
	}
	
	//refresh mission quest
	public void refreshMissionQuest(Area aArea){
		
		//mission area label
		GameObject areaLbl = GameObject.Find ("MissionTitleLbl");
		UILabel areaLblUILabel = areaLbl.GetComponent<UILabel>();
		areaLblUILabel.text = aArea.getAreaName().ToUpper();
		
		//quest main
		GameObject questMain = GameObject.Find ("MissionQuestMain");
		
		// Slot 0 is the main quest and slots 1 and 2 are sub quests; each slot is shown only when
		// the area has more quests than its index, so an area with 2 quests hides sub 2. Only the
		// sub slots are disabled and greyed when locked.
		if(aArea.getQuestArray().Count > 0){
			
			commonScreenObject.showImage(questMain, true);
			
			AreaQuest questMainData = aArea.getQuest(0);
			
			//quest main star
			GameObject questMainStar = GameObject.Find ("MissionQuestMainStar");
			if(questMainData.getQuestStatus() == QuestStatus.kQuestStatusClaim){
				commonScreenObject.showImage(questMainStar, true);
			}else{
				commonScreenObject.showImage(questMainStar, false);
			}
			
			//quest main label
			GameObject questMainLbl = GameObject.Find ("MissionQuestMainLbl");
			UILabel questMainLblUILabel = questMainLbl.GetComponent<UILabel>();
			questMainLblUILabel.text = questMainData.getQuestName();
			
		}else{
			
			commonScreenObject.showImage(questMain, false);
		}
		
		//quest sub 1
		GameObject questSub1 = GameObject.Find ("MissionQuestSub1");
		if(aArea.getQuestArray().Count > 1){
			
			commonScreenObject.showImage(questSub1, true);
			
			AreaQuest questSub1Data = aArea.getQuest(1);
			
			//quest sub 1 enable
			UIButton questSub1ButtonUIButton = questSub1.GetComponent<UIButton>();
			
			if(questSub1Data.getQuestStatus() == QuestStatus.kQuestStatusLock){
				questSub1ButtonUIButton.enabled = false;
			}else{
				questSub1ButtonUIButton.enabled = true;
			}
			
			//quest sub 1 bg
			GameObject questSub1Bg = GameObject.Find ("MissionQuestSub1Bg");
			UISprite questSub1BgUISprite = questSub1Bg.GetComponent<UISprite>();
			
			if(questSub1Data.getQuestStatus() == QuestStatus.kQuestStatusLock){
				questSub1BgUISprite.color = new Color(0.5f, 0.5f, 0.5f);
			}else{
				questSub1BgUISprite.color = Color.white;
			}
			
			//quest sub 1 star
			GameObject questSub1Star = GameObject.Find ("MissionQuestSub1Star");
			if(questSub1Data.getQuestStatus() == QuestStatus.kQuestStatusClaim){
				commonScreenObject.showImage(questSub1Star, true);
			}else{
				commonScreenObject.showImage(questSub1Star, false);
			}
			
			//quest sub 1 lbl
			GameObject questSub1Lbl = GameObject.Find ("MissionQuestSub1Lbl");
			UILabel questSub1LblUILabel = questSub1Lbl.GetComponent<UILabel>() ;
			questSub1LblUILabel.text = questSub1Data.getQuestName();
			
		}else{
			commonScreenObject.showImage(questSub1, false);
		}
		
		//quest sub 2
		GameObject questSub2 = GameObject.Find ("MissionQuestSub2");
		if(aArea.getQuestArray().Count > 2){
			
			commonScreenObject.showImage(questSub2, true);
			
			AreaQuest questSub2Data = aArea.getQuest(2);
			
			//quest sub 2 enable
			UIButton questSub2ButtonUIButton = questSub2.GetComponent<UIButton>();
			
			if(questSub2Data.getQuestStatus() == QuestStatus.kQuestStatusLock){
				questSub2ButtonUIButton.enabled = false;
			}else{
				questSub2ButtonUIButton.enabled = true;
			}
			
			//quest sub 2 bg
			GameObject questSub2Bg = GameObject.Find ("MissionQuestSub2Bg");
			UISprite questSub2BgUISprite = questSub2Bg.GetComponent<UISprite>();

			if(questSub2Data.getQuestStatus() == QuestStatus.kQuestStatusLock){
				questSub2BgUISprite.color = new Color(0.5f, 0.5f, 0.5f);
			}else{
				questSub2BgUISprite.color = Color.white;
			}
			
			//quest sub 2 star
			GameObject questSub2Star = GameObject.Find ("MissionQuestSub2Star");
			if(questSub2Data.getQuestStatus() == QuestStatus.kQuestStatusClaim){
				commonScreenObject.showImage(questSub2Star, true);
			}else{
				commonScreenObject.showImage(questSub2Star, false);
			}			
			
			//quest sub 2 lbl
			GameObject questSub2Lbl = GameObject.Find ("MissionQuestSub2Lbl");
			UILabel questSub2LblUILabel = questSub2Lbl.GetComponent<UILabel>() ;
			questSub2LblUILabel.text = questSub2Data.getQuestName();
			
		}else{
			commonScreenObject.showImage(questSub2, false);
		}
		
		Player player = game.getPlayer();
		
		// Picks the first unlocked quest in the area. The counter goes up before the check, so
		// with statuses [claim, unlock, lock] it stops at 1. When none is unlocked, it ends on the
		// last quest.
		int firstAreaQuestIndex = -1;
		foreach(AreaQuest loopQuest in aArea.getQuestArray()){
			firstAreaQuestIndex++;
			if(loopQuest.getQuestStatus() == QuestStatus.kQuestStatusUnlock ) {
				break;
			}
		}
		
		player.setSelectedQuestIndex(firstAreaQuestIndex);
		refreshMissionQuestHighlight(firstAreaQuestIndex);
		
		// The detail panel is filled for the same auto-selected quest that is highlighted, so the
		// panel and the highlight stay in step.
		refreshMissionDetail(aArea.getQuest(firstAreaQuestIndex));
		
	}
	
	//refresh mission quest highlight
	public void refreshMissionQuestHighlight(int aIndex){
		
		// Indexes of 3 or more leave all three highlights untouched. Any lower index, including
		// negative ones, shows at most the matching highlight and hides the rest.
		if(aIndex < 3){
			//quest main
			
			GameObject questMainHiglight = GameObject.Find ("MissionQuestMainHighlight");
			UISprite questMainHiglightUISprite = questMainHiglight.GetComponent<UISprite>();
			
			if(aIndex == 0){
				questMainHiglightUISprite.alpha = 1;
			}else{
				questMainHiglightUISprite.alpha = 0;
			}
			
			//quest sub 1
			
			GameObject questSub1Higlight = GameObject.Find ("MissionQuestSub1Highlight");
			UISprite questSub1HiglightUISprite = questSub1Higlight.GetComponent<UISprite>();
			
			if(aIndex == 1){
				questSub1HiglightUISprite.alpha = 1;
			}else{
				questSub1HiglightUISprite.alpha = 0;
			}
			
			//quest sub 2
			
			GameObject questSub2Higlight = GameObject.Find ("MissionQuestSub2Highlight");
			UISprite questSub2HiglightUISprite = questSub2Higlight.GetComponent<UISprite>();
			
			if(aIndex == 2){
				questSub2HiglightUISprite.alpha = 1;
			}else{
				questSub2HiglightUISprite.alpha = 0;
			}
		}
	}
	
	//refresh mission detail
	public void refreshMissionDetail(AreaQuest aQuest){
		
		// Fills the detail panel from the quest: type icon, description, reward icon and quantity,
		// plus the claimed banner when the quest status is claim.
		GameData gameData = game.getGameData();
		
		CommonAPI.debug("quest ref id" + aQuest.getAreaQuestRefId());
		
		//mission detail title
		GameObject missionDetailTitle = GameObject.Find ("MissionDetailTitle");
		UILabel missionDetailTitleUILabel = missionDetailTitle.GetComponent<UILabel>();
		missionDetailTitleUILabel.text = gameData.getTextByRefId("inGameTextArea05");
		
		//mission detail quest type
		GameObject missionDetailQuestType = GameObject.Find ("MissionDetailQuestType");
		UISprite missionDetailQuestTypeUISprite = missionDetailQuestType.GetComponent<UISprite>();
		missionDetailQuestTypeUISprite.spriteName = CommonAPI.getAtlasQuestQuestType(aQuest.getQuestType());
		
		//mission detail desc
		GameObject missionDetailDesc = GameObject.Find ("MissionDetailDesc");
		UILabel missionDetailDescUILabel = missionDetailDesc.GetComponent<UILabel>();
		missionDetailDescUILabel.text = aQuest.getQuestDescription();
		
		//mission detail reward title
		GameObject missionDetailRewardTitle = GameObject.Find ("MissionDetailRewardTitle");
		UILabel missionDetailRewardTitleUILabel = missionDetailRewardTitle.GetComponent<UILabel>();
		missionDetailRewardTitleUILabel.text = gameData.getTextByRefId("inGameText129");
		
		//mission detail reward
		GameObject missionDetailRewardType = GameObject.Find ("MissionDetailRewardType");
		UISprite missionDetailRewardTypeUISprite = missionDetailRewardType.GetComponent<UISprite>();
		missionDetailRewardTypeUISprite.spriteName = CommonAPI.getAtlasQuestRewardType(aQuest.getRewardType(), aQuest.getRewardRefId ());
		
		CommonAPI.debug ("rewardtype:" + aQuest.getRewardType () + "," + aQuest.getRewardRefId ());
		
		GameObject missionDetailRewardZelCount = GameObject.Find ("MissionDetailRewardZelCount");
		UILabel missionDetailRewardZelCountUILabel = missionDetailRewardZelCount.GetComponent<UILabel>();
		missionDetailRewardZelCountUILabel.text = "" + aQuest.getRewardQuantity();
		
		//mission detail claimed label
		GameObject missionDetailClaimed = GameObject.Find ("MissionDetailClaimed");
		
		GameObject missionDetailClaimedLbl = GameObject.Find ("MissionDetailClaimedLbl");
		UILabel missionDetailClaimedLblUILabel = missionDetailClaimedLbl.GetComponent<UILabel>();
		missionDetailClaimedLblUILabel.text = gameData.getTextByRefId("UIText1091");
		
		// The claimed banner's label text is set either way, but the banner itself is shown only
		// for quests whose status is claim.
		if(aQuest.getQuestStatus() == QuestStatus.kQuestStatusClaim){
			commonScreenObject.showImage(missionDetailClaimed, true);
		}else{
			commonScreenObject.showImage(missionDetailClaimed, false);
		}
		
	}
	
	/* play method */
	
	//move mana to play
	private void moveManaToPlay(){
		
		// Spawns the stamina icon under the detail panel; createManaEffect later finds it by the
		// name "StageSelectStamina".
		GameObject stageSelectStamina = commonScreenObject.createPrefab(GameObject.Find("Panel_MissionDetail"), "StageSelectStamina", "Prefab/StageSelect/StageSelectStamina", Vector3.zero, Vector3.one);
		
		TweenPosition tweenPosition = stageSelectStamina.GetComponent<TweenPosition>();
		
		// Moves the icon from (20,300) to (0,-200) over 0.6 seconds, then calls moveManaComplete
		// by name on this object.
		commonScreenObject.tweenPosition (tweenPosition, new Vector3 (20, 300, 0), new Vector3 (0, -200, 0), 0.6f, gameObject, "moveManaComplete");
	}
	
	//create mana effect
	private void createManaEffect(){
		
		GameObject stageSelectStamina = GameObject.Find ("StageSelectStamina");
		commonScreenObject.showImage(stageSelectStamina, false);
		
		// The effect is placed at (0,-200), where the stamina tween ends, after the icon itself is
		// hidden.
		GameObject effect = commonScreenObject.createPrefab(GameObject.Find("Panel_MissionDetail"), "Effect_UseMana", "Prefab/StageSelect/Effect_UseMana", new Vector3(0,-200,0), Vector3.one );
		
		// About one second after the effect starts, the flag that checkMoveToBattle polls gets
		// set.
		Invoke("manaEffectCompleted", 1.0f);
		
	}
	
	//called when animation completed
	private void manaEffectCompleted(){
		// manaAnimComplete is set here and read by checkMoveToBattle; nothing in this class clears
		// it again.
		manaAnimComplete = true;
	}
	
	//called after play button clicked
	public void checkInfoRetrieved(){
		// Started by name so that the coroutine can stop itself by the same name once battle
		// loading begins.
		StartCoroutine("checkMoveToBattle");
	}
	
	//check and move to battle screen
	private IEnumerator checkMoveToBattle(){
		while (true) {
			// Checks every 0.2 seconds, so battle loads up to 0.2 seconds after the mana effect
			// ends, and no sooner than the 0.6-second tween plus the 1-second effect after play.
			yield return new WaitForSeconds(0.2f);
			
			//mana animation completed
			if(manaAnimComplete){
				loadBattleScreen();
				// Stopping by name ends this coroutine, since it was started by that name, so
				// loadBattleScreen runs once.
				StopCoroutine("checkMoveToBattle");
			}
		}
    }
	
	//load battle screen
	private void loadBattleScreen(){
		
		ViewController viewController = GameObject.Find ("ViewController").GetComponent<ViewController> ();
		viewController.startLoading (LoadingType.kLoadingTypeBattle);
		
	}
	
	/* click method */
	
	//scroll view drag complete
	private void scrollViewDragComplete(){
		CommonAPI.debug("on drag finished");
		
		// Region buttons are named "MissionRegion" + index; dropping the first 13 characters (the
		// length of that prefix) leaves the index, so "MissionRegion3" gives 3.
		UICenterOnChild uiCenterChild = GameObject.Find("MissionRegionGrid").GetComponent<UICenterOnChild>();
		GameObject centerObject = uiCenterChild.centeredObject;
				
		string centerObjectName = centerObject.gameObject.name.Substring(13);
				
		int index = int.Parse(centerObjectName);
		
		Player player = game.getPlayer();
		GameData gameData = game.getGameData();
		
		player.setSelectedRegionIndex(index);
		// The drag path works out its own scroll target from index × 250, while regionClick takes
		// the position from its caller.
		updateScreenRegion(new Vector3(index * 250, 0, 0), index);
		// Passing true selects area 0 of the new region, instead of the area with the first
		// unlocked quest.
		refreshMissionArea(gameData.getAreaByRegion(index+1), true);
	}
	
	//region click
	public void regionClick(int aRegionIndex, Vector3 aPosition){
		CommonAPI.debug("region click: " + aRegionIndex);
		audioController.playButtonAudio();
		
		Player player = game.getPlayer();
		GameData gameData = game.getGameData();
		
		player.setSelectedRegionIndex(aRegionIndex);
		// aPosition goes straight to the spring panel as the button's position, so the caller must
		// pass the same 250-step x used when the buttons were laid out.
		updateScreenRegion(aPosition, aRegionIndex);
		refreshMissionArea(gameData.getAreaByRegion(aRegionIndex+1), true);
	}
	
	//area click
	public void areaClick(int aAreaIndex){
		CommonAPI.debug("area click: " + aAreaIndex);
		audioController.playButtonAudio();
		
		Player player = game.getPlayer();
		
		GameData gameData = game.getGameData();
		
		// Builds the 1-based code "region-area" from the stored region and the clicked index;
		// region index 1 with area index 0 gives "2-1".
		Area area = gameData.getAreaByCode((""+(player.getSelectedRegionIndex()+1)+"-"+(aAreaIndex+1)));
		
		// Clicks on areas that are not unlocked are ignored, and the current selection stays as it
		// was.
		if(area.getAreaStatus() == AreaStatus.kAreaStatusUnlock){
			
			player.setSelectedAreaIndex(aAreaIndex);
			refreshMissionAreaHighlight(aAreaIndex);
			refreshMissionQuest(area);
		}
	}
	
	//quest click
	public void questClick(int aIndex){
		
		CommonAPI.debug("quest click: " + aIndex);
		audioController.playButtonAudio();
		
		Player player = game.getPlayer();
		
		GameData gameData = game.getGameData();
		
		Area area = gameData.getAreaByCode((""+(player.getSelectedRegionIndex()+1)+"-"+(player.getSelectedAreaIndex()+1)));
		
		AreaQuest quest = area.getQuest (aIndex);
		
		// A locked quest ignores clicks, while unlocked and claimed quests can both be selected
		// and shown.
		if(quest.getQuestStatus() != QuestStatus.kQuestStatusLock){
			player.setSelectedQuestIndex(aIndex);
			refreshMissionQuestHighlight(aIndex);
			refreshMissionDetail(quest);
		}
	}
	
	//unlock click
	public void unlockClick(){
		
		CommonAPI.debug("unlock click");
		audioController.playButtonAudio();
		
		NetworkController networkController = GameObject.Find ("NetworkController").GetComponent<NetworkController> ();
		// Sends the ref id of the area returned by the player's getArea; the screen is not changed
		// here.
		networkController.unlockArea (game.getPlayer().getArea().getAreaRefId());
	}
	
	//play click
	public void playClick(){
		
		CommonAPI.debug("play click");
		audioController.playButtonAudio();
		
		// With less than 1 mana, the request popup opens and nothing else happens.
		if (game.getPlayer ().getMana () < 1) {
			
			ViewController viewController = GameObject.Find("ViewController").GetComponent<ViewController>();
			viewController.showRequestManaPopup();
			
		}else {
			
			playUpdateUI();
			
			NetworkController networkController = GameObject.Find ("NetworkController").GetComponent<NetworkController> ();
			// The animation starts before the request is sent, so the two run side by side; battle
			// loads once checkInfoRetrieved is called and the mana flag is set.
			networkController.useManaAndPowerUp( game.getPlayer().getPowerUpArray() );

		}
	}
	
	//move mana complete
	private void moveManaComplete(){
		audioController.playManaAudio();
		createManaEffect();
	}
	
	//unlock update UI
	public void unlockUpdateUI(){
		
		audioController.playUnlockBreakAudio();
		createUnlockEffect();
		
		GameData gameData = game.getGameData();
		Player player = game.getPlayer();
		
		// Redraws the selected region so its lock panels pick up the new area status.
		updateScreenRegion(new Vector3(player.getSelectedRegionIndex () * 250, 0, 0), player.getSelectedRegionIndex ());	
		// Passing false picks the area that holds the first unlocked quest in this region.
		refreshMissionArea(gameData.getAreaByRegion(player.getSelectedRegionIndex()+1), false);
		
		// The region's lock sprite is cleared after 1.7 seconds, while the 3-second unlock effect
		// is still playing.
		Invoke ("hideScreenLock", 1.7f);
	}
	
	//play update UI
	public void playUpdateUI(){
		
		// Starts the stamina tween, and through it the timed chain that ends in
		// manaEffectCompleted setting the flag.
		moveManaToPlay();
		
		ViewController viewController = GameObject.Find ("ViewController").GetComponent<ViewController> ();
		viewController.disableStageSelect();
		viewController.disableStats ();
		
	}
}
