/*
 * Builds and tears down the game's UI screens, popups and overlays by instantiating named prefabs
 * under anchor objects and finding them again later by those names. Each screen pairs a controller
 * prefab under Panel_Manager with one or more panels under an anchor, and many popups slide in
 * with a TweenPosition over one of two black masks whose colliders catch clicks below. Screen
 * builders usually call destroyAllScreen first. Slide-outs hand this object and a method name to
 * tweenPosition so the matching teardown runs when the slide ends. The scripted tutorial is a
 * chain of progress states that startBubbleTutorial advances one step per call, and queued unlock
 * rewards are shown one popup per startUnlockPopUp call.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class ViewController : MonoBehaviour {

	//CACHE
	private Game game;
	private AudioController audioController;
	private BattleController battleController;
	private NetworkController networkController;
	private CommonScreenObject commonScreenObject;
	/// <summary>
	/// Pending unlock rewards, keyed by popup type, each holding the reference id of the item to
	/// show. Dictionary.Add throws on a repeated key, so there can be at most one pending entry per
	/// type. startUnlockPopUp drains it one entry per call.
	/// </summary>
	private Dictionary<UnlockPopUpType, string> unlockPopUpDict;
	
	//STAT
	private int selectedSpiritIndex;
	
	//CONST
	private int offsetX = 1300;
	/// <summary>
	/// Slide distances for screen tweens: panels enter or leave sideways by offsetX and vertically
	/// by offsetY. For example, the customize category panel rests at (0,225) and comes in from
	/// (-1300,225), and an unlock popup rests at (0,0) and drops in from (0,800).
	/// </summary>
	private int offsetY = 800;
	
	/// <summary>
	/// Resolves shared scene objects by name with GameObject.Find, which only finds active objects
	/// and returns null otherwise, so these objects must be active when this component starts. The
	/// unlock dictionary is created here, so addUnlockPopup must not run before Start.
	/// </summary>
	void Start () {
		//CACHING
		game = GameObject.Find("Game").GetComponent<Game>();
		audioController = GameObject.Find("AudioController").GetComponent<AudioController>();
		networkController = GameObject.Find("NetworkController").GetComponent<NetworkController>();
		commonScreenObject = GameObject.Find("CommonScreenObject").GetComponent<CommonScreenObject>();
		unlockPopUpDict = new Dictionary<UnlockPopUpType, string>();
		
		//START
		if(Constants.PUBLISHER == "WELVONIX"){ //apple requirement
			// One publisher setting opens on the splash screen. Any other value goes straight to
			// the asset download screen.
			startSplashScreen();
		}else{
			startAssetDownloadScreen();
		}
	}
	
	void Update () {
		
	}
	
	//SPLASH SCREEN
	//----------------------------------------------------------------------------------------
	public void startSplashScreen(){
		// Switches to the main music and stops both result jingles, then clears the other screens
		// so the splash panel opens on an empty stage. The asset download and home screens open
		// with the same prelude.
		audioController.changeBGM("main");
		audioController.stopResultDefeatAudio();
		audioController.stopResultVictoryAudio();
		destroyAllScreen();
		commonScreenObject.createPrefab(GameObject.Find("Anchor_centre"),"Panel_SplashScreen","Prefab/SplashScreen/Panel_SplashScreen",new Vector3(0,0,0),new Vector3(1.15f,1.15f,1f));
	}
	
	/// <summary>
	/// Only the panel is removed. Music and other screens are left as they are.
	/// </summary>
	public void destroySplashScreen(){
		commonScreenObject.destroyPrefabImmediate(GameObject.Find("Panel_SplashScreen"));
	}
	
	//ASSET DOWNLOAD SCREEN
	//----------------------------------------------------------------------------------------
	public void startAssetDownloadScreen(){
		audioController.changeBGM("main");
		audioController.stopResultDefeatAudio();
		audioController.stopResultVictoryAudio();
		destroyAllScreen();
		// The CSV reader is created first under Panel_Manager, then the panel on the centre
		// anchor, and last the controller. destroyAssetDownloadScreen removes the same three
		// objects by the names given here.
		commonScreenObject.createPrefab(GameObject.Find("Panel_Manager"),"AssetDownloadCSVReader","Prefab/CSV/AssetDownloadCSVReader",new Vector3(0,0,0),new Vector3(1f,1f,1f));
		GameObject root = commonScreenObject.createPrefab(GameObject.Find("Anchor_centre"),"Panel_assetDownload","Prefab/AssetDownload/Panel_assetDownload",new Vector3(0,0,0),new Vector3(1f,1f,1f));
		commonScreenObject.createPrefab(GameObject.Find("Panel_Manager"),"AssetDownloadController","Prefab/Controller/AssetDownloadController",new Vector3(0,0,0),new Vector3(1f,1f,1f));
	}
	
	/// <summary>
	/// Runs every time destroyAllScreen does, whether or not the download screen was built.
	/// </summary>
	public void destroyAssetDownloadScreen(){
		commonScreenObject.destroyPrefabImmediate(GameObject.Find("AssetDownloadCSVReader"));
		commonScreenObject.destroyPrefabImmediate(GameObject.Find("Panel_assetDownload"));
		commonScreenObject.destroyPrefabImmediate(GameObject.Find("AssetDownloadController"));
	}
	
	//HOME SCREEN
	//----------------------------------------------------------------------------------------
	public void startHomeScreen(){
		// Same audio and destroyAllScreen prelude as the splash screen, so home always replaces
		// whatever screen was showing.
		audioController.changeBGM("main");
		audioController.stopResultDefeatAudio();
		audioController.stopResultVictoryAudio();
		destroyAllScreen();
		// The home screen is spread over the centre, left and right anchors, with three
		// controllers under Panel_Manager.
		commonScreenObject.createPrefab(GameObject.Find("Panel_Manager"),"HomeController","Prefab/Controller/HomeController",new Vector3(0,0,0),new Vector3(1f,1f,1f));
		GameObject home_panel_root = commonScreenObject.createPrefab(GameObject.Find("Anchor_centre"),"Panel_HomePage","Prefab/Home/Panel_HomePage",new Vector3(0,0,0),new Vector3(1f,1f,1f));
		GameObject home_panel_left = commonScreenObject.createPrefab(GameObject.Find("Anchor_left"),"Panel_HomeLeft","Prefab/Home/Panel_HomeLeft",new Vector3(0,0,0),new Vector3(1f,1f,1f));
		GameObject home_panel_right = commonScreenObject.createPrefab(GameObject.Find("Anchor_right"),"Panel_HomeRight","Prefab/Home/Panel_HomeRight",new Vector3(0,0,0),new Vector3(1f,1f,1f));
		commonScreenObject.createPrefab(GameObject.Find("Panel_Manager"),"NotificationController","Prefab/Controller/NotificationController",new Vector3(0,0,0),new Vector3(1f,1f,1f));
		// ManaRegenAndBackController is created here, and startStats later looks it up to attach
		// the mana countdown. Stats therefore rely on this screen having been built first.
		commonScreenObject.createPrefab(GameObject.Find("Panel_Manager"),"ManaRegenAndBackController","Prefab/Controller/ManaRegenAndBackController",new Vector3(0,0,0),new Vector3(1f,1f,1f));
		CommonAPI.debug("at start home screen");
		// Push registration is requested each time the home screen is built, and it needs an
		// active object named SdkController.
		GameObject.Find("SdkController").GetComponent<SdkController>().registerPushNotification();
	}
	
	/// <summary>
	/// Removes the three home panels, HomeController and NotificationController by name.
	/// </summary>
	public void destroyHomeScreen(){
		commonScreenObject.destroyPrefabImmediate(GameObject.Find("Panel_HomePage"));
		commonScreenObject.destroyPrefabImmediate(GameObject.Find("Panel_HomeLeft"));
		commonScreenObject.destroyPrefabImmediate(GameObject.Find("Panel_HomeRight"));
		commonScreenObject.destroyPrefabImmediate(GameObject.Find("HomeController"));
		commonScreenObject.destroyPrefabImmediate(GameObject.Find("NotificationController"));
	}
	
	//LOADING
	//------------------------------------------------------------------------------------------------------
	public void startLoading(LoadingType aType){
		// Unlike the screen builders, loading does not clear other screens. Its controller goes
		// under Panel_Manager and its panel on the front anchor at 1.15 scale.
		GameObject loadingController = commonScreenObject.createPrefab(GameObject.Find("Panel_Manager"),"LoadingController","Prefab/Controller/LoadingController",new Vector3(0,0,0),new Vector3(1f,1f,1f));
		GameObject anchor = GameObject.Find("Anchor_front");
		commonScreenObject.createPrefab(anchor,"Panel_Loading","Prefab/Loading/Panel_Loading",new Vector3(0,0,0),new Vector3(1.15f,1.15f,1f));
		
		// The loading type is set on the controller after both prefabs exist. finishBattleTutorial
		// uses this with the battle loading type.
		LoadingController controller = loadingController.GetComponent<LoadingController>();
		controller.setLoadingType(aType);
	}
	
	public void destroyLoading(){
		commonScreenObject.destroyPrefabImmediate(GameObject.Find("Panel_Loading"));
		commonScreenObject.destroyPrefabImmediate(GameObject.Find("LoadingController"));
	}
	
	//STATS
	//------------------------------------------------------------------------------------------------------
	public void startStats(){
		// The StatsController name acts as a presence marker, so repeated calls (startCustomize
		// calls this each time it builds) do not stack a second set of stats panels.
		if(GameObject.Find("StatsController") == null){
			commonScreenObject.createPrefab(GameObject.Find("Panel_Manager"),"StatsController","Prefab/Controller/StatsController",new Vector3(0,0,0),new Vector3(1f,1f,1f));
			// The background and foreground stats panels share the back anchor. The foreground
			// sits 320 units up at 1.15 scale.
			GameObject anchor = GameObject.Find("Anchor_back");
			commonScreenObject.createPrefab(anchor,"Panel_PlayerStatsBg","Prefab/PlayerStats/Panel_PlayerStatsBg",new Vector3(0,0,0),new Vector3(1f,1f,1f));
			commonScreenObject.createPrefab(anchor,"Panel_PlayerStats","Prefab/PlayerStats/Panel_PlayerStats",new Vector3(0,320,0),new Vector3(1.15f,1.15f,1f));
			
			
		
			//set mana timer;
			GameObject.Find("ManaRegenAndBackController").GetComponent<ManaRegenAndBackController>().setCountdown(GameObject.Find("countdown"));
		}
	}
	
	/// <summary>
	/// Restores clicks on both stats panels and skips either one that is absent, so it can be
	/// called when stats are not shown.
	/// </summary>
	public void enableStats(){
		GameObject playerStatBgPanel = GameObject.Find("Panel_PlayerStatsBg");
		if(playerStatBgPanel != null){
			commonScreenObject.enableClick(playerStatBgPanel,true);
		}
		GameObject playerStatsPanel = GameObject.Find("Panel_PlayerStats");
		if(playerStatsPanel != null){
			commonScreenObject.enableClick(playerStatsPanel,true);
		}
	}
	
	/// <summary>
	/// Mirror of enableStats: it blocks clicks on whichever stats panels exist.
	/// </summary>
	public void disableStats(){
		GameObject playerStatBgPanel = GameObject.Find("Panel_PlayerStatsBg");
		if(playerStatBgPanel != null){
			commonScreenObject.enableClick(playerStatBgPanel,false);
		}
		GameObject playerStatsPanel = GameObject.Find("Panel_PlayerStats");
		if(playerStatsPanel != null){
			commonScreenObject.enableClick(playerStatsPanel,false);
		}
	}
	
	/// <summary>
	/// Has no presence check. It removes both panels and StatsController, after which the next
	/// startStats builds a fresh set.
	/// </summary>
	public void destroyStats(){
		commonScreenObject.destroyPrefabImmediate(GameObject.Find("Panel_PlayerStatsBg"));
		commonScreenObject.destroyPrefabImmediate(GameObject.Find("Panel_PlayerStats"));
		commonScreenObject.destroyPrefabImmediate(GameObject.Find("StatsController"));
	}
	
	//CUSTOMIZE PANELS
	//------------------------------------------------------------------------------------------------------
	public void startCustomize(int aCategoryIndex = 0){
		// Clearing first ensures any home, battle, result or dialogue screen is gone before either
		// the tutorial or the customize screen is built.
		destroyAllScreen();
		audioController.changeBGM("main");
		// While the first tutorial is still running, the player is sent back into startTutorial
		// with the saved progress state instead of seeing customize.
		if(game.getPlayer().getTutorialStatus() == TutorialStatus.kTutorialStatusStart){ //if tutorial has started;
			startTutorial(game.getPlayer().getTutorialProgressStatus());
		}else{ //if tutorial has ended;
			GameObject customizeController = commonScreenObject.createPrefab(GameObject.Find("Panel_Manager"),"CustomizeController","Prefab/Controller/CustomizeController",new Vector3(0,0,0),new Vector3(1f,1f,1f));
			GameObject anchor = GameObject.Find("Anchor_back");
			
			// These rest positions must match the ones the moveCustomize tweens start from or end
			// at, or the panels would jump at the start or end of a slide.
			commonScreenObject.createPrefab(anchor,"Panel_CustomizeCategory","Prefab/Customize/Panel_CustomizeCategory",new Vector3(0,30+195,0),new Vector3(1.15f,1.15f,1f)); //add y by 30 cuase store button hide behind the suit tab bar 
			commonScreenObject.createPrefab(anchor,"Panel_CustomizePreview","Prefab/Customize/Panel_CustomizePreview",new Vector3(275,-15,0),new Vector3(1.15f,1.15f,1f));
			commonScreenObject.createPrefab(anchor,"Panel_CustomizeNext","Prefab/Customize/Panel_CustomizeNext",new Vector3(275,-290,0),new Vector3(1.15f,1.15f,1f));
			CustomizeController controller = customizeController.GetComponent<CustomizeController>();
			// At the spirit progress step the category is forced to index 1 and the bubble
			// tutorial starts. That shows its dialogue and moves progress to the spirit slot click
			// step. Otherwise the requested category opens.
			if(game.getPlayer().getTutorialProgressStatus() != TutorialProgressStatus.kTutorialProgressStatusSpirit){
				controller.updateScreenCategory(aCategoryIndex);
			}else{
				controller.updateScreenCategory(1);
				startBubbleTutorial(game.getPlayer().getTutorialProgressStatus());
			}
			// Stats are added after the customize panels. startStats skips creation if they
			// already exist.
			startStats();
			
			// Status MysteryBox is set by the last spirit tutorial step, which then calls
			// startCustomize(0). Reaching this point opens the mystery box bubble dialogue and
			// moves progress to the box click step.
			if(game.getPlayer().getTutorialStatus() == TutorialStatus.kTutorialStatusMysteryBox){
    			startBubbleTutorial(game.getPlayer().getTutorialProgressStatus());
    		}
		}
	}
	
	/// <summary>
	/// Slides the three customize panels in from the left (x minus offsetX) to their rest positions
	/// over 0.5 s, then lets CustomizeController move its category screen the same way. The panels
	/// must exist, because the Find results are used directly.
	/// </summary>
	public void moveCustomizeIntoScreenLeft(){
		GameObject customizeCategory = GameObject.Find("Panel_CustomizeCategory");
		TweenPosition customizeCategoryPos = customizeCategory.GetComponent<TweenPosition>();
		commonScreenObject.tweenPosition(customizeCategoryPos,new Vector3(0-offsetX,30+195,0),new Vector3(0,30+195,0),0.5f);
		
		GameObject customizePreview = GameObject.Find("Panel_CustomizePreview");
		TweenPosition customizePreviewPos = customizePreview.GetComponent<TweenPosition>();
		commonScreenObject.tweenPosition(customizePreviewPos,new Vector3(275-offsetX,-15,0),new Vector3(275,-15,0),0.5f);
		
		GameObject customizeNext = GameObject.Find("Panel_CustomizeNext");
		TweenPosition customizeNextPos = customizeNext.GetComponent<TweenPosition>();
		commonScreenObject.tweenPosition(customizeNextPos,new Vector3(275-offsetX,-290,0),new Vector3(275,-290,0),0.5f);
		
		GameObject customizeController = GameObject.Find("CustomizeController");
		if(customizeController != null){
			CustomizeController scriptController = customizeController.GetComponent<CustomizeController>();
			scriptController.moveScreenCategoryIntoScreenLeft();
		}
	}
	
	/// <summary>
	/// Same as the left entry but starting offsetX to the right. For example, the preview panel
	/// moves from (1575,-15) to (275,-15).
	/// </summary>
	public void moveCustomizeIntoScreenRight(){
		GameObject customizeCategory = GameObject.Find("Panel_CustomizeCategory");
		TweenPosition customizeCategoryPos = customizeCategory.GetComponent<TweenPosition>();
		commonScreenObject.tweenPosition(customizeCategoryPos,new Vector3(0+offsetX,30+195,0),new Vector3(0,30+195,0),0.5f);
		
		GameObject customizePreview = GameObject.Find("Panel_CustomizePreview");
		TweenPosition customizePreviewPos = customizePreview.GetComponent<TweenPosition>();
		commonScreenObject.tweenPosition(customizePreviewPos,new Vector3(275+offsetX,-15,0),new Vector3(275,-15,0),0.5f);
		
		GameObject customizeNext = GameObject.Find("Panel_CustomizeNext");
		TweenPosition customizeNextPos = customizeNext.GetComponent<TweenPosition>();
		commonScreenObject.tweenPosition(customizeNextPos,new Vector3(275+offsetX,-290,0),new Vector3(275,-290,0),0.5f);
		
		GameObject customizeController = GameObject.Find("CustomizeController");
		if(customizeController != null){
			CustomizeController scriptController = customizeController.GetComponent<CustomizeController>();
			scriptController.moveScreenCategoryIntoScreenRight();
		}
	}
	
	/// <summary>
	/// Slides customize out to the left. Only the last panel's tween is given this object and
	/// destroyCustomize, so the teardown follows that one of the three equal 0.5 s tweens.
	/// </summary>
	private void moveCustomizeOffScreenLeft(){
		GameObject customizeCategory = GameObject.Find("Panel_CustomizeCategory");
		TweenPosition customizeCategoryPos = customizeCategory.GetComponent<TweenPosition>();
		commonScreenObject.tweenPosition(customizeCategoryPos,new Vector3(0,30+195,0),new Vector3(0-offsetX,30+195,0),0.5f);
		
		GameObject customizePreview = GameObject.Find("Panel_CustomizePreview");
		TweenPosition customizePreviewPos = customizePreview.GetComponent<TweenPosition>();
		commonScreenObject.tweenPosition(customizePreviewPos,new Vector3(275,-15,0),new Vector3(275-offsetX,-15,0),0.5f);
		
		GameObject customizeNext = GameObject.Find("Panel_CustomizeNext");
		TweenPosition customizeNextPos = customizeNext.GetComponent<TweenPosition>();
		commonScreenObject.tweenPosition(customizeNextPos,new Vector3(275,-290,0),new Vector3(275-offsetX,-290,0),0.5f,gameObject,"destroyCustomize");

		GameObject customizeController = GameObject.Find("CustomizeController");
		if(customizeController != null){
			CustomizeController scriptController = customizeController.GetComponent<CustomizeController>();
			scriptController.moveScreenCategoryOffScreenLeft();
		}
	}
	
	/// <summary>
	/// Used when spirit select opens: customize leaves to the right while spirit select enters from
	/// the left, so both move the same way at once.
	/// </summary>
	private void moveCustomizeOffScreenRight(){
		GameObject customizeCategory = GameObject.Find("Panel_CustomizeCategory");
		TweenPosition customizeCategoryPos = customizeCategory.GetComponent<TweenPosition>();
		commonScreenObject.tweenPosition(customizeCategoryPos,new Vector3(0,30+195,0),new Vector3(0+offsetX,30+195,0),0.5f);
		
		GameObject customizePreview = GameObject.Find("Panel_CustomizePreview");
		TweenPosition customizePreviewPos = customizePreview.GetComponent<TweenPosition>();
		commonScreenObject.tweenPosition(customizePreviewPos,new Vector3(275,-15,0),new Vector3(275+offsetX,-15,0),0.5f);
		
		GameObject customizeNext = GameObject.Find("Panel_CustomizeNext");
		TweenPosition customizeNextPos = customizeNext.GetComponent<TweenPosition>();
		commonScreenObject.tweenPosition(customizeNextPos,new Vector3(275,-290,0),new Vector3(275+offsetX,-290,0),0.5f,gameObject,"destroyCustomize");

		GameObject customizeController = GameObject.Find("CustomizeController");
		if(customizeController != null){
			CustomizeController scriptController = customizeController.GetComponent<CustomizeController>();
			scriptController.moveScreenCategoryOffScreenRight();
		}
	}
	
	/// <summary>
	/// Removes the panels, then has the controller drop its category screen and its suit and mount
	/// popups before the controller object itself is destroyed, because those calls need the
	/// controller still present.
	/// </summary>
	public void destroyCustomize(){
		commonScreenObject.destroyPrefabImmediate(GameObject.Find("Panel_CustomizeCategory"));
		commonScreenObject.destroyPrefabImmediate(GameObject.Find("Panel_CustomizePreview"));
		commonScreenObject.destroyPrefabImmediate(GameObject.Find("Panel_CustomizeNext"));
		GameObject customizeController = GameObject.Find("CustomizeController");
		if(customizeController != null){
			CustomizeController scriptController = customizeController.GetComponent<CustomizeController>();
			scriptController.destroyScreenCategory();
			scriptController.destroyScreenSuitPopUp();
			scriptController.destroyScreenMountPopUp();
		}
		commonScreenObject.destroyPrefabImmediate(customizeController);
	}
	
	//SPIRIT SELECT
	//------------------------------------------------------------------------------------------------------
	public void startSpiritSelect(GemType aType){
		// Spirit select is built on top of the current customize screen without destroyAllScreen.
		// Its panels are created at their rest positions and then tweened in from the left.
		GameObject spiritSelectController = commonScreenObject.createPrefab(GameObject.Find("Panel_Manager"),"SpiritSelectController","Prefab/Controller/SpiritSelectController",new Vector3(0,0,0),new Vector3(1f,1f,1f));
		GameObject anchor = GameObject.Find("Anchor_back");
		commonScreenObject.createPrefab(anchor,"Panel_SpiritSelect","Prefab/SpiritSelect/Panel_SpiritSelect",new Vector3(0,45,0),new Vector3(1.15f,1.15f,1f));
		commonScreenObject.createPrefab(anchor,"Panel_SpiritSelectCategory","Prefab/SpiritSelect/Panel_SpiritSelectCategory",new Vector3(0,227,0),new Vector3(1.15f,1.15f,1f));
		commonScreenObject.createPrefab(anchor,"Panel_SpiritSelectDetail","Prefab/SpiritSelect/Panel_SpiritSelectDetail",new Vector3(0,-275,0),new Vector3(1.15f,1.15f,1f));
		commonScreenObject.createPrefab(anchor,"Panel_SpiritSelectItem","Prefab/SpiritSelect/Panel_SpiritSelectItem",new Vector3(0,0,0),new Vector3(1f,1f,1f));
		
		// The controller builds its info first and then fills it for the requested gem type.
		SpiritSelectController controller = spiritSelectController.GetComponent<SpiritSelectController>();
		controller.createScreenInfo();
		controller.updateScreenSpirit(aType);
		
		// Customize slides out right and is destroyed when its tween ends, while the four spirit
		// select panels slide in from the left.
		moveCustomizeOffScreenRight();
		moveSpiritSelectIntoScreen();
		
		// At the upgrade-click step the bubble tutorial shows its next line, places a button on
		// the upgrade control, and moves progress to the material step, which startSpiritUpgrade
		// checks.
		if(game.getPlayer().getTutorialProgressStatus() == TutorialProgressStatus.kTutorialProgressStatusSpiritUpgradeClick){
			startBubbleTutorial(game.getPlayer().getTutorialProgressStatus());
		}
	}
	
	/// <summary>
	/// The rest heights (45, 227, -275, 0) match those passed at creation in startSpiritSelect.
	/// Each panel starts 1300 units to the left.
	/// </summary>
	public void moveSpiritSelectIntoScreen(){
		GameObject panelSpiritSelect = GameObject.Find("Panel_SpiritSelect");
		TweenPosition panelSpiritSelectPos = panelSpiritSelect.GetComponent<TweenPosition>();
		commonScreenObject.tweenPosition(panelSpiritSelectPos,new Vector3(0-offsetX,45,0),new Vector3(0,45,0),0.5f);
		
		GameObject panelSpiritSelectCategory = GameObject.Find("Panel_SpiritSelectCategory");
		TweenPosition panelSpiritSelectCategoryPos = panelSpiritSelectCategory.GetComponent<TweenPosition>();
		commonScreenObject.tweenPosition(panelSpiritSelectCategoryPos,new Vector3(0-offsetX,227,0),new Vector3(0,227,0),0.5f);
		
		GameObject panelSpiritSelectDetail = GameObject.Find("Panel_SpiritSelectDetail");
		TweenPosition panelSpiritSelectDetailPos = panelSpiritSelectDetail.GetComponent<TweenPosition>();
		commonScreenObject.tweenPosition(panelSpiritSelectDetailPos,new Vector3(0-offsetX,-275,0),new Vector3(0,-275,0),0.5f);
		
		GameObject panelSpiritSelectItem = GameObject.Find("Panel_SpiritSelectItem");
		TweenPosition panelSpiritSelectItemPos = panelSpiritSelectItem.GetComponent<TweenPosition>();
		commonScreenObject.tweenPosition(panelSpiritSelectItemPos,new Vector3(0-offsetX,0,0),new Vector3(0,0,0),0.5f);
	}
	
	/// <summary>
	/// Reverse of moveSpiritSelectIntoScreen, out to the left. destroySpiritSelect is named only on
	/// the item panel's tween, which ends together with the others.
	/// </summary>
	public void moveSpiritSelectOffScreen(){
		GameObject panelSpiritSelect = GameObject.Find("Panel_SpiritSelect");
		TweenPosition panelSpiritSelectPos = panelSpiritSelect.GetComponent<TweenPosition>();
		commonScreenObject.tweenPosition(panelSpiritSelectPos,new Vector3(0,45,0),new Vector3(0-offsetX,45,0),0.5f);
		
		GameObject panelSpiritSelectCategory = GameObject.Find("Panel_SpiritSelectCategory");
		TweenPosition panelSpiritSelectCategoryPos = panelSpiritSelectCategory.GetComponent<TweenPosition>();
		commonScreenObject.tweenPosition(panelSpiritSelectCategoryPos,new Vector3(0,227,0),new Vector3(0-offsetX,227,0),0.5f);
		
		GameObject panelSpiritSelectDetail = GameObject.Find("Panel_SpiritSelectDetail");
		TweenPosition panelSpiritSelectDetailPos = panelSpiritSelectDetail.GetComponent<TweenPosition>();
		commonScreenObject.tweenPosition(panelSpiritSelectDetailPos,new Vector3(0,-275,0),new Vector3(0-offsetX,-275,0),0.5f);
		
		GameObject panelSpiritSelectItem = GameObject.Find("Panel_SpiritSelectItem");
		TweenPosition panelSpiritSelectItemPos = panelSpiritSelectItem.GetComponent<TweenPosition>();
		commonScreenObject.tweenPosition(panelSpiritSelectItemPos,new Vector3(0,0,0),new Vector3(0-offsetX,0,0),0.5f,gameObject,"destroySpiritSelect");
	}
	
	public void destroySpiritSelect(){
		commonScreenObject.destroyPrefabImmediate(GameObject.Find("SpiritSelectController"));
		commonScreenObject.destroyPrefabImmediate(GameObject.Find("Panel_SpiritSelect"));
		commonScreenObject.destroyPrefabImmediate(GameObject.Find("Panel_SpiritSelectCategory"));
		commonScreenObject.destroyPrefabImmediate(GameObject.Find("Panel_SpiritSelectDetail"));
		commonScreenObject.destroyPrefabImmediate(GameObject.Find("Panel_SpiritSelectItem"));
	}
	
	//SPIRIT UPGRADE
	//------------------------------------------------------------------------------------------------------
	public void startSpiritUpgrade(int aSpiritIndex){
		// Opens the upgrade panel over spirit select with the full-screen black mask, dropping it
		// from y=800 to 0 over 0.5 s.
		GameObject spiritUpgradeController = commonScreenObject.createPrefab(GameObject.Find("Panel_Manager"),"SpiritUpgradeController","Prefab/Controller/SpiritUpgradeController",new Vector3(0,0,0),new Vector3(1f,1f,1f));
		showBlackMask();
		GameObject anchor = GameObject.Find("Anchor_back");
		GameObject panelSpiritUpgrade = commonScreenObject.createPrefab(anchor,"Panel_SpiritUpgrade","Prefab/SpiritUpgrade/Panel_SpiritUpgrade",new Vector3(0,0,0),new Vector3(1.15f,1.15f,1f));
		TweenPosition panelSpiritUpgradePos = panelSpiritUpgrade.GetComponent<TweenPosition>();
		commonScreenObject.tweenPosition(panelSpiritUpgradePos,new Vector3(0,offsetY,0),new Vector3(0,0,0),0.5f);
		
		// The index is stored for startSpiritUpgradeLevelUp, so a level-up must follow an upgrade
		// screen opened through this method.
		SpiritUpgradeController controller = spiritUpgradeController.GetComponent<SpiritUpgradeController>();
		controller.updateScreenSpiritStat(aSpiritIndex);
		this.selectedSpiritIndex = aSpiritIndex;
		
		// At the material step the bubble tutorial shows the next line, clears its helper objects,
		// and advances to the second material step.
		if(game.getPlayer().getTutorialProgressStatus() == TutorialProgressStatus.kTutorialProgressStatusSpiritMaterial){
			startBubbleTutorial(game.getPlayer().getTutorialProgressStatus());
		}
	}
	
	/// <summary>
	/// Slides the panel back up and names destroySpiritUpgradeComplete for the end of the tween.
	/// The mask starts fading at once rather than after the slide.
	/// </summary>
	public void destroySpiritUpgrade(){
		GameObject panelSpiritUpgrade = GameObject.Find("Panel_SpiritUpgrade");
		TweenPosition panelSpiritUpgradePos = panelSpiritUpgrade.GetComponent<TweenPosition>();
		commonScreenObject.tweenPosition(panelSpiritUpgradePos,new Vector3(0,0,0),new Vector3(0,offsetY,0),0.5f,gameObject,"destroySpiritUpgradeComplete");
		hideBlackMask();
	}
	
	/// <summary>
	/// The level-up panel is layered in while the upgrade panel is only hidden with showImage, so
	/// the upgrade screen and its controller stay in place for the return.
	/// </summary>
	public void startSpiritUpgradeLevelUp(){
		GameObject spiritUpgradeLevelUpController = commonScreenObject.createPrefab(GameObject.Find("Panel_Manager"),"SpiritUpgradeLevelUpController","Prefab/Controller/SpiritUpgradeLevelUpController",new Vector3(0,0,0),new Vector3(1f,1f,1f));
		
		GameObject panelSpiritUpgrade = GameObject.Find("Panel_SpiritUpgrade");
		commonScreenObject.showImage(panelSpiritUpgrade,false);
		
		GameObject anchor = GameObject.Find("Anchor_back");
		GameObject panelSpiritUpgradeLevelUp = commonScreenObject.createPrefab(anchor,"Panel_SpiritUpgradeLevelUp","Prefab/SpiritUpgradeLevelUp/Panel_SpiritUpgradeLevelUp",new Vector3(0,0,0),new Vector3(1.15f,1.15f,1f));
		TweenPosition panelSpiritUpgradeLevelUpPos = panelSpiritUpgradeLevelUp.GetComponent<TweenPosition>();
		commonScreenObject.tweenPosition(panelSpiritUpgradeLevelUpPos,new Vector3(0,offsetY,0),new Vector3(0,0,0),0.5f);
		
		SpiritUpgradeLevelUpController controller = spiritUpgradeLevelUpController.GetComponent<SpiritUpgradeLevelUpController>();
		// Uses selectedSpiritIndex from startSpiritUpgrade. Before any upgrade screen has opened,
		// it holds the default 0.
		controller.updateScreenInfo(this.selectedSpiritIndex);
	}
	
	/// <summary>
	/// Slides level-up out upward. destroySpiritUpgradeLevelUpComplete then removes it, shows the
	/// upgrade panel again, and refreshes its stats.
	/// </summary>
	public void destroySpiritUpgradeLevelUp(){
		GameObject panelSpiritUpgradeLevelUp = GameObject.Find("Panel_SpiritUpgradeLevelUp");
		TweenPosition panelSpiritUpgradeLevelUpPos = panelSpiritUpgradeLevelUp.GetComponent<TweenPosition>();
		commonScreenObject.tweenPosition(panelSpiritUpgradeLevelUpPos,new Vector3(0,0,0),new Vector3(0,offsetY,0),0.5f,gameObject,"destroySpiritUpgradeLevelUpComplete");
	}
	
	//POWER UP SELECT
	public void startPowerUpSelect(){
		// Power-up select enters from below: both panels move from y=-800 to 0, and
		// destroyPowerUpSelect sends them up to y=800.
		GameObject powerUpSelectController = commonScreenObject.createPrefab(GameObject.Find("Panel_Manager"),"PowerUpSelectController","Prefab/Controller/PowerUpSelectController",new Vector3(0,0,0),new Vector3(1f,1f,1f));
		showBlackMask();
		// Invoke calls the private hidePreviewAnimation by name 0.2 s later. It does nothing if no
		// CustomizeController exists.
		Invoke("hidePreviewAnimation",0.2f);
		GameObject anchor = GameObject.Find("Anchor_back");
		GameObject panelPowerUpSelect = commonScreenObject.createPrefab(anchor,"Panel_PowerUpSelect","Prefab/PowerUpSelect/Panel_PowerUpSelect",new Vector3(0,0,0),new Vector3(1.15f,1.15f,1f));
		TweenPosition panelPowerUpSelectPos = panelPowerUpSelect.GetComponent<TweenPosition>();
		commonScreenObject.tweenPosition(panelPowerUpSelectPos,new Vector3(0,-offsetY,0),new Vector3(0,0,0),0.5f);
		
		GameObject powerUpSelectItem = commonScreenObject.createPrefab(anchor,"Panel_PowerUpSelectItem","Prefab/PowerUpSelect/Panel_PowerUpSelectItem",new Vector3(0,0,0),new Vector3(1f,1f,1f));
		TweenPosition panelPowerUpSelectItemPos = powerUpSelectItem.GetComponent<TweenPosition>();
		commonScreenObject.tweenPosition(panelPowerUpSelectItemPos,new Vector3(0,-offsetY,0),new Vector3(0,0,0),0.5f);
	}
	
	/// <summary>
	/// The preview animation is restored before the slide-out. Only the main panel's tween names
	/// destroyPowerUpSelectComplete, which removes both panels and the controller.
	/// </summary>
	public void destroyPowerUpSelect(){
		showPreviewAnimation();
		GameObject panelPowerUpSelect = GameObject.Find("Panel_PowerUpSelect");
		TweenPosition panelPowerUpSelectPos = panelPowerUpSelect.GetComponent<TweenPosition>();
		commonScreenObject.tweenPosition(panelPowerUpSelectPos,new Vector3(0,0,0),new Vector3(0,offsetY,0),0.5f,gameObject,"destroyPowerUpSelectComplete");
		GameObject powerUpSelectItem = GameObject.Find("Panel_PowerUpSelectItem");
		TweenPosition panelPowerUpSelectItemPos = powerUpSelectItem.GetComponent<TweenPosition>();
		commonScreenObject.tweenPosition(panelPowerUpSelectItemPos,new Vector3(0,0,0),new Vector3(0,offsetY,0),0.5f);
		hideBlackMask();
	}
	
	//STAGE SELECT
	//------------------------------------------------------------------------------------------------------
	public void startStageSelect(){
		// The three mission panels are placed at their rest positions: list and detail at 1.15
		// scale, region header at scale 1.
		GameObject stageSelectController = commonScreenObject.createPrefab(GameObject.Find("Panel_Manager"),"StageSelectController","Prefab/Controller/StageSelectController",new Vector3(0,0,0),new Vector3(1f,1f,1f));
		GameObject anchor = GameObject.Find("Anchor_back");
		commonScreenObject.createPrefab(anchor,"Panel_Mission","Prefab/StageSelect/Panel_Mission",new Vector3(-170,-35,0),new Vector3(1.15f,1.15f,1f));
		commonScreenObject.createPrefab(anchor,"Panel_MissionRegion","Prefab/StageSelect/Panel_MissionRegion",new Vector3(-170,120,0),new Vector3(1f,1f,1f));
		commonScreenObject.createPrefab(anchor,"Panel_MissionDetail","Prefab/StageSelect/Panel_MissionDetail",new Vector3(360,-35,0),new Vector3(1.15f,1.15f,1f));
		
		// CustomizeController must exist here, since its Find result is used unchecked. Its suit
		// and mount popups close, customize slides out left, and stage select slides in from the
		// right.
		CustomizeController controller = GameObject.Find("CustomizeController").GetComponent<CustomizeController>();
		controller.destroyScreenSuitPopUp();
		controller.destroyScreenMountPopUp();
		moveCustomizeOffScreenLeft();
		moveStageSelectIntoScreen();
	}
	
	/// <summary>
	/// Re-enables clicks on each mission panel that exists, but always sets the mission detail
	/// unlock button to unclickable when it is present.
	/// </summary>
	public void enableStageSelect(){
		GameObject panelMission = GameObject.Find("Panel_Mission");
		if(panelMission != null){
			commonScreenObject.enableClick(panelMission,true);
		}
		GameObject panelMissionRegion = GameObject.Find("Panel_MissionRegion");
		if(panelMissionRegion != null){
			commonScreenObject.enableClick(panelMissionRegion,true);
		}
		GameObject panelMissionDetail = GameObject.Find("Panel_MissionDetail");
		if(panelMissionDetail != null){
			commonScreenObject.enableClick(panelMissionDetail,true);
		}
		GameObject panelMissionDetailUnlock = GameObject.Find("MissionDetailUnlockButton");
		if(panelMissionDetailUnlock != null){
			commonScreenObject.enableClick(panelMissionDetailUnlock,false);
		}
		
	}
	
	/// <summary>
	/// Blocks clicks on the three mission panels that exist. The unlock button is left as it is.
	/// </summary>
	public void disableStageSelect(){
		GameObject panelMission = GameObject.Find("Panel_Mission");
		if(panelMission != null){
			commonScreenObject.enableClick(panelMission,false);
		}
		
		GameObject panelMissionRegion = GameObject.Find("Panel_MissionRegion");
		if(panelMissionRegion != null){
			commonScreenObject.enableClick(panelMissionRegion,false);
		}
		
		GameObject panelMissionDetail = GameObject.Find("Panel_MissionDetail");
		if(panelMissionDetail != null){
			commonScreenObject.enableClick(panelMissionDetail,false);
		}
	}
	
	/// <summary>
	/// Slides the mission panels out to the right, e.g. Panel_Mission from (-170,-35) to
	/// (1130,-35). destroyStageSelect is named on the detail panel's tween.
	/// </summary>
	public void moveStageSelectOffScreen(){
		GameObject panelMission = GameObject.Find("Panel_Mission");
		TweenPosition panelMissionPos = panelMission.GetComponent<TweenPosition>();
		commonScreenObject.tweenPosition(panelMissionPos,new Vector3(-170,-35,0),new Vector3(-170+offsetX,-35,0),0.5f);
		
		GameObject panelMissionRegion = GameObject.Find("Panel_MissionRegion");
		TweenPosition panelMissionRegionPos = panelMissionRegion.GetComponent<TweenPosition>();
		commonScreenObject.tweenPosition(panelMissionRegionPos,new Vector3(-170,120,0),new Vector3(-170+offsetX,120,0),0.5f);
		
		GameObject panelMissionDetail = GameObject.Find("Panel_MissionDetail");
		TweenPosition panelMissionDetailPos = panelMissionDetail.GetComponent<TweenPosition>();
		commonScreenObject.tweenPosition(panelMissionDetailPos,new Vector3(360,-35,0),new Vector3(360+offsetX,-35,0),0.5f,gameObject,"destroyStageSelect");
	}
	
	/// <summary>
	/// Reverse of moveStageSelectOffScreen: panels come in from 1300 units to the right to the rest
	/// positions set in startStageSelect.
	/// </summary>
	public void moveStageSelectIntoScreen(){
		GameObject panelMission = GameObject.Find("Panel_Mission");
		TweenPosition panelMissionPos = panelMission.GetComponent<TweenPosition>();
		commonScreenObject.tweenPosition(panelMissionPos,new Vector3(-170+offsetX,-35,0),new Vector3(-170,-35,0),0.5f);
		
		GameObject panelMissionRegion = GameObject.Find("Panel_MissionRegion");
		TweenPosition panelMissionRegionPos = panelMissionRegion.GetComponent<TweenPosition>();
		commonScreenObject.tweenPosition(panelMissionRegionPos,new Vector3(-170+offsetX,120,0),new Vector3(-170,120,0),0.5f);
		
		GameObject panelMissionDetail = GameObject.Find("Panel_MissionDetail");
		TweenPosition panelMissionDetailPos = panelMissionDetail.GetComponent<TweenPosition>();
		commonScreenObject.tweenPosition(panelMissionDetailPos,new Vector3(360+offsetX,-35,0),new Vector3(360,-35,0),0.5f);
	}
	
	public void destroyStageSelect(){
		commonScreenObject.destroyPrefabImmediate(GameObject.Find("Panel_Mission"));
		commonScreenObject.destroyPrefabImmediate(GameObject.Find("Panel_MissionRegion"));
		commonScreenObject.destroyPrefabImmediate(GameObject.Find("Panel_MissionDetail"));
		commonScreenObject.destroyPrefabImmediate(GameObject.Find("StageSelectController"));
	}
	
	//BATTLE
	//------------------------------------------------------------------------------------------------------
	public void startSinglePlayerBattle(bool aDialogueCompleted = false){
		// Stage select and stats are removed explicitly because destroyAllScreen does not cover
		// them.
		destroyStageSelect();
		destroyStats();
		destroyAllScreen();
		AreaQuest areaQuest = game.getPlayer().getAreaQuest();
		// A before-battle dialogue set id above -1 means a dialogue plays first. Example: id "-1"
		// starts the battle at once, while id "12" with aDialogueCompleted false opens the
		// dialogue, and a later call with true skips it. Int32.Parse throws on a non-numeric id.
		if(Int32.Parse(areaQuest.getDialogueBeforeSetId()) > -1 && aDialogueCompleted == false){
			startDialogue(game.getGameData().getDialogueBySetId(areaQuest.getDialogueBeforeSetId()),DialogueType.kDialogueTypeBeforeBattle,0.5f,true);
		}else{
			// The battle music starts with its pitch set to 0 before the battle and pause
			// controllers are created and the battle is started.
			audioController.changeBGM("battle");
			audioController.setBattleBGMPitch(0.0f);
			GameObject battleController = commonScreenObject.createPrefab(GameObject.Find("Panel_Manager"),"BattleController","Prefab/Controller/BattleController",new Vector3(0,0,0),new Vector3(1f,1f,1f));
			GameObject battlePauseController = commonScreenObject.createPrefab(GameObject.Find("Panel_Manager"),"BattlePauseController","Prefab/Controller/BattlePauseController",new Vector3(0,0,0),new Vector3(1f,1f,1f));
			BattleController controller = battleController.GetComponent<BattleController>();
			
			controller.startBattle(false,0);
		}
	}
	
	/// <summary>
	/// Each controller clears what it spawned through destroyAllPrefab while it still exists, and
	/// only then is its own object removed. Absent controllers are skipped.
	/// </summary>
	public void destroyBattle(){
		GameObject battleController = GameObject.Find("BattleController");
		GameObject battlePauseController = GameObject.Find("BattlePauseController");
		if(battleController != null){
			BattleController controller = battleController.GetComponent<BattleController>();
			controller.destroyAllPrefab();
			commonScreenObject.destroyPrefabImmediate(battleController);
		}
		if(battlePauseController != null){
			BattlePauseController controller = battlePauseController.GetComponent<BattlePauseController>();
			controller.destroyAllPrefab();
			commonScreenObject.destroyPrefabImmediate(battlePauseController);
		}
	}
	
	public void startResultScreen(bool aDialogueCompleted = false){
		destroyAllScreen();
		
		Player aPlayer = game.getPlayer();
		AreaQuest areaQuest = aPlayer.getAreaQuest();
		
		CommonAPI.debug(String.Concat("AreaQuest ",areaQuest.getAreaQuestRefId()," ",areaQuest.getDialogueAfterSetId()));
		// The end-of-first-battle tutorial is checked first, so it wins over any pending
		// after-battle dialogue. Next comes an after-battle dialogue (set id above -1 and
		// aDialogueCompleted false), and only then the result screen with its server report.
		if(aPlayer.getTutorialProgressStatus() == TutorialProgressStatus.kTutorialProgressStatusEndFirstBattle){
			startTutorial(aPlayer.getTutorialProgressStatus());
		}else if(Int32.Parse(areaQuest.getDialogueAfterSetId()) > -1 && aDialogueCompleted == false){
			startDialogue(game.getGameData().getDialogueBySetId(areaQuest.getDialogueAfterSetId()),DialogueType.kDialogueTypeAfterBattle,0.5f,true);
		}else{
			
			// Power-ups are cleared only on the path that builds the result screen, not when a
			// dialogue is shown first.
			aPlayer.clearPowerUp();
			
			GameObject resultController = commonScreenObject.createPrefab(GameObject.Find("Panel_Manager"),"ResultController","Prefab/Controller/ResultController",new Vector3(0,0,0),new Vector3(1f,1f,1f));
			GameObject anchor = GameObject.Find("Anchor_back");
			
			commonScreenObject.createPrefab(anchor,"Panel_ResultBg","Prefab/Result/Panel_ResultBg",new Vector3(0,0,0),new Vector3(1.15f,1.15f,1f));
			commonScreenObject.createPrefab(anchor,"Panel_Result","Prefab/Result/Panel_Result",new Vector3(200,0,0),new Vector3(1.15f,1.15f,1f));
			commonScreenObject.createPrefab(anchor,"Panel_ResultLeaderBoard","Prefab/Result/Panel_ResultLeaderBoard",new Vector3(130,0,0),new Vector3(1.15f,1.15f,1f));
			commonScreenObject.createPrefab(anchor,"Panel_ResultLeaderBoardItem","Prefab/Result/Panel_ResultLeaderBoardItem",new Vector3(115,0,0),new Vector3(1f,1f,1f));
			commonScreenObject.createPrefab(anchor,"Panel_ResultProgress","Prefab/Result/Panel_ResultProgress",new Vector3(0,0,0),new Vector3(1.15f,1.15f,1f));
			commonScreenObject.createPrefab(anchor,"Panel_ResultProgressBg","Prefab/Result/Panel_ResultProgressBg",new Vector3(0,0,0),new Vector3(1.15f,1.15f,1f));
			GameObject resultDoor = commonScreenObject.createPrefab(anchor,"Panel_ResultDoor","Prefab/Result/Panel_ResultDoor",new Vector3(0,0,0),new Vector3(1.15f,1.15f,1f));
			GameObject resultWin = commonScreenObject.createPrefab(anchor,"Panel_ResultWin","Prefab/Result/Panel_ResultWin",new Vector3(0,0,0),new Vector3(1.15f,1.15f,1f));
			GameObject resultLose = commonScreenObject.createPrefab(anchor,"Panel_ResultLose","Prefab/Result/Panel_ResultLose",new Vector3(0,0,0),new Vector3(1.15f,1.15f,1f));
			// Door, win and lose panels are created hidden with showImage false.
			commonScreenObject.showImage(resultDoor,false);
			commonScreenObject.showImage(resultWin,false);
			commonScreenObject.showImage(resultLose,false);
			
			ResultController controller = resultController.GetComponent<ResultController>();
			// The progress bar is labelled with the quest name before the outcome is checked.
			controller.updateProgressBar(areaQuest.getQuestName());
			// On a win the quest is reported with a stage score from
			// CommonAPI.calculateStageScore. That score is built from the temporary puzzle damage,
			// the quest's total creature HP and the action score. Combo, bonus score, click
			// accuracy, zel and mystery box type are also taken from the player.
			if(controller.checkWinning()){
				
				//use the score from calculate result score function.
				networkController.completeQuest(areaQuest.getAreaQuestId(),
				                                CommonAPI.calculateStageScore(aPlayer.getPlayerTempPuzzleDamage(),areaQuest.getTotalCreatureHP(),aPlayer.getActionScore()),
				                                aPlayer.getMaxCombo(),
				                                aPlayer.getBonusScore(),
				                                aPlayer.getClickAccuracy(),
				                                aPlayer.getBattleZel(),
				                                aPlayer.getBattleMysteryBoxType());
			}else{
				// On a loss the defeat log gets the quest ref id with the current defeat count and
				// that count plus one, e.g. 2 and 3.
				networkController.defeatLog(
				                            aPlayer.getAreaQuest().getAreaQuestRefId(),
				                            aPlayer.getDefeated(),
				                            aPlayer.getDefeated() + 1);
			}
		}
	}
	
	/// <summary>
	/// Removes only the progress, door, win and lose panels. The result panel, background,
	/// leaderboard and controller stay in place.
	/// </summary>
	public void destroyResultStats(){
		commonScreenObject.destroyPrefabImmediate(GameObject.Find("Panel_ResultProgress"));
		commonScreenObject.destroyPrefabImmediate(GameObject.Find("Panel_ResultDoor"));
		commonScreenObject.destroyPrefabImmediate(GameObject.Find("Panel_ResultWin"));
		commonScreenObject.destroyPrefabImmediate(GameObject.Find("Panel_ResultLose"));
	}
	
	/// <summary>
	/// Full teardown of all ten result objects including the controller. destroyAllScreen calls it.
	/// </summary>
	public void destroyResultScreen(){
		commonScreenObject.destroyPrefabImmediate(GameObject.Find("Panel_Result"));
		commonScreenObject.destroyPrefabImmediate(GameObject.Find("Panel_ResultBg"));
		commonScreenObject.destroyPrefabImmediate(GameObject.Find("Panel_ResultLeaderBoard"));
		commonScreenObject.destroyPrefabImmediate(GameObject.Find("Panel_ResultLeaderBoardItem"));
		commonScreenObject.destroyPrefabImmediate(GameObject.Find("Panel_ResultProgress"));
		commonScreenObject.destroyPrefabImmediate(GameObject.Find("Panel_ResultProgressBg"));
		commonScreenObject.destroyPrefabImmediate(GameObject.Find("Panel_ResultDoor"));
		commonScreenObject.destroyPrefabImmediate(GameObject.Find("Panel_ResultWin"));
		commonScreenObject.destroyPrefabImmediate(GameObject.Find("Panel_ResultLose"));
		commonScreenObject.destroyPrefabImmediate(GameObject.Find("ResultController"));
	}
	
	//TUTORIAL
	//------------------------------------------------------------------------------------------------------
	public void startTutorial(TutorialProgressStatus aStatus){
		// Maps a tutorial progress state to its scripted dialogue, looked up in game data by fixed
		// set ids. States not listed do nothing.
		CommonAPI.debug("startTutorial "+aStatus);
		GameData gameData = game.getGameData();
		switch(aStatus){
		// The opening and closing dialogues switch to the main music and wait 0.5 s. The
		// mid-battle ones start at once and keep the current music.
		case TutorialProgressStatus.kTutorialProgressStatusStartFirstBattle :
			startDialogue(gameData.getDialogueBySetId("10001"),DialogueType.kDialogueTypeStartFirstBattle,0.5f,true);
			break;
		case TutorialProgressStatus.kTutorialProgressStatusEndDuringBattleFirstTap :
			// Ending the first-tap step hides the popup mask and removes the bubble through
			// TutorialController, which must exist, before the mid-puzzle dialogue opens.
			hideBlackMaskPopUp();
			TutorialController tutControllerPuzzle = GameObject.Find("TutorialController").GetComponent<TutorialController>();
			tutControllerPuzzle.destroyBubbleDialogue();
			startDialogue(gameData.getDialogueBySetId("10002"),DialogueType.kDialogueTypeMidFirstPuzzlePhase,0f,false);
			break;
		case TutorialProgressStatus.kTutorialProgressStatusStartFirstActionPhase :
			// The battle is paused through BattleController before the action phase dialogue
			// opens.
			GameObject.Find("BattleController").GetComponent<BattleController>().pauseBattle(false);
			startDialogue(gameData.getDialogueBySetId("10004"),DialogueType.kDialogueTypeMidFirstActionPhase,0f,false);
			break;
		case TutorialProgressStatus.kTutorialProgressStatusFirstActionPhaseBoss :
			// Here the pause goes through TutorialController instead. startBubbleTutorial unpauses
			// through the same controller at the spirit-charge step.
			TutorialController tutControllerActionPhase = GameObject.Find("TutorialController").GetComponent<TutorialController>();
			tutControllerActionPhase.pauseBattle();
			startDialogue(gameData.getDialogueBySetId("10007"),DialogueType.kDialogueTypeMidFirstBoss,0f,false);
			break;
		case TutorialProgressStatus.kTutorialProgressStatusEndFirstBattle :
			startDialogue(gameData.getDialogueBySetId("10011"),DialogueType.kDialogueTypeEndFirstBattle2,0.5f,true);
			break;
		default : break;
		}
	}
	
	public void destroyTutorial(){
		
	}
	
	//DIALOGUE
	//------------------------------------------------------------------------------------------------------
	
	public void startDialogue(List<Dialogue> aDialogueArray, DialogueType aType,float aDelayTime,bool changeBGM = true){
		// The music switch is optional so that dialogues shown mid-battle (startTutorial passes
		// false) keep the battle music.
		if(changeBGM){
			audioController.changeBGM("main");
		}
		// A dialogue controller and its panel on the front anchor are created on each call, then
		// given the list, type and delay. destroyDialogue removes both by name.
		GameObject dialogueController = commonScreenObject.createPrefab(GameObject.Find("Panel_Manager"),"DialogueController","Prefab/Controller/DialogueController",new Vector3(0,0,0),new Vector3(1f,1f,1f));
		GameObject anchor = GameObject.Find("Anchor_front");
		commonScreenObject.createPrefab(anchor,"Panel_Dialogue","Prefab/Dialogue/Panel_Dialogue",new Vector3(0,0,0),new Vector3(1f,1f,1f));
		
		DialogueController controller = dialogueController.GetComponent<DialogueController>();
		controller.showDialogue(aDialogueArray,aType,aDelayTime);
	}
	
	public void destroyDialogue(){
		commonScreenObject.destroyPrefabImmediate(GameObject.Find("Panel_Dialogue"));
		commonScreenObject.destroyPrefabImmediate(GameObject.Find("DialogueController"));
	}
	

	//TUTORIAL DIALOGUE
	//------------------------------------------------------------------------------------------------------

	public void startBubbleTutorial(TutorialProgressStatus aStatus){
		CommonAPI.debug("startBubbleTutorial "+aStatus);
		Player aPlayer = game.getPlayer();
		GameData gameData = game.getGameData();
		// Works as a state machine over the player's tutorial progress: most cases show the next
		// bubble line and store the following state, so the next call moves one step on. The
		// spirit chain runs Spirit, SpiritSlotClick, SpiritUpgradeClick, SpiritMaterial,
		// SpiritMaterial2, SpiritMaterial3, SpiritMaterialClick, SpiritUpgradeClick2,
		// SpiritUpgrade2. The box chain runs MysteryBox, MysteryBoxClick, MysteryBoxOpen,
		// MysteryBoxOpen2, MysteryBoxOpen3, MysteryBoxOpen4, Complete.
		switch(aStatus){
		case TutorialProgressStatus.kTutorialProgressStatusStartDuringBattleFirstTap :
			// The first-tap step opens a new bubble dialogue without changing progress. The end of
			// that step hands over to startTutorial.
			startBubbleDialogue(gameData.getDialogueBySetId("10000"));
			break;
		case TutorialProgressStatus.kTutorialProgressStatusEndDuringBattleFirstTap :
			startTutorial(TutorialProgressStatus.kTutorialProgressStatusEndDuringBattleFirstTap);
			break;
		case TutorialProgressStatus.kTutorialProgressStatusEndBattleSpiritChargeTutorial :
			// After the spirit-charge lesson the battle is unpaused, the bubble is removed, and
			// progress jumps to the first action phase.
			TutorialController tutControllerSpirit = GameObject.Find("TutorialController").GetComponent<TutorialController>();
			tutControllerSpirit.unpauseBattle();
			destroyBubbleDialogue();
			aPlayer.setTutorialProgressStatus(TutorialProgressStatus.kTutorialProgressStatusStartFirstActionPhase);
			break;
		case TutorialProgressStatus.kTutorialProgressStatusStartFirstActionPhase :
			// At the action phase the existing bubble only moves to its next line, and progress is
			// not changed here.
			TutorialController tutControllerActionPhase = GameObject.Find("TutorialController").GetComponent<TutorialController>();
			tutControllerActionPhase.showNextDialogue();
			break;
		case TutorialProgressStatus.kTutorialProgressStatusSpirit :
			// Entry to the spirit lessons creates the bubble dialogue and its TutorialController.
			// The later spirit steps look up and reuse that controller.
			startBubbleDialogue(gameData.getDialogueBySetId("10014"));
			aPlayer.setTutorialProgressStatus(TutorialProgressStatus.kTutorialProgressStatusSpiritSlotClick);
			break;
		case TutorialProgressStatus.kTutorialProgressStatusSpiritSlotClick :
			TutorialController tutControllerSpirit1 = GameObject.Find("TutorialController").GetComponent<TutorialController>();
			tutControllerSpirit1.showNextDialogue();
			// The click steps also place a button through TutorialController, here on the first
			// customize spirit slot, before progress moves on.
			tutControllerSpirit1.createTutorialCustomizeSpirit1Button();
			aPlayer.setTutorialProgressStatus(TutorialProgressStatus.kTutorialProgressStatusSpiritUpgradeClick);
			break;
		case TutorialProgressStatus.kTutorialProgressStatusSpiritUpgradeClick :
			TutorialController tutControllerSpirit2 = GameObject.Find("TutorialController").GetComponent<TutorialController>();
			tutControllerSpirit2.showNextDialogue();
			tutControllerSpirit2.createTutorialSpiritSelectDetailUpgradeButton();
			aPlayer.setTutorialProgressStatus(TutorialProgressStatus.kTutorialProgressStatusSpiritMaterial);
			break;
		case TutorialProgressStatus.kTutorialProgressStatusSpiritMaterial :
			TutorialController tutControllerSpirit3 = GameObject.Find("TutorialController").GetComponent<TutorialController>();
			tutControllerSpirit3.showNextDialogue();
			// At the first material step the helper objects are cleared after the line is shown.
			tutControllerSpirit3.destroyAllObject();
			aPlayer.setTutorialProgressStatus(TutorialProgressStatus.kTutorialProgressStatusSpiritMaterial2);
			break;
		case TutorialProgressStatus.kTutorialProgressStatusSpiritMaterial2 :
			TutorialController tutControllerSpirit4 = GameObject.Find("TutorialController").GetComponent<TutorialController>();
			tutControllerSpirit4.showNextDialogue();
			aPlayer.setTutorialProgressStatus(TutorialProgressStatus.kTutorialProgressStatusSpiritMaterial3);
			break;
		case TutorialProgressStatus.kTutorialProgressStatusSpiritMaterial3 :
			TutorialController tutControllerSpirit5 = GameObject.Find("TutorialController").GetComponent<TutorialController>();
			tutControllerSpirit5.showNextDialogue();
			aPlayer.setTutorialProgressStatus(TutorialProgressStatus.kTutorialProgressStatusSpiritMaterialClick);
			break;
		case TutorialProgressStatus.kTutorialProgressStatusSpiritMaterialClick :
			TutorialController tutControllerSpirit6 = GameObject.Find("TutorialController").GetComponent<TutorialController>();
			tutControllerSpirit6.showNextDialogue();
			tutControllerSpirit6.createTutorialSpiritUpgradeMaterial1Button();
			aPlayer.setTutorialProgressStatus(TutorialProgressStatus.kTutorialProgressStatusSpiritUpgradeClick2);
			break;
		case TutorialProgressStatus.kTutorialProgressStatusSpiritUpgradeClick2 :
			TutorialController tutControllerSpirit7 = GameObject.Find("TutorialController").GetComponent<TutorialController>();
			tutControllerSpirit7.showNextDialogue();
			tutControllerSpirit7.createTutorialSpiritUpgradeButton();
			aPlayer.setTutorialProgressStatus(TutorialProgressStatus.kTutorialProgressStatusSpiritUpgrade2);
			break;
		case TutorialProgressStatus.kTutorialProgressStatusSpiritUpgrade2 :
			// Last spirit step: the popup mask goes up, status becomes MysteryBox and is sent with
			// updateDoneTutorial, and the upgrade and spirit select screens close. Customize is
			// then rebuilt, and startCustomize sees the MysteryBox status and calls back here with
			// progress MysteryBox.
			showBlackMaskPopUp();
			TutorialController tutControllerSpirit8 = GameObject.Find("TutorialController").GetComponent<TutorialController>();
			tutControllerSpirit8.showNextDialogue();
			aPlayer.setTutorialStatus(TutorialStatus.kTutorialStatusMysteryBox);
			aPlayer.setTutorialProgressStatus(TutorialProgressStatus.kTutorialProgressStatusMysteryBox);
			networkController.updateDoneTutorial(CommonAPI.getTutorialStatusString(TutorialStatus.kTutorialStatusMysteryBox));
			destroySpiritUpgrade();
			destroySpiritSelect();
			startCustomize(0);
			break;
		case TutorialProgressStatus.kTutorialProgressStatusMysteryBox :
			// Starts a fresh bubble dialogue for the box lessons and moves to the box click step.
			startBubbleDialogue(gameData.getDialogueBySetId("10015"));
			aPlayer.setTutorialProgressStatus(TutorialProgressStatus.kTutorialProgressStatusMysteryBoxClick);
			break;
		case TutorialProgressStatus.kTutorialProgressStatusMysteryBoxClick :
			TutorialController tutControllerMysteryBox = GameObject.Find("TutorialController").GetComponent<TutorialController>();
			tutControllerMysteryBox.showNextDialogue();
			tutControllerMysteryBox.createTutorialMysteryBoxButton();
			aPlayer.setTutorialProgressStatus(TutorialProgressStatus.kTutorialProgressStatusMysteryBoxOpen);
			break;
		// Reached from showItemMallPopup when the mall opens on the mystery box page at this step.
		// A button is placed on the open control.
		case TutorialProgressStatus.kTutorialProgressStatusMysteryBoxOpen :
			TutorialController tutControllerMysteryBox2 = GameObject.Find("TutorialController").GetComponent<TutorialController>();
			tutControllerMysteryBox2.showNextDialogue();
			tutControllerMysteryBox2.createTutorialMysteryBoxOpenButton();
			aPlayer.setTutorialProgressStatus(TutorialProgressStatus.kTutorialProgressStatusMysteryBoxOpen2);
			break;
		case TutorialProgressStatus.kTutorialProgressStatusMysteryBoxOpen2 :
			// Reached from closeMysteryBoxPopup at this step. The popup mask is shown here because
			// that close skips hiding it on this step.
			showBlackMaskPopUp();
			TutorialController tutControllerMysteryBox3 = GameObject.Find("TutorialController").GetComponent<TutorialController>();
			tutControllerMysteryBox3.showNextDialogue();
			aPlayer.setTutorialProgressStatus(TutorialProgressStatus.kTutorialProgressStatusMysteryBoxOpen3);
			break;
		case TutorialProgressStatus.kTutorialProgressStatusMysteryBoxOpen3 :
			TutorialController tutControllerMysteryBox4 = GameObject.Find("TutorialController").GetComponent<TutorialController>();
			tutControllerMysteryBox4.showNextDialogue();
			aPlayer.setTutorialProgressStatus(TutorialProgressStatus.kTutorialProgressStatusMysteryBoxOpen4);
			break;
		case TutorialProgressStatus.kTutorialProgressStatusMysteryBoxOpen4 :
			TutorialController tutControllerMysteryBox5 = GameObject.Find("TutorialController").GetComponent<TutorialController>();
			tutControllerMysteryBox5.showNextDialogue();
			// The tutorial is marked complete locally and on the server at the last box step. The
			// next call, at Complete, does the cleanup.
			aPlayer.setTutorialStatus(TutorialStatus.kTutorialStatusComplete);
			aPlayer.setTutorialProgressStatus(TutorialProgressStatus.kTutorialProgressStatusComplete);
			networkController.updateDoneTutorial(CommonAPI.getTutorialStatusString(TutorialStatus.kTutorialStatusComplete));
			break;
		case TutorialProgressStatus.kTutorialProgressStatusComplete :
			// Cleanup after the tutorial: masks, bubble, stats and the mall popup go and the home
			// screen is built. The social popup follows except for the Arabic and Chinese language
			// settings.
			hideBlackMaskPopUp();
			destroyBubbleDialogue();
			destroyStats();
			closeItemMallPopup();
			startHomeScreen();
			if(Constants.LANGUAGE != LanguageType.kLanguageTypeArabic && Constants.LANGUAGE != LanguageType.kLanguageTypeChinese){showSocialPopup();}
			break;
		default : break;
		}
	}
	
	/// <summary>
	/// Creates a TutorialController and its panel on the front anchor for each bubble dialogue,
	/// shows the lines, then raises the popup mask.
	/// </summary>
	public void startBubbleDialogue(List<Dialogue> aDialogueArray){
		CommonAPI.debug("startBubbleDialogue");
		GameObject tutorialController = commonScreenObject.createPrefab(GameObject.Find("Panel_Manager"),"TutorialController","Prefab/Controller/TutorialController",new Vector3(0,0,0),new Vector3(1f,1f,1f));
		GameObject anchor = GameObject.Find("Anchor_front");
		commonScreenObject.createPrefab(anchor,"Panel_Tutorial","Prefab/Tutorial/Panel_Tutorial",new Vector3(0,0,0),new Vector3(1f,1f,1f));
		
		TutorialController controller = tutorialController.GetComponent<TutorialController>();
		controller.showBubbleDialogue(aDialogueArray);
		
		showBlackMaskPopUp();
	}
	
	/// <summary>
	/// Hides the popup mask first, then removes the panel. The controller clears its own objects
	/// before its object is destroyed, and a missing controller is skipped.
	/// </summary>
	public void destroyBubbleDialogue(){
		CommonAPI.debug("destroyBubbleDialogue");
		hideBlackMaskPopUp();
		commonScreenObject.destroyPrefabImmediate(GameObject.Find("Panel_Tutorial"));
		GameObject tutorialController = GameObject.Find("TutorialController");
		if(tutorialController != null){
			TutorialController controller = tutorialController.GetComponent<TutorialController>();
			controller.destroyAllObject();
			commonScreenObject.destroyPrefabImmediate(tutorialController);
		}
	}
	
	//PAUSE
	//------------------------------------------------------------------------------------------------------
	public void showPauseMenu(){
	}
	
	public void destroyPauseMenu(){
	}
	
	//SCREEN ALIAS
	//------------------------------------------------------------------------------------------------------
	public void destroyAllScreen(){
		// Covers asset download, home, customize, battle, result and dialogue. Stats, stage
		// select, the spirit screens and popups are not touched and must be closed separately.
		destroyAssetDownloadScreen();
		destroyHomeScreen();
		destroyCustomize();
		destroyBattle();
		destroyResultScreen();
		destroyDialogue();
	}
	
	//LAUNCH POPUP
	//------------------------------------------------------------------------------------------------------
	public void addUnlockPopup(UnlockPopUpType aType, string aRefId){
		// Queues a reward popup. A second entry of the same type before the queue is drained makes
		// Dictionary.Add throw an ArgumentException.
		unlockPopUpDict.Add(aType, aRefId);
	}
	
	public void startUnlockPopUp(){
		// Any open unlock popup is sent off first (each close acts only if its panel exists), and
		// the quest popup is removed at once without a slide.
		destroyUnlockSuitPopUp();
		destroyUnlockSpiritPopUp();
		destroyUnlockMountPopUp();
		destroyUnlockPetPopUp();
		destroyUnlockIslandPopUp();
		destroyCompleteQuestComplete();
		// Shows only one pending entry per call: the entry is removed and the loop is left at
		// once, so enumeration never continues over a dictionary that was just changed. Example:
		// with Suit and Region queued, the first call shows whichever the enumeration yields
		// first, the second shows the other, and a third finds the queue empty.
		if(unlockPopUpDict.Keys.Count > 0){
			GameData gameData = game.getGameData(); 
			foreach(UnlockPopUpType aType in unlockPopUpDict.Keys){
				switch(aType){
				case UnlockPopUpType.kUnlockPopUpTypeSuit :
					startUnlockSuitPopUp(gameData.getSuitByRefId(unlockPopUpDict[aType]));
					break;
				case UnlockPopUpType.kUnlockPopUpTypeSpirit :
					startUnlockSpiritPopUp(gameData.getSpiritByRefId(unlockPopUpDict[aType]));
					break;
				case UnlockPopUpType.kUnlockPopUpTypeMount :
					startUnlockMountPopUp(gameData.getMountByRefId(unlockPopUpDict[aType]));
					break;
				case UnlockPopUpType.kUnlockPopUpTypePet :
					startUnlockPetPopUp(gameData.getPetByRefId(unlockPopUpDict[aType]));
					break;
				case UnlockPopUpType.kUnlockPopUpTypeRegion :
					audioController.playQuestClaimAudio();
					startUnlockIslandPopUp(gameData.getAreaByRefId(unlockPopUpDict[aType]));
					break;
				case UnlockPopUpType.kUnlockPopUpTypeQuest :
					startQuestClaimPopUp(gameData.getQuestByRefId(unlockPopUpDict[aType]));
					break;
				// The promo code entry ignores its ref id. closePromoCodePopup calls
				// startUnlockPopUp again to continue the queue.
				case UnlockPopUpType.kUnlockPopUpTypePromoCode :
					showPromoCodePopup();
					break;
				default : break;
				}
				unlockPopUpDict.Remove(aType);
				break;
			}
		}else{
			// When the queue is empty on the result screen, the popup mask is lowered and the
			// continue control is shown. Elsewhere nothing happens.
			GameObject controller = GameObject.Find("ResultController");
			if(controller != null){
				hideBlackMaskPopUp();
				controller.GetComponent<ResultController>().showScreenContinue(true);
			}
		}
	}
	
	/// <summary>
	/// Unlock popups follow the same steps: claim sound, controller under Panel_Manager, popup
	/// mask, then a panel on the back anchor dropped from y=800 to 0. Last, the controller is
	/// filled with the item.
	/// </summary>
	public void startUnlockSuitPopUp(Suit aSuit){
		audioController.playQuestClaimAudio();
		GameObject unlockController = commonScreenObject.createPrefab(GameObject.Find("Panel_Manager"),"SuitUnlockController","Prefab/Controller/SuitUnlockController",new Vector3(0,0,0),new Vector3(1f,1f,1f));
		showBlackMaskPopUp();
		GameObject anchor = GameObject.Find("Anchor_back");
		GameObject panelPopUpUnlockSuit = commonScreenObject.createPrefab(anchor,"Panel_PopUpUnlockSuit","Prefab/Popup/Unlock/Panel_PopUpUnlockSuit",new Vector3(0,0,0),new Vector3(1f,1f,1f));
		TweenPosition tween = panelPopUpUnlockSuit.GetComponent<TweenPosition>();
		commonScreenObject.tweenPosition(tween,new Vector3(0,offsetY,0),new Vector3(0,0,0),0.5f);
		
		SuitUnlockController controller = unlockController.GetComponent<SuitUnlockController>();
		controller.updateScreenSuit(aSuit);
		// Suit, mount, pet, island, medal, mall, inbox, power-up and general popups also stop the
		// preview animation after 0.2 s. The spirit and quest popups do not.
		Invoke("hidePreviewAnimation",0.2f);
	}
	
	/// <summary>
	/// Acts only when the panel exists, so startUnlockPopUp can call it unconditionally. The
	/// slide-up names destroyUnlockSuitPopUpComplete, while the mask and preview animation come
	/// back at once.
	/// </summary>
	public void destroyUnlockSuitPopUp(){
		GameObject panelPopUpUnlockSuit = GameObject.Find("Panel_PopUpUnlockSuit");
		if(panelPopUpUnlockSuit != null){
			TweenPosition tween = panelPopUpUnlockSuit.GetComponent<TweenPosition>();
			commonScreenObject.tweenPosition(tween,new Vector3(0,0,0),new Vector3(0,offsetY,0),0.5f,gameObject,"destroyUnlockSuitPopUpComplete");
			hideBlackMaskPopUp();
			showPreviewAnimation();
		}
	}
	
	public void startUnlockSpiritPopUp(Spirit aSpirit){
		audioController.playQuestClaimAudio();
		GameObject unlockController = commonScreenObject.createPrefab(GameObject.Find("Panel_Manager"),"SpiritUnlockController","Prefab/Controller/SpiritUnlockController",new Vector3(0,0,0),new Vector3(1f,1f,1f));
		showBlackMaskPopUp();
		GameObject anchor = GameObject.Find("Anchor_back");
		GameObject panelPopUpUnlockSpirit = commonScreenObject.createPrefab(anchor,"Panel_PopUpUnlockSpirit","Prefab/Popup/Unlock/Panel_PopUpUnlockSpirit",new Vector3(0,0,0),new Vector3(1f,1f,1f));
		TweenPosition tween = panelPopUpUnlockSpirit.GetComponent<TweenPosition>();
		commonScreenObject.tweenPosition(tween,new Vector3(0,offsetY,0),new Vector3(0,0,0),0.5f);
		
		SpiritUnlockController controller = unlockController.GetComponent<SpiritUnlockController>();
		controller.updateScreenSpirit(aSpirit);
	}
	
	/// <summary>
	/// Unlike the suit close, this does not restart the preview animation, in line with the spirit
	/// popup, which never stopped it.
	/// </summary>
	public void destroyUnlockSpiritPopUp(){
		GameObject panelPopUpUnlockSpirit = GameObject.Find("Panel_PopUpUnlockSpirit");
		if(panelPopUpUnlockSpirit != null){
			TweenPosition tween = panelPopUpUnlockSpirit.GetComponent<TweenPosition>();
			commonScreenObject.tweenPosition(tween,new Vector3(0,0,0),new Vector3(0,offsetY,0),0.5f,gameObject,"destroyUnlockSpiritPopUpComplete");
			hideBlackMaskPopUp();
		}
	}
	
	public void startUnlockMountPopUp(Mount aMount){
		audioController.playQuestClaimAudio();
		GameObject unlockController = commonScreenObject.createPrefab(GameObject.Find("Panel_Manager"),"MountUnlockController","Prefab/Controller/MountUnlockController",new Vector3(0,0,0),new Vector3(1f,1f,1f));
		showBlackMaskPopUp();
		GameObject anchor = GameObject.Find("Anchor_back");
		GameObject panelPopUpUnlockMount = commonScreenObject.createPrefab(anchor,"Panel_PopUpUnlockMount","Prefab/Popup/Unlock/Panel_PopUpUnlockMount",new Vector3(0,0,0),new Vector3(1f,1f,1f));
		TweenPosition tween = panelPopUpUnlockMount.GetComponent<TweenPosition>();
		commonScreenObject.tweenPosition(tween,new Vector3(0,offsetY,0),new Vector3(0,0,0),0.5f);
		
		MountUnlockController controller = unlockController.GetComponent<MountUnlockController>();
		controller.updateScreenMount(aMount);
		Invoke("hidePreviewAnimation",0.2f);
	}
	
	public void destroyUnlockMountPopUp(){
		GameObject panelPopUpUnlockMount = GameObject.Find("Panel_PopUpUnlockMount");
		if(panelPopUpUnlockMount != null){
			TweenPosition tween = panelPopUpUnlockMount.GetComponent<TweenPosition>();
			commonScreenObject.tweenPosition(tween,new Vector3(0,0,0),new Vector3(0,offsetY,0),0.5f,gameObject,"destroyUnlockMountPopUpComplete");
			hideBlackMaskPopUp();
			showPreviewAnimation();
		}
	}
	
	public void startUnlockPetPopUp(Pet aPet){
		audioController.playQuestClaimAudio();
		GameObject unlockController = commonScreenObject.createPrefab(GameObject.Find("Panel_Manager"),"PetUnlockController","Prefab/Controller/PetUnlockController",new Vector3(0,0,0),new Vector3(1f,1f,1f));
		showBlackMaskPopUp();
		GameObject anchor = GameObject.Find("Anchor_back");
		GameObject panelPopUpUnlockPet = commonScreenObject.createPrefab(anchor,"Panel_PopUpUnlockPet","Prefab/Popup/Unlock/Panel_PopUpUnlockPet",new Vector3(0,0,0),new Vector3(1f,1f,1f));
		TweenPosition tween = panelPopUpUnlockPet.GetComponent<TweenPosition>();
		commonScreenObject.tweenPosition(tween,new Vector3(0,offsetY,0),new Vector3(0,0,0),0.5f);
		
		PetUnlockController controller = unlockController.GetComponent<PetUnlockController>();
		controller.updateScreenPet(aPet);
		Invoke("hidePreviewAnimation",0.2f);
	}
	
	public void destroyUnlockPetPopUp(){
		GameObject panelPopUpUnlockPet = GameObject.Find("Panel_PopUpUnlockPet");
		if(panelPopUpUnlockPet != null){
			TweenPosition tween = panelPopUpUnlockPet.GetComponent<TweenPosition>();
			commonScreenObject.tweenPosition(tween,new Vector3(0,0,0),new Vector3(0,offsetY,0),0.5f,gameObject,"destroyUnlockPetPopUpComplete");
			hideBlackMaskPopUp();
			showPreviewAnimation();
		}
	}
	
	/// <summary>
	/// Unlike the unlock popups, no data is passed. The medal controller is only created.
	/// </summary>
	public void startMedalPopUp(){
		GameObject medalPopUpController = commonScreenObject.createPrefab(GameObject.Find("Panel_Manager"),"MedalPopUpController","Prefab/Controller/MedalPopUpController",new Vector3(0,0,0),new Vector3(1f,1f,1f));
		showBlackMaskPopUp();
		GameObject anchor = GameObject.Find("Anchor_back");
		GameObject panelMedalPopUp = commonScreenObject.createPrefab(anchor,"Panel_MedalPopUp","Prefab/MedalPopUp/Panel_MedalPopUp",new Vector3(0,0,0),new Vector3(1.15f,1.15f,1f));
		TweenPosition tween = panelMedalPopUp.GetComponent<TweenPosition>();
		commonScreenObject.tweenPosition(tween,new Vector3(0,offsetY,0),new Vector3(0,0,0),0.5f);
		Invoke("hidePreviewAnimation",0.2f);
	}
	
	public void destroyMedalPopUp(){
		GameObject panelMedalPopUp = GameObject.Find("Panel_MedalPopUp");
		if(panelMedalPopUp != null){
			TweenPosition tween = panelMedalPopUp.GetComponent<TweenPosition>();
			commonScreenObject.tweenPosition(tween,new Vector3(0,0,0),new Vector3(0,offsetY,0),0.5f,gameObject,"destroyMedalPopUpComplete");
			hideBlackMaskPopUp();
			showPreviewAnimation();
		}
	}
	
	public void startUnlockIslandPopUp(Area aArea){
		audioController.playQuestClaimAudio();
		GameObject unlockController = commonScreenObject.createPrefab(GameObject.Find("Panel_Manager"),"IslandUnlockController","Prefab/Controller/IslandUnlockController",new Vector3(0,0,0),new Vector3(1f,1f,1f));
		showBlackMaskPopUp();
		GameObject anchor = GameObject.Find("Anchor_back");
		GameObject panelPopUpUnlockIsland = commonScreenObject.createPrefab(anchor,"Panel_PopUpUnlockIsland","Prefab/Popup/Unlock/Panel_PopUpUnlockIsland",new Vector3(0,0,0),new Vector3(1f,1f,1f));
		TweenPosition tween = panelPopUpUnlockIsland.GetComponent<TweenPosition>();
		commonScreenObject.tweenPosition(tween,new Vector3(0,offsetY,0),new Vector3(0,0,0),0.5f);
		
		IslandUnlockController controller = unlockController.GetComponent<IslandUnlockController>();
		controller.updateScreenIsland(aArea);
		Invoke("hidePreviewAnimation",0.2f);
	}
	
	public void destroyUnlockIslandPopUp(){
		GameObject panelPopUpUnlockIsland = GameObject.Find("Panel_PopUpUnlockIsland");
		if(panelPopUpUnlockIsland != null){
			TweenPosition tween = panelPopUpUnlockIsland.GetComponent<TweenPosition>();
			commonScreenObject.tweenPosition(tween,new Vector3(0,0,0),new Vector3(0,offsetY,0),0.5f,gameObject,"destroyUnlockIslandPopUpComplete");
			hideBlackMaskPopUp();
			showPreviewAnimation();
		}
	}
	
	public void startQuestClaimPopUp(AreaQuest aQuest){
		audioController.playQuestClaimAudio();
		GameObject unlockController = commonScreenObject.createPrefab(GameObject.Find("Panel_Manager"),"CompleteQuestController","Prefab/Controller/CompleteQuestController",new Vector3(0,0,0),new Vector3(1f,1f,1f));
		showBlackMaskPopUp();
		GameObject anchor = GameObject.Find("Anchor_back");
		GameObject panelCompleteQuest = commonScreenObject.createPrefab(anchor,"Panel_PopUpCompleteQuest","Prefab/Popup/Complete/Panel_PopUpCompleteQuest",new Vector3(0,0,0),new Vector3(1f,1f,1f));
		TweenPosition tween = panelCompleteQuest.GetComponent<TweenPosition>();
		commonScreenObject.tweenPosition(tween,new Vector3(0,offsetY,0),new Vector3(0,0,0),0.5f);
		
		CompleteQuestController controller = unlockController.GetComponent<CompleteQuestController>();
		controller.updateScreenQuest(aQuest);
	}
	
	/// <summary>
	/// The close names destroyCompleteQuestComplete, the same method startUnlockPopUp calls
	/// directly to skip the slide.
	/// </summary>
	public void destroyQuestClaimPopUp(){
		GameObject panelCompleteQuest = GameObject.Find("Panel_PopUpCompleteQuest");
		if(panelCompleteQuest != null){
			TweenPosition tween = panelCompleteQuest.GetComponent<TweenPosition>();
			commonScreenObject.tweenPosition(tween,new Vector3(0,0,0),new Vector3(0,offsetY,0),0.5f,gameObject,"destroyCompleteQuestComplete");
			hideBlackMaskPopUp();
		}
	}
	
	/// <summary>
	/// Language select and name input use the full-screen black mask, not the popup mask. Their
	/// destroy methods remove them at once without a slide-out.
	/// </summary>
	public void startLanguageSelectPopUp(){
		GameObject controller = commonScreenObject.createPrefab(GameObject.Find("Panel_Manager"),"LanguageSelectController","Prefab/Controller/LanguageSelectController",new Vector3(0,0,0),new Vector3(1f,1f,1f));
		showBlackMask();
		GameObject anchor = GameObject.Find("Anchor_back");
		GameObject panelPopUp = commonScreenObject.createPrefab(anchor,"Panel_LanguageSelect","Prefab/Popup/LanguageSelect/Panel_LanguageSelect",new Vector3(0,0,0),new Vector3(1f,1f,1f));
		TweenPosition tween = panelPopUp.GetComponent<TweenPosition>();
		commonScreenObject.tweenPosition(tween,new Vector3(0,offsetY,0),new Vector3(0,0,0),0.5f);
	}
	
	public void destroyLanguageSelectPopUp(){
		commonScreenObject.destroyPrefabImmediate(GameObject.Find("Panel_LanguageSelect"));
		commonScreenObject.destroyPrefabImmediate(GameObject.Find("LanguageSelectController"));
		hideBlackMask();
	}
	
	public void startInputNamePopUp(){
		GameObject controller = commonScreenObject.createPrefab(GameObject.Find("Panel_Manager"),"InputNameController","Prefab/Controller/InputNameController",new Vector3(0,0,0),new Vector3(1f,1f,1f));
		showBlackMask();
		GameObject anchor = GameObject.Find("Anchor_back");
		GameObject panelPopUp = commonScreenObject.createPrefab(anchor,"Panel_InputName","Prefab/InputName/Panel_InputName",new Vector3(0,0,0),new Vector3(1f,1f,1f));
		TweenPosition tween = panelPopUp.GetComponent<TweenPosition>();
		commonScreenObject.tweenPosition(tween,new Vector3(0,offsetY,0),new Vector3(0,0,0),0.5f);
	}
	
	public void destroyInputNamePopUp(){
		commonScreenObject.destroyPrefabImmediate(GameObject.Find("Panel_InputName"));
		commonScreenObject.destroyPrefabImmediate(GameObject.Find("InputNameController"));
		hideBlackMask();
	}
	
	/// <summary>
	/// The only method here that returns its popup. It is placed at rest at 1.2 scale with no tween
	/// or mask.
	/// </summary>
	public GameObject showCreatePlayerPopup(){
		GameObject popup = commonScreenObject.createPrefab(GameObject.Find("Anchor_front"), "Panel_CreatePlayerPopup", "Prefab/Popup/Panel_createPlayerPopup",new Vector3(0,0,0),new Vector3(1.2f,1.2f,1f));
		return popup;
	}
	
	public void closeCreatePlayerPopup(){
		commonScreenObject.destroyPrefabImmediate(GameObject.Find("Panel_CreatePlayerPopup"));
	}
	
	/// <summary>
	/// Built on the frontFront anchor under the popup mask. The optional hash result is set before
	/// showPopup, so the controller holds it when the popup is shown, and functionType defaults to
	/// the blank retry type.
	/// </summary>
	public void showAssetDownloadPopup(AssetDownloadPopupType type,RetryDlFunctionType functionType = RetryDlFunctionType.RetryDlFunctionTypeBlank,Dictionary<string,object> hashResult = null){
		GameObject popup = commonScreenObject.createPrefab(GameObject.Find("Anchor_frontFront"), "Panel_AssetDownloadPopup", "Prefab/Popup/Panel_AssetDownloadPopup",new Vector3(0,0,0),new Vector3(1,1,1));
		GameObject controller = commonScreenObject.createPrefab(GameObject.Find("Panel_Manager"),"AssetDownloadPopupController","Prefab/Controller/AssetDownloadPopupController",new Vector3(0,0,0),new Vector3(1f,1f,1f));
		
		// The TweenPosition is enabled and the popup drops from y=2000 to 0 over 1 s, twice the
		// length of the 0.5 s screen slides.
		TweenPosition tweenPos = popup.GetComponent<TweenPosition>();
		tweenPos.enabled = true; 
		commonScreenObject.tweenPosition(tweenPos,new Vector3(0f,2000f,0f),new Vector3(0,0,0),1f);
		showBlackMaskPopUp();
		if(hashResult != null){
			controller.GetComponent<AssetDownloadPopupController>().setFacebookHashResult(hashResult);
		}
		controller.GetComponent<AssetDownloadPopupController>().showPopup(type,functionType);
	}
	
	public void closeAssetDownloadPopup(){
		commonScreenObject.destroyPrefabImmediate(GameObject.Find("Panel_AssetDownloadPopup"));
		commonScreenObject.destroyPrefabImmediate(GameObject.Find("AssetDownloadPopupController"));
		hideBlackMaskPopUp();
	}
	
	public void showSettingPopup(){
		// The controller prefab file is SettingsPopupController, but the object is named
		// SettingsController, and that is the name closeSettingPopup looks up.
		GameObject popup = commonScreenObject.createPrefab(GameObject.Find("Anchor_front"), "Panel_SettingsPopup", "Prefab/Popup/Panel_SettingsPopup",new Vector3(0,900,0),new Vector3(1f,1f,1f));
		GameObject controller = commonScreenObject.createPrefab(GameObject.Find("Panel_Manager"),"SettingsController","Prefab/Controller/SettingsPopupController",new Vector3(0,0,0),new Vector3(1f,1f,1f));
		
		TweenPosition tweenPos = popup.GetComponent<TweenPosition>();
		tweenPos.enabled = true; 
		commonScreenObject.tweenPosition(tweenPos,new Vector3(0f,2000f,0f),new Vector3(0,0,0),1f);
		showBlackMask();
	}
	
	public void closeSettingPopup(){
		commonScreenObject.destroyPrefabImmediate(GameObject.Find("Panel_SettingsPopup"));
		commonScreenObject.destroyPrefabImmediate(GameObject.Find("SettingsController"));
		hideBlackMask();
	}
	
	/// <summary>
	/// Difficulty has no controller of its own, so closeDifficultyPopup removes only the panel.
	/// </summary>
	public void showDifficultyPopup(){
		GameObject popup = commonScreenObject.createPrefab(GameObject.Find("Anchor_front"), "Panel_DifficultyPopup", "Prefab/Popup/Panel_DifficultyPopup",new Vector3(0,900,0),new Vector3(1f,1f,1f));
		
		TweenPosition tweenPos = popup.GetComponent<TweenPosition>();
		tweenPos.enabled = true; 
		commonScreenObject.tweenPosition(tweenPos,new Vector3(0f,2000f,0f),new Vector3(0,0,0),1f);
		showBlackMask();
	}
	
	public void closeDifficultyPopup(){
		commonScreenObject.destroyPrefabImmediate(GameObject.Find("Panel_DifficultyPopup"));
		hideBlackMask();
	}
	
	/// <summary>
	/// The five triggered-tutorial overlays share one pattern: black mask, panel on the front
	/// anchor, slide from y=2000, then the type and panel are handed to
	/// TriggeredTutorialController. That controller must already exist, since it is not created
	/// here.
	/// </summary>
	public void showBlindTutorialOverlay(TriggeredTutorialType tutType){
		showBlackMask();
		GameObject popup = commonScreenObject.createPrefab(GameObject.Find("Anchor_front"), "Panel_BlindTutorial", "Prefab/Tutorial/Panel_BlindTutorial",new Vector3(0,900,0),new Vector3(1,1,1));
        TweenPosition tweenPos = popup.GetComponent<TweenPosition>();
        tweenPos.enabled = true; 
        commonScreenObject.tweenPosition(tweenPos,new Vector3(0f,2000f,0f),new Vector3(0,0,0),1f);
		
		GameObject controller = GameObject.Find("TriggeredTutorialController");
		controller.GetComponent<TriggeredTutorialController>().setReference(tutType, popup);
	}
	
	public void closeBlindTutorialOverlay(){
		commonScreenObject.destroyPrefabImmediate(GameObject.Find("Panel_BlindTutorial"));
		hideBlackMask();
	}
	
	public void showBurntTutorialOverlay(TriggeredTutorialType tutType){
		showBlackMask();
		GameObject popup = commonScreenObject.createPrefab(GameObject.Find("Anchor_front"), "Panel_BurntTutorial", "Prefab/Tutorial/Panel_BurntTutorial",new Vector3(0,900,0),new Vector3(1,1,1));
        TweenPosition tweenPos = popup.GetComponent<TweenPosition>();
        tweenPos.enabled = true; 
        commonScreenObject.tweenPosition(tweenPos,new Vector3(0f,2000f,0f),new Vector3(0,0,0),1f);
		
		// Same hand-off as the blind overlay. The close methods remove only the panel and the
		// mask, leaving the controller.
		GameObject controller = GameObject.Find("TriggeredTutorialController");
		controller.GetComponent<TriggeredTutorialController>().setReference(tutType, popup);
	}
	
	public void closeBurntTutorialOverlay(){
		commonScreenObject.destroyPrefabImmediate(GameObject.Find("Panel_BurntTutorial"));
		hideBlackMask();
	}
	
	public void showDisableTutorialOverlay(TriggeredTutorialType tutType){
		showBlackMask();
		GameObject popup = commonScreenObject.createPrefab(GameObject.Find("Anchor_front"), "Panel_DisableTutorial", "Prefab/Tutorial/Panel_DisableTutorial",new Vector3(0,900,0),new Vector3(1,1,1));
        TweenPosition tweenPos = popup.GetComponent<TweenPosition>();
        tweenPos.enabled = true; 
        commonScreenObject.tweenPosition(tweenPos,new Vector3(0f,2000f,0f),new Vector3(0,0,0),1f);
		
		GameObject controller = GameObject.Find("TriggeredTutorialController");
		controller.GetComponent<TriggeredTutorialController>().setReference(tutType, popup);
	}
	
	public void closeDisableTutorialOverlay(){
		commonScreenObject.destroyPrefabImmediate(GameObject.Find("Panel_DisableTutorial"));
		hideBlackMask();
	}
	
	public void showFrozenTutorialOverlay(TriggeredTutorialType tutType){
		showBlackMask();
		GameObject popup = commonScreenObject.createPrefab(GameObject.Find("Anchor_front"), "Panel_FrozenTutorial", "Prefab/Tutorial/Panel_FrozenTutorial",new Vector3(0,900,0),new Vector3(1,1,1));
        TweenPosition tweenPos = popup.GetComponent<TweenPosition>();
        tweenPos.enabled = true; 
        commonScreenObject.tweenPosition(tweenPos,new Vector3(0f,2000f,0f),new Vector3(0,0,0),1f);
		
		GameObject controller = GameObject.Find("TriggeredTutorialController");
		controller.GetComponent<TriggeredTutorialController>().setReference(tutType, popup);
	}
	
	public void closeFrozenTutorialOverlay(){
		commonScreenObject.destroyPrefabImmediate(GameObject.Find("Panel_FrozenTutorial"));
		hideBlackMask();
	}
	
	
	public void showVineTutorialOverlay(TriggeredTutorialType tutType){
		showBlackMask();
		GameObject popup = commonScreenObject.createPrefab(GameObject.Find("Anchor_front"), "Panel_VineTutorial", "Prefab/Tutorial/Panel_VineTutorial",new Vector3(0,900,0),new Vector3(1,1,1));
        TweenPosition tweenPos = popup.GetComponent<TweenPosition>();
        tweenPos.enabled = true; 
        commonScreenObject.tweenPosition(tweenPos,new Vector3(0f,2000f,0f),new Vector3(0,0,0),1f);
		
		GameObject controller = GameObject.Find("TriggeredTutorialController");
		controller.GetComponent<TriggeredTutorialController>().setReference(tutType, popup);
	}
	
	public void closeVineTutorialOverlay(){
		commonScreenObject.destroyPrefabImmediate(GameObject.Find("Panel_VineTutorial"));
		hideBlackMask();
	}


	/// <summary>
	/// First announcement display: creates AnnouncementController and passes it the JSON.
	/// showWebviewPopup and closeWebviewPopup later reuse that controller, so this must run first.
	/// </summary>
	public void showFirstWebviewPopup(string JSONstring){
		GameObject popup = commonScreenObject.createPrefab(GameObject.Find("Anchor_front"),"Panel_WebviewPopup","Prefab/Popup/Panel_WebviewPopup",new Vector3(0,900,0),new Vector3(1f,1f,1f));
		commonScreenObject.createPrefab(GameObject.Find("Panel_Manager"),"AnnouncementController","Prefab/Controller/AnnouncementController",new Vector3(0,0,0),new Vector3(1f,1f,1f));

		TweenPosition tweenPos = popup.GetComponent<TweenPosition>();
		tweenPos.enabled = true;
		commonScreenObject.tweenPosition(tweenPos,new Vector3(0,2000,0),new Vector3(0,0,0),1,null,"");
		
		GameObject.Find("AnnouncementController").GetComponent<AnnouncementController>().showWebview(JSONstring);
		showBlackMask();
	}
	
	public void showWebviewPopup(){
		GameObject popup = commonScreenObject.createPrefab(GameObject.Find("Anchor_front"),"Panel_WebviewPopup","Prefab/Popup/Panel_WebviewPopup",new Vector3(0,900,0),new Vector3(1f,1f,1f));

		TweenPosition tweenPos = popup.GetComponent<TweenPosition>();
		tweenPos.enabled = true;
		commonScreenObject.tweenPosition(tweenPos,new Vector3(0,2000,0),new Vector3(0,0,0),1,null,"");

		TweenPosition tweenPos2 = popup.GetComponent<TweenPosition>();
		tweenPos2.enabled = true;
		
		GameObject.Find("AnnouncementController").GetComponent<AnnouncementController>().showWebview();
		showBlackMask();
	}
	
	public void closeWebviewPopup(){
		// closeWebview reports whether more content is waiting. If so, the same panel shows it.
		// Otherwise panel, mask and controller go, and the daily login info is fetched unless it
		// was already shown.
		bool bShowPopup = GameObject.Find("AnnouncementController").GetComponent<AnnouncementController>().closeWebview();
		if (bShowPopup){
			GameObject.Find("AnnouncementController").GetComponent<AnnouncementController>().showWebview();
		}else{
			commonScreenObject.destroyPrefabImmediate(GameObject.Find("Panel_WebviewPopup"));
			hideBlackMask();
			commonScreenObject.destroyPrefabImmediate(GameObject.Find("AnnouncementController"));
			// DailyLoginController must exist here, because it is looked up but never created in
			// this class.
			bool firstCheckDaily = GameObject.Find("DailyLoginController").GetComponent<DailyLoginController>().getDailyLoginShowed();
			if (!firstCheckDaily){
				GameObject.Find("DailyLoginController").GetComponent<DailyLoginController>().getDailyLoginInfo();
			}
		}
	}
	
	/// <summary>
	/// Defaults to the shard page. The mall controller loads the requested page after popup and
	/// mask are set up, and opening the mystery box page at the MysteryBoxOpen step advances the
	/// tutorial.
	/// </summary>
	public void showItemMallPopup(MallContentType type = MallContentType.MallContentTypeShard){
		GameObject popup = commonScreenObject.createPrefab(GameObject.Find("Anchor_front"), "Panel_ItemMallPopup", "Prefab/Popup/ItemMall/Panel_ItemMallPopup",new Vector3(0,900,0),new Vector3(1f,1f,1f));
		GameObject controller = commonScreenObject.createPrefab(GameObject.Find("Panel_Manager"),"ItemMallController","Prefab/Controller/ItemMallController",new Vector3(0,0,0),new Vector3(1f,1f,1f));
		
		TweenPosition tweenPos = popup.GetComponent<TweenPosition>();
		tweenPos.enabled = true; 
		commonScreenObject.tweenPosition(tweenPos,new Vector3(0f,2000f,0f),new Vector3(0,0,0),1f);
		showBlackMask();
		controller.GetComponent<ItemMallController>().LoadContent(type);
		
		if(type == MallContentType.MallContentTypeMysteryBox && game.getPlayer().getTutorialProgressStatus() == TutorialProgressStatus.kTutorialProgressStatusMysteryBoxOpen){
			startBubbleTutorial(game.getPlayer().getTutorialProgressStatus());
		}
		
		Invoke("hidePreviewAnimation",0.2f);
	}
	
	/// <summary>
	/// Restores the preview animation that showItemMallPopup stopped.
	/// </summary>
	public void closeItemMallPopup(){
		commonScreenObject.destroyPrefabImmediate(GameObject.Find("Panel_ItemMallPopup"));
		commonScreenObject.destroyPrefabImmediate(GameObject.Find("ItemMallController"));
		hideBlackMask();
		
		showPreviewAnimation();
	}
	
	public void showDailyEventPopup(){
		GameObject popup = commonScreenObject.createPrefab(GameObject.Find("Anchor_front"), "Panel_DailyEventPopup", "Prefab/Popup/Panel_DailyEventPopup",new Vector3(0,900,0),new Vector3(1f,1f,1f));
		GameObject controller = commonScreenObject.createPrefab(GameObject.Find("Panel_Manager"),"DailyEventController","Prefab/Controller/DailyEventController",new Vector3(0,0,0),new Vector3(1f,1f,1f));
		
		TweenPosition tweenPos = popup.GetComponent<TweenPosition>();
		tweenPos.enabled = true; 
		commonScreenObject.tweenPosition(tweenPos,new Vector3(0f,2000f,0f),new Vector3(0,0,0),1f);
		showBlackMask();
	}
	
	public void closeDailyEventPopup(){
		commonScreenObject.destroyPrefabImmediate(GameObject.Find("Panel_DailyEventPopup"));
		commonScreenObject.destroyPrefabImmediate(GameObject.Find("DailyEventController"));
		hideBlackMask();
	}
	
	/// <summary>
	/// The inbox asks its controller to download its contents as soon as the popup is placed.
	/// </summary>
	public void showInboxPopup(){
		GameObject popup = commonScreenObject.createPrefab(GameObject.Find("Anchor_front"), "Panel_InboxPopup", "Prefab/Popup/Inbox/Panel_InboxPopup",new Vector3(0,900,0),new Vector3(1f,1f,1f));
		GameObject controller = commonScreenObject.createPrefab(GameObject.Find("Panel_Manager"),"InboxController","Prefab/Controller/InboxController",new Vector3(0,0,0),new Vector3(1f,1f,1f));
		
		TweenPosition tweenPos = popup.GetComponent<TweenPosition>();
		tweenPos.enabled = true; 
		commonScreenObject.tweenPosition(tweenPos,new Vector3(0f,2000f,0f),new Vector3(0,0,0),1f);
		showBlackMask();
		controller.GetComponent<InboxController>().sendDownloadInbox();
		
		Invoke("hidePreviewAnimation",0.2f);
	}
	
	public void closeInboxPopup(){
		commonScreenObject.destroyPrefabImmediate(GameObject.Find("Panel_InboxPopup"));
		commonScreenObject.destroyPrefabImmediate(GameObject.Find("InboxController"));
		hideBlackMask();

		showPreviewAnimation();
	}
	
	/// <summary>
	/// Also creates an AssetDownloadCSVReader beside the social controller. closeSocialPopup
	/// removes all three objects.
	/// </summary>
	public void showSocialPopup(){
		GameObject popup = null;
		
		popup = commonScreenObject.createPrefab(GameObject.Find("Anchor_front"), "Panel_SocialPopup", "Prefab/Popup/Social/Panel_SocialPopup",new Vector3(0,900,0),new Vector3(1f,1f,1f));
		commonScreenObject.createPrefab(GameObject.Find("Panel_Manager"),"AssetDownloadCSVReader","Prefab/CSV/AssetDownloadCSVReader",new Vector3(0,0,0),new Vector3(1f,1f,1f));
		commonScreenObject.createPrefab(GameObject.Find("Panel_Manager"),"SocialPopupController","Prefab/Controller/SocialPopupController",new Vector3(0,0,0),new Vector3(1f,1f,1f));
		
		TweenPosition tweenPos = popup.GetComponent<TweenPosition>();
		tweenPos.enabled = true; 
		commonScreenObject.tweenPosition(tweenPos,new Vector3(0f,2000f,0f),new Vector3(0,0,0),1f);
		showBlackMask();
	}
	
	public void closeSocialPopup(){
		commonScreenObject.destroyPrefabImmediate(GameObject.Find("Panel_SocialPopup"));
		commonScreenObject.destroyPrefabImmediate(GameObject.Find("AssetDownloadCSVReader"));
		commonScreenObject.destroyPrefabImmediate(GameObject.Find("SocialPopupController"));
		hideBlackMask();
	}
	
	/// <summary>
	/// Placed on frontFront at 1.5 scale. The tween names the new controller and
	/// startAnimateMysteryBox for its end. At progress MysteryBoxOpen2 the tutorial bubble and its
	/// objects are removed while the box is shown.
	/// </summary>
	public void showMysteryBoxPopup(string JSONstring, bool openMultiple = false){
		GameObject popup = commonScreenObject.createPrefab(GameObject.Find("Anchor_frontFront"),"Panel_MysteryBoxPopup","Prefab/Popup/MysteryBox/Panel_MysteryBoxPopup",new Vector3(0,900,0),new Vector3(1.5f,1.5f,1.5f));
		GameObject controller = commonScreenObject.createPrefab(GameObject.Find("Panel_Manager"),"MysteryBoxPopupController","Prefab/Controller/MysteryBoxPopupController",new Vector3(0,0,0),new Vector3(1f,1f,1f));
		
		TweenPosition tweenPos = popup.GetComponent<TweenPosition>();
		tweenPos.enabled = true;
		commonScreenObject.tweenPosition(tweenPos,new Vector3(0f,2000f,0f),new Vector3(0,0,0),1f,controller,"startAnimateMysteryBox");
		showBlackMaskPopUp();
		controller.GetComponent<MysteryBoxPopupController>().loadContent(JSONstring,openMultiple);
		
		if(game.getPlayer().getTutorialProgressStatus() == TutorialProgressStatus.kTutorialProgressStatusMysteryBoxOpen2){
			TutorialController tutControllerMysteryBox3 = GameObject.Find("TutorialController").GetComponent<TutorialController>();
			tutControllerMysteryBox3.destroyBubbleDialogue();
			tutControllerMysteryBox3.destroyAllObject();
		}
		
	}
	
	public void closeMysteryBoxPopup(){
		commonScreenObject.destroyPrefabImmediate(GameObject.Find("Panel_MysteryBoxPopup"));
		commonScreenObject.destroyPrefabImmediate(GameObject.Find("MysteryBoxPopupController"));
		
		// While the tutorial is still at MysteryBoxOpen2, closing the box moves the tutorial on
		// and the popup mask stays up. Otherwise the mask is hidden.
		if(game.getPlayer().getTutorialProgressStatus() == TutorialProgressStatus.kTutorialProgressStatusMysteryBoxOpen2){
			startBubbleTutorial(game.getPlayer().getTutorialProgressStatus());
		}else{
			hideBlackMaskPopUp();
		}
	}
	
	public void showMysteryBoxInfoPopup(string JSONString){
		// The controller object is named MysteryInfoPopupController, but the component fetched
		// from it is MysteryInfoController.
		GameObject popup = commonScreenObject.createPrefab(GameObject.Find("Anchor_frontFront"),"Panel_MysteryInfoPopup","Prefab/Popup/MysteryBox/Panel_MysteryInfoPopup",new Vector3(0,900,0),new Vector3(0.8f,0.8f,0.8f));
		GameObject controller = commonScreenObject.createPrefab(GameObject.Find("Panel_Manager"),"MysteryInfoPopupController","Prefab/Controller/MysteryInfoPopupController",new Vector3(0,0,0),new Vector3(1f,1f,1f));
		
		TweenPosition tweenPos = popup.GetComponent<TweenPosition>();
		tweenPos.enabled = true;
		commonScreenObject.tweenPosition(tweenPos,new Vector3(0f,2000f,0f),new Vector3(0,0,0),1f);
		controller.GetComponent<MysteryInfoController>().setContent(JSONString);
		showBlackMaskPopUp();
	}
	
	public void closeMysteryBoxInfoPopup(){
		commonScreenObject.destroyPrefabImmediate(GameObject.Find("Panel_MysteryInfoPopup"));
		commonScreenObject.destroyPrefabImmediate(GameObject.Find("MysteryInfoPopupController"));
		hideBlackMaskPopUp();
	}
	
	/// <summary>
	/// No controller is created here, so DailyLoginController must already exist. Its text is set
	/// before the slide, and its animateTick is named for the end of the tween.
	/// </summary>
	public void showDailyLoginPopup(){
		GameObject popup = commonScreenObject.createPrefab(GameObject.Find("Anchor_front"), "Panel_DailyLoginPopup", "Prefab/Popup/Panel_DailyLoginPopup",new Vector3(0,900,0),new Vector3(1f,1f,1f));
		GameObject.Find("DailyLoginController").GetComponent<DailyLoginController>().setText();
		
		TweenPosition tweenPos = popup.GetComponent<TweenPosition>();
		tweenPos.enabled = true; 
		commonScreenObject.tweenPosition(tweenPos,new Vector3(0f,2000f,0f),new Vector3(0,0,0),1f,GameObject.Find("DailyLoginController"),"animateTick");
		showBlackMask();
	}
	
	public void closeDailyLoginPopup(){
		commonScreenObject.destroyPrefabImmediate(GameObject.Find("Panel_DailyLoginPopup"));
		hideBlackMask();
		//Only if id is empty and daily login is popupped, will call this.
		if(game.getPlayer().getSocialId().Equals("-1") && PlayerPrefs.GetInt("socialFirstTimeCheck",-1) == 1  && Constants.LANGUAGE != LanguageType.kLanguageTypeArabic){
			// Example: on the first close the flag is unset (-1), so no social popup shows and the
			// flag becomes 1. A later close with social id "-1" and a non-Arabic language then
			// shows the social popup.
			showSocialPopup();
		}
		
		//this must be the last statement due to social person will check.
		if(PlayerPrefs.GetInt("socialFirstTimeCheck",-1) != 1){
			PlayerPrefs.SetInt("socialFirstTimeCheck",1);
		}
	}
	
	public void showRequestManaPopup(){
		// Request mana brings its own ItemMallController, and closeRequestManaPopup removes it.
		// While it exists, closeGeneralPopup does not restart the preview animation.
		GameObject popup = commonScreenObject.createPrefab(GameObject.Find("Anchor_front"), "Panel_RequestManaPopup", "Prefab/Popup/RequestMana/Panel_RequestManaPopup",new Vector3(0,0,0),new Vector3(1f,1f,1f));
		commonScreenObject.createPrefab(GameObject.Find("Panel_Manager"),"RequestManaPopupController","Prefab/Controller/RequestManaPopupController",new Vector3(0,0,0),new Vector3(1f,1f,1f));
		commonScreenObject.createPrefab(GameObject.Find("Panel_Manager"),"ItemMallController","Prefab/Controller/ItemMallController",new Vector3(0,0,0),new Vector3(1f,1f,1f));
		
		TweenPosition tweenPos = popup.GetComponent<TweenPosition>();
		tweenPos.enabled = true; 
		commonScreenObject.tweenPosition(tweenPos,new Vector3(0f,2000f,0f),new Vector3(0,0,0),1f);
		showBlackMask();
	}
	
	public void closeRequestManaPopup(){
		commonScreenObject.destroyPrefabImmediate(GameObject.Find("Panel_RequestManaPopup"));
		commonScreenObject.destroyPrefabImmediate(GameObject.Find("RequestManaPopupController"));
		commonScreenObject.destroyPrefabImmediate(GameObject.Find("ItemMallController"));
		hideBlackMask();
	}
	
	public void showInvitePopup(){
		// A social id of "-1" sends the player to the social popup instead of the invite popup. C#
		// string == compares values, not references.
		if(game.getPlayer().getSocialId() == "-1"){
			showSocialPopup();
		}else{
			GameObject popup = commonScreenObject.createPrefab(GameObject.Find("Anchor_front"), "Panel_InvitePopup", "Prefab/Popup/Invite/Panel_InvitePopup",new Vector3(0,0,0),new Vector3(1f,1f,1f));
			commonScreenObject.createPrefab(GameObject.Find("Panel_Manager"),"InviteFriendsController","Prefab/Controller/InviteFriendsController",new Vector3(0,0,0),new Vector3(1f,1f,1f));
		
			TweenPosition tweenPos = popup.GetComponent<TweenPosition>();
			tweenPos.enabled = true; 
			commonScreenObject.tweenPosition(tweenPos,new Vector3(0f,2000f,0f),new Vector3(0,0,0),1f);
			showBlackMask();
		}
	}
	
	public void closeInvitePopup(){
		commonScreenObject.destroyPrefabImmediate(GameObject.Find("Panel_InvitePopup"));
		commonScreenObject.destroyPrefabImmediate(GameObject.Find("InviteFriendsController"));
		hideBlackMask();
	}
	
	public void showPromoCodePopup(){
		GameObject popup = commonScreenObject.createPrefab(GameObject.Find("Anchor_front"), "Panel_PromoCodePopup", "Prefab/Popup/Promocode/Panel_PromoCodePopup",new Vector3(0,900,0),new Vector3(1f,1f,1f));
		commonScreenObject.createPrefab(GameObject.Find("Panel_Manager"),"PromoCodePopupController","Prefab/Controller/PromoCodePopupController",new Vector3(0,0,0),new Vector3(1f,1f,1f));
		
		TweenPosition tweenPos = popup.GetComponent<TweenPosition>();
		tweenPos.enabled = true; 
		commonScreenObject.tweenPosition(tweenPos,new Vector3(0f,2000f,0f),new Vector3(0,0,0),1f);
		showBlackMask();
	}
	
	public void closePromoCodePopup(){
		commonScreenObject.destroyPrefabImmediate(GameObject.Find("Panel_PromoCodePopup"));
		commonScreenObject.destroyPrefabImmediate(GameObject.Find("PromoCodePopupController"));
		hideBlackMask();
		// Closing a promo code popup resumes the unlock queue, since that popup is one of the
		// queued types startUnlockPopUp shows.
		startUnlockPopUp();
	}
	
	public void showGeneralPopup(GeneralPopupType type, string displayText = null,string popupToClose = null,int mallRefID = 0){
		// Any previous general popup is removed first, so at most one exists. This also lowers the
		// popup mask, which is raised again below.
		closeGeneralPopup();
		
		GameObject popup = commonScreenObject.createPrefab(GameObject.Find("Anchor_frontFront"), "Panel_GeneralPopup", "Prefab/Popup/Panel_GeneralPopup",new Vector3(0,0,0),new Vector3(1f,1f,1f));
		GameObject controller = commonScreenObject.createPrefab(GameObject.Find("Panel_Manager"),"GeneralPopupController","Prefab/Controller/GeneralPopupController",new Vector3(0,0,0),new Vector3(1f,1f,1f));
		
		// For the shard type a CSV reader is created and its replaceTextInChildren is run on the
		// new popup.
		if(type == GeneralPopupType.GeneralPopupTypeShard){
			commonScreenObject.createPrefab(GameObject.Find("Panel_Manager"),"AssetDownloadCSVReader","Prefab/CSV/AssetDownloadCSVReader",new Vector3(0,0,0),new Vector3(1f,1f,1f));
			GameObject.Find("AssetDownloadCSVReader").GetComponent<AssetDownloadCSVReader>().replaceTextInChildren(popup);
		}
		
		TweenPosition tweenPos = popup.GetComponent<TweenPosition>();
		tweenPos.enabled = true; 
		commonScreenObject.tweenPosition(tweenPos,new Vector3(0f,2000f,0f),new Vector3(0,0,0),1f);
		showBlackMaskPopUp();
		controller.GetComponent<GeneralPopupController>().showPopup(type,displayText,popupToClose,mallRefID); 
		Invoke("hidePreviewAnimation",0.2f);
	}
	
	public void closeGeneralPopup(){
		commonScreenObject.destroyPrefabImmediate(GameObject.Find("Panel_GeneralPopup"));
		commonScreenObject.destroyPrefabImmediate(GameObject.Find("GeneralPopupController"));
		hideBlackMaskPopUp();
		// The preview animation restarts only when customize exists and no mall or inbox
		// controller is still open, because those popups stopped it and restore it on their own
		// close.
		GameObject scriptGameObject = GameObject.Find("CustomizeController");
		if(scriptGameObject != null){
			GameObject panelMallGameObject = GameObject.Find("ItemMallController");
			GameObject panelInboxGameObject = GameObject.Find("InboxController");
			if(panelMallGameObject == null && panelInboxGameObject == null){
				scriptGameObject.GetComponent<CustomizeController>().showAnimation();
			}
		}
	}
	
	/// <summary>
	/// Fades the full-screen mask from 0 to 0.7 alpha over 1 s and enables its BoxCollider so
	/// clicks under it are caught. Does nothing without an active object named blackmask.
	/// </summary>
	private void showBlackMask(){
		GameObject blackmask = GameObject.Find("blackmask");
		if(blackmask != null){
			TweenAlpha blackmask_tween = blackmask.GetComponent<TweenAlpha>();
			blackmask_tween.enabled = true;
			commonScreenObject.tweenAlpha(blackmask_tween,0f,0.7f,1f);
			blackmask.GetComponent<BoxCollider>().enabled = true; 
		}
	}
	
	/// <summary>
	/// Fades the mask from 0.7 back to 0 over 1 s and turns its collider off so clicks pass through
	/// again.
	/// </summary>
	private void hideBlackMask(){
		GameObject blackmask = GameObject.Find("blackmask");
		if(blackmask != null){
			TweenAlpha blackmask_tween = blackmask.GetComponent<TweenAlpha>();
			blackmask_tween.enabled = true;
			commonScreenObject.tweenAlpha(blackmask_tween,0.7f,0f,1f);
			blackmask.GetComponent<BoxCollider>().enabled = false; 
		}
	}
	
	/// <summary>
	/// Same as showBlackMask but on the separate blackmask_popup object, so popup masking can be
	/// raised and lowered independently of the screen mask.
	/// </summary>
	private void showBlackMaskPopUp(){
		GameObject blackmask = GameObject.Find("blackmask_popup");
		if(blackmask != null){
			TweenAlpha blackmask_tween = blackmask.GetComponent<TweenAlpha>();
			blackmask_tween.enabled = true;
			commonScreenObject.tweenAlpha(blackmask_tween,0f,0.7f,1f);
			blackmask.GetComponent<BoxCollider>().enabled = true; 
		}
	}
	
	/// <summary>
	/// The click blocker collider_popup fades only between 0 and 0.1 alpha, so it stays nearly
	/// invisible. Hiding is skipped when it is already at alpha 0.
	/// </summary>
	public void hideColliderPopUp(){
		GameObject hideClickBox = GameObject.Find("collider_popup");
		if(hideClickBox != null && hideClickBox.GetComponent<UISprite>().alpha != 0f){
			TweenAlpha blackmask_tween = hideClickBox.GetComponent<TweenAlpha>();
			blackmask_tween.enabled = true;
			commonScreenObject.tweenAlpha(blackmask_tween,0.1f,0f,1f);
			hideClickBox.GetComponent<BoxCollider>().enabled = false; 
		}
	}
	
	public void showColliderPopUp(){
		GameObject hideClickBox = GameObject.Find("collider_popup");
		if(hideClickBox != null){
			TweenAlpha blackmask_tween = hideClickBox.GetComponent<TweenAlpha>();
			blackmask_tween.enabled = true;
			commonScreenObject.tweenAlpha(blackmask_tween,0f,0.1f,1f);
			hideClickBox.GetComponent<BoxCollider>().enabled = true;
		}
	}
	
	/// <summary>
	/// Skips when alpha is already 0, so a repeated hide (closeGeneralPopup runs at the start of
	/// every showGeneralPopup) does not start another 0.7-to-0 fade on a hidden mask.
	/// </summary>
	public void hideBlackMaskPopUp(){
		GameObject blackmask = GameObject.Find("blackmask_popup");
		if(blackmask != null && blackmask.GetComponent<UISprite>().alpha != 0f){
			TweenAlpha blackmask_tween = blackmask.GetComponent<TweenAlpha>();
			blackmask_tween.enabled = true;
			commonScreenObject.tweenAlpha(blackmask_tween,0.7f,0f,1f);
			blackmask.GetComponent<BoxCollider>().enabled = false; 
		}
	}
	
	/// <summary>
	/// The preview helpers act on CustomizeController when present and do nothing otherwise.
	/// hidePreviewAnimation is reached through Invoke by its name.
	/// </summary>
	private void showPreviewAnimation(){
		GameObject scriptGameObject = GameObject.Find("CustomizeController");
		if(scriptGameObject != null){
			scriptGameObject.GetComponent<CustomizeController>().showAnimation();
		}
	}
	
	private void hidePreviewAnimation(){
		GameObject scriptGameObject = GameObject.Find("CustomizeController");
		if(scriptGameObject != null){
			scriptGameObject.GetComponent<CustomizeController>().hideAnimation();
		}
	}
	#region mall content
	//mall content
	public void loadShardContent(){
		// Shard content adds a loading container too, and destroyShardContent removes both. These
		// load methods need an active mallContent object as parent.
		commonScreenObject.createPrefab(GameObject.Find("mallContent"), "shardCon", "Prefab/Popup/ItemMall/shardCon",new Vector3(0,0,0),new Vector3(1f,1f,1f));
		commonScreenObject.createPrefab(GameObject.Find("mallContent"), "loadingCon", "Prefab/Popup/ItemMall/loadingCon",new Vector3(0,0,0),new Vector3(1f,1f,1f));
	}
	
	private void destroyShardContent(){
		commonScreenObject.destroyPrefabImmediate(GameObject.Find("shardCon"));
		commonScreenObject.destroyPrefabImmediate(GameObject.Find("loadingCon"));
	}
	
	public void loadZelContent(){
		commonScreenObject.createPrefab(GameObject.Find("mallContent"), "zelCon", "Prefab/Popup/ItemMall/zelCon",new Vector3(0,0,0),new Vector3(1f,1f,1f));
	}
	
	private void destroyZelContent(){
		commonScreenObject.destroyPrefabImmediate(GameObject.Find("zelCon"));
	}
	
	public void loadManaContent(){
		commonScreenObject.createPrefab(GameObject.Find("mallContent"), "manaCon", "Prefab/Popup/ItemMall/manaCon",new Vector3(0,0,0),new Vector3(1f,1f,1f));
	}
	
	private void destroyManaContent(){
		commonScreenObject.destroyPrefabImmediate(GameObject.Find("manaCon"));
	}
	
	public void loadMysteryBoxContent(){
		commonScreenObject.createPrefab(GameObject.Find("mallContent"), "MysteryBoxCon", "Prefab/Popup/ItemMall/MysteryBoxCon",new Vector3(0,0,0),new Vector3(1f,1f,1f));
	}
	
	private void destroyMysteryBoxContent(){
		commonScreenObject.destroyPrefabImmediate(GameObject.Find("MysteryBoxCon"));
	}
	
	/// <summary>
	/// Removes the shard, loading, zel, mana and mystery box containers.
	/// </summary>
	public void destoryAllMallContent(){
		destroyShardContent();
		destroyZelContent();
		destroyManaContent();
		destroyMysteryBoxContent();
	}
	#endregion
	//TWEENER
	//------------------------------------------------------------------------------------------------------
	private void destroyUnlockSuitPopUpComplete(){
		// The Complete methods are named in the tweenPosition calls of the close methods and run
		// when the slide-out ends, removing controller and panel together.
		commonScreenObject.destroyPrefabImmediate(GameObject.Find("SuitUnlockController"));
		commonScreenObject.destroyPrefabImmediate(GameObject.Find("Panel_PopUpUnlockSuit"));
	}
	
	private void destroyUnlockSpiritPopUpComplete(){
		commonScreenObject.destroyPrefabImmediate(GameObject.Find("SpiritUnlockController"));
		commonScreenObject.destroyPrefabImmediate(GameObject.Find("Panel_PopUpUnlockSpirit"));
	}
	
	private void destroyUnlockMountPopUpComplete(){
		commonScreenObject.destroyPrefabImmediate(GameObject.Find("MountUnlockController"));
		commonScreenObject.destroyPrefabImmediate(GameObject.Find("Panel_PopUpUnlockMount"));
	}
	
	private void destroyUnlockPetPopUpComplete(){
		commonScreenObject.destroyPrefabImmediate(GameObject.Find("PetUnlockController"));
		commonScreenObject.destroyPrefabImmediate(GameObject.Find("Panel_PopUpUnlockPet"));
	}
	
	private void destroyMedalPopUpComplete(){
		commonScreenObject.destroyPrefabImmediate(GameObject.Find("MedalPopUpController"));
		commonScreenObject.destroyPrefabImmediate(GameObject.Find("Panel_MedalPopUp"));
	}
	
	private void destroyUnlockIslandPopUpComplete(){
		commonScreenObject.destroyPrefabImmediate(GameObject.Find("IslandUnlockController"));
		commonScreenObject.destroyPrefabImmediate(GameObject.Find("Panel_PopUpUnlockIsland"));
	}
	
	/// <summary>
	/// startUnlockPopUp also calls this directly to clear the quest popup without animation.
	/// </summary>
	private void destroyCompleteQuestComplete(){
		commonScreenObject.destroyPrefabImmediate(GameObject.Find("CompleteQuestController"));
		commonScreenObject.destroyPrefabImmediate(GameObject.Find("Panel_PopUpCompleteQuest"));
	}
	
	private void destroySpiritUpgradeComplete(){
		commonScreenObject.destroyPrefabImmediate(GameObject.Find("SpiritUpgradeController"));
		commonScreenObject.destroyPrefabImmediate(GameObject.Find("Panel_SpiritUpgrade"));
	}
	
	private void destroySpiritUpgradeLevelUpComplete(){
		commonScreenObject.destroyPrefabImmediate(GameObject.Find("SpiritUpgradeLevelUpController"));
		commonScreenObject.destroyPrefabImmediate(GameObject.Find("Panel_SpiritUpgradeLevelUp"));
		
		// Going back from level-up: the hidden upgrade panel is shown again and its controller
		// refreshes the stats. SpiritUpgradeController must still exist.
		GameObject panelSpiritUpgrade = GameObject.Find("Panel_SpiritUpgrade");
		commonScreenObject.showImage(panelSpiritUpgrade,true);
		GameObject.Find("SpiritUpgradeController").GetComponent<SpiritUpgradeController>().updateScreenSpiritStatAfterUpgrade();
		
		// At SpiritUpgrade2 this ends the spirit tutorial through startBubbleTutorial, which
		// closes these screens and reopens customize.
		if(game.getPlayer().getTutorialProgressStatus() == TutorialProgressStatus.kTutorialProgressStatusSpiritUpgrade2){
			startBubbleTutorial(game.getPlayer().getTutorialProgressStatus());
		}
	}
	
	private void destroyPowerUpSelectComplete(){
		commonScreenObject.destroyPrefabImmediate(GameObject.Find("Panel_PowerUpSelect"));
		commonScreenObject.destroyPrefabImmediate(GameObject.Find("Panel_PowerUpSelectItem"));
		commonScreenObject.destroyPrefabImmediate(GameObject.Find("PowerUpSelectController"));
	}
	
	//OTHERS
	//------------------------------------------------------------------------------------------------------
	public void finishBattleTutorial(){
		// Resets the player after the battle tutorial: spirits are cleared, the pet is removed, a
		// fixed mount and suit from game data are added, and region, area and quest selection are
		// set to 0. Then the battle loading screen starts.
		Player player = game.getPlayer();
		GameData gameData = game.getGameData();
		player.clearSpirit();
		player.removePet();
		player.addMountByObject(gameData.getMountByRefId("1000"));
		player.addSuitByObject(gameData.getSuitByRefId("50000"));
		player.setSelectedRegionIndex(0);
		player.setSelectedAreaIndex(0);
		player.setSelectedQuestIndex(0);
		startLoading(LoadingType.kLoadingTypeBattle);
	}
}
