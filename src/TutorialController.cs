/*
 * Runs a scripted tutorial on top of the live game by drawing speech bubbles and highlighted
 * copies of controls into the object named Panel_Tutorial. A caller hands showBubbleDialogue a
 * list of Dialogue entries, and showNextDialogue shows and removes the head entry each time it is
 * called. After each bubble it calls checkDialogueBehaviour, which may add or remove overlay
 * objects and record a new tutorial progress status on the player. Overlays are created by name
 * and later found again with GameObject.Find, so names must stay unique and match between each
 * create and destroy pair. When the list runs out, the battle is resumed, every overlay is removed
 * and the ViewController tears the tutorial down.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Holds only the pending dialogue list and the current bubble; every other overlay is looked up by
/// name when it is needed.
/// </summary>
public class TutorialController : MonoBehaviour {
	private AudioController audioController;
	private Game game;
	private CommonScreenObject commonScreenObject;
	/// <summary>
	/// The bubble now on screen; showNextDialogue destroys it before making the next one, so at
	/// most one bubble tracked here exists.
	/// </summary>
	GameObject bubbleObj;
	/// <summary>
	/// The caller's own list, not a copy; showNextDialogue removes entries from it as they are
	/// shown.
	/// </summary>
	private List<Dialogue> dialogueArray;

	/// <summary>
	/// Looks up the three shared scene objects by name, so they must exist when this component
	/// wakes.
	/// </summary>
	private void Awake()
	{
		audioController = GameObject.Find("AudioController").GetComponent<AudioController>();
		game = GameObject.Find("Game").GetComponent<Game>();
		commonScreenObject = GameObject.Find("CommonScreenObject").GetComponent<CommonScreenObject>();
	}
	
	// Update is called once per frame
	void Update () {
	
	}


	/// <summary>
	/// Stores the list and shows its first entry straight away; later entries appear only on
	/// further showNextDialogue calls.
	/// </summary>
	public void showBubbleDialogue(List<Dialogue> aDialogueArray){
		dialogueArray = aDialogueArray;
		showNextDialogue ();
	}

	/// <summary>
	/// Needs showBubbleDialogue to have set the list first. Example: with three entries, three
	/// calls each show one and leave counts of 2, 1 and 0; the fourth call finds the list empty and
	/// ends the tutorial.
	/// </summary>
	public void showNextDialogue(){
		CommonAPI.debug ("showNextDialogue count " + dialogueArray.Count);
		if (dialogueArray.Count > 0) {
			Dialogue dialogue = dialogueArray [0];

			GameObject panelTutorial = GameObject.Find ("Panel_Tutorial");
			// Clears the previous bubble so repeated calls replace the bubble rather than stack
			// new ones.
			if (bubbleObj != null) {
				commonScreenObject.destroyPrefabImmediate(bubbleObj);
			}
			// Left entries use the left-facing prefab and every other position type uses the right
			// one; both get the same object name, so disableTap and destroyBubbleDialogue find
			// either by that name.
			if (dialogue.getPositionType() == PositionType.kPositionTypeLeft) {
			bubbleObj = commonScreenObject.createPrefab (panelTutorial, "TutorialBubbleDialogue", "Prefab/Tutorial/TutorialBubbleDialogueLeft", new Vector3(dialogue.getX(), dialogue.getY(), 0), Vector3.one);
			} else {
			bubbleObj = commonScreenObject.createPrefab (panelTutorial, "TutorialBubbleDialogue", "Prefab/Tutorial/TutorialBubbleDialogueRight", new Vector3(dialogue.getX(), dialogue.getY(), 0), Vector3.one);
			}
			// The bubble prefabs must contain children with these exact names, or the lookup fails
			// before any text is set.
			GameObject iconObj = bubbleObj.transform.FindChild ("TutorialBubbleDialogueIcon").gameObject;
			UISprite icon = iconObj.GetComponent<UISprite> ();
			icon.spriteName = dialogue.getImageName ();

			GameObject labelObj = bubbleObj.transform.FindChild ("TutorialBubbleLbl").gameObject;
			UILabel label = labelObj.GetComponent<UILabel> ();
			label.text = dialogue.getDialogue ();

			// The entry is removed before its behaviour runs, so the list already holds only the
			// entries still to come.
			dialogueArray.RemoveAt (0);
			// Runs after the new bubble exists, so a disableTap inside the behaviour finds and
			// disables this bubble and not the old one.
			checkDialogueBehaviour (dialogue);
		} else {
			// Resumes the battle first, then removes the bubble, all overlays and the black mask
			// before the ViewController destroys the tutorial.
			unpauseBattle ();
			destroyBubbleDialogue();
			destroyAllObject();
			ViewController viewController = GameObject.Find ("ViewController").GetComponent<ViewController>();
			viewController.hideBlackMaskPopUp();
			endDialogue();
		}
	
	}

	/// <summary>
	/// Maps a dialogue ref id to overlay changes and progress updates; ids with no case only show
	/// their bubble.
	/// </summary>
	public void checkDialogueBehaviour(Dialogue aDialogue){
		CommonAPI.debug ("checkDialogueBehaviour " + aDialogue.getDialogueRefId ());
		switch (aDialogue.getDialogueRefId()) {
		case "1010101":
			createFirstGemTap();
			break;
		case "1010102":
			destroyFirstGemTap();
			// The progress status saved here is what tapClick later passes to the ViewController,
			// so these cases choose the next tutorial step.
			game.getPlayer().setTutorialProgressStatus(TutorialProgressStatus.kTutorialProgressStatusEndDuringBattleFirstTap);
			break;
		case "1010103":
			createTutorialSpiritPanel();
			game.getPlayer().setTutorialProgressStatus(TutorialProgressStatus.kTutorialProgressStatusEndBattleSpiritChargeTutorial);
			break;
		case "1010104":
			createTutorialProgressBar();
			break;
		case "1010105":
			destroyTutorialProgressBar();
			// Old progress bar goes first, then all four spirit buttons are shown together.
			createTutorialSpiritButtons();
			game.getPlayer().setTutorialProgressStatus(TutorialProgressStatus.kTutorialProgressStatusFirstActionPhaseBoss);
			break;
		case "1010106":
			createTutorialSpiritButtonFire();
			break;
		case "1010107":
			// Clears all four spirit buttons before showing one, so only the element in this entry
			// remains highlighted.
			destroyTutorialSpiritButtons();
			createTutorialSpiritButtonEarth();
			break;
		case "1010108":
			destroyTutorialSpiritButtons();
			createTutorialSpiritButtonWater();
			break;
		case "1010109":
			destroyTutorialSpiritButtons();
			createTutorialSpiritButtonWind();
			break;
		}
	}

	/// <summary>
	/// Hands teardown of the tutorial to the ViewController, which this class looks up by name on
	/// each call.
	/// </summary>
	public void endDialogue(){
		ViewController viewController = GameObject.Find ("ViewController").GetComponent<ViewController>();
		viewController.destroyTutorial();
	}

	/// <summary>
	/// Finds the bubble by its shared name rather than through the bubbleObj field.
	/// </summary>
	public void destroyBubbleDialogue(){
		GameObject tutorialBubbleDialogueObj = GameObject.Find ("TutorialBubbleDialogue");
		commonScreenObject.destroyPrefabImmediate (tutorialBubbleDialogueObj);
	}

	/// <summary>
	/// Makes the bubble untappable and clears old overlays, then shows three red gem copies over
	/// the real gems at Gem10, Gem11 and Gem20. It finishes by pausing the battle.
	/// </summary>
	public void createFirstGemTap(){
		disableTap ();
		destroyAllObject ();
		GameObject panelTutorial = GameObject.Find ("Panel_Tutorial");
		GameObject gemRoot = GameObject.Find ("GemRoot");
		string gemSpriteName = CommonAPI.getAtlasGemName (GemType.kGemTypeRed, GemState.kGemStateNormal);
		GameObject gem10 = GameObject.Find ("Gem10");
		// Each clone is created under GemRoot with the real gem's local position and scale, so it
		// starts exactly where that gem is drawn.
		GameObject gemClone10 = commonScreenObject.createPrefab (gemRoot, "tGem10", "Prefab/Battle/Gem", gem10.transform.localPosition, gem10.transform.localScale);
		gemClone10.GetComponentInChildren<UISprite> ().spriteName = gemSpriteName;
		// Setting transform.parent keeps the world position, so the clone stays over the real gem
		// but is now drawn inside the tutorial panel.
		gemClone10.transform.parent = panelTutorial.transform;
		GameObject gem11 = GameObject.Find ("Gem11");
		GameObject gemClone11 = commonScreenObject.createPrefab (gemRoot, "tGem11", "Prefab/Battle/Gem", gem11.transform.localPosition, gem11.transform.localScale);
		gemClone11.GetComponentInChildren<UISprite> ().spriteName = gemSpriteName;
		gemClone11.transform.parent = panelTutorial.transform;
		GameObject gem20 = GameObject.Find ("Gem20");
		GameObject gemClone20 = commonScreenObject.createPrefab (gemRoot, "tGem20", "Prefab/Battle/Gem", gem20.transform.localPosition, gem20.transform.localScale);
		gemClone20.GetComponentInChildren<UISprite> ().spriteName = gemSpriteName;
		gemClone20.transform.parent = panelTutorial.transform;

		// Pausing comes last, after the copies are placed.
		pauseBattle ();
	}

	/// <summary>
	/// Removes the three gem copies by their t-prefixed names, which differ from the real gems'
	/// names, so the real gems are not found here.
	/// </summary>
	public void destroyFirstGemTap(){
		commonScreenObject.destroyPrefabImmediate (GameObject.Find ("tGem10"));
		commonScreenObject.destroyPrefabImmediate (GameObject.Find ("tGem11"));
		commonScreenObject.destroyPrefabImmediate (GameObject.Find ("tGem20"));
	}

	/// <summary>
	/// Adds the spirit panel overlay centred on the tutorial panel at unit scale.
	/// </summary>
	public void createTutorialSpiritPanel(){
		GameObject tutorialSpiritPanelObj = commonScreenObject.createPrefab (GameObject.Find ("Panel_Tutorial"), "Stage_tutorialSpiritPanel", "Prefab/Tutorial/Stage_tutorialSpiritPanel", Vector3.zero, Vector3.one);
	}

	public void destroyTutorialSpiritPanel(){
		commonScreenObject.destroyPrefabImmediate (GameObject.Find ("Stage_tutorialSpiritPanel"));
	}

	/// <summary>
	/// Shows only the fire button and copies the battle's current fire spirit sprite onto it, so
	/// the highlight matches the real button. It then records the fire progress status.
	/// </summary>
	public void createTutorialSpiritButtonFire(){
		disableTap ();
		GameObject tutorialSpiritPanelObj = commonScreenObject.createPrefab (GameObject.Find ("Panel_Tutorial"), "Stage_tutorialSpiritButtonFire", "Prefab/Tutorial/Stage_tutorialSpiritButtonFire", Vector3.zero, Vector3.one);
		// The prefab must be created before this Find can locate its sprite child, and the real
		// fire_spiritSprite must be in the scene.
		GameObject.Find("tutorialFire_spiritSprite").GetComponent<UISprite>().spriteName = GameObject.Find("fire_spiritSprite").GetComponent<UISprite>().spriteName;
		game.getPlayer().setTutorialProgressStatus(TutorialProgressStatus.kTutorialProgressStatusFirstActionPhaseBossFire);
	}

	/// <summary>
	/// Same as the fire version but for earth, with the earth progress status.
	/// </summary>
	public void createTutorialSpiritButtonEarth(){
		disableTap ();
		GameObject tutorialSpiritPanelObj = commonScreenObject.createPrefab (GameObject.Find ("Panel_Tutorial"), "Stage_tutorialSpiritButtonEarth", "Prefab/Tutorial/Stage_tutorialSpiritButtonEarth", Vector3.zero, Vector3.one);
		GameObject.Find("tutorialEarth_spiritSprite").GetComponent<UISprite>().spriteName = GameObject.Find("earth_spiritSprite").GetComponent<UISprite>().spriteName;
		game.getPlayer().setTutorialProgressStatus(TutorialProgressStatus.kTutorialProgressStatusFirstActionPhaseBossEarth);
	}

	/// <summary>
	/// Same as the fire version but for water, with the water progress status.
	/// </summary>
	public void createTutorialSpiritButtonWater(){
		disableTap ();
		GameObject tutorialSpiritPanelObj = commonScreenObject.createPrefab (GameObject.Find ("Panel_Tutorial"), "Stage_tutorialSpiritButtonWater", "Prefab/Tutorial/Stage_tutorialSpiritButtonWater", Vector3.zero, Vector3.one);
		GameObject.Find("tutorialWater_spiritSprite").GetComponent<UISprite>().spriteName = GameObject.Find("water_spiritSprite").GetComponent<UISprite>().spriteName;
		game.getPlayer().setTutorialProgressStatus(TutorialProgressStatus.kTutorialProgressStatusFirstActionPhaseBossWater);
	}
	
	/// <summary>
	/// Same as the fire version but for wind, with the wind progress status.
	/// </summary>
	public void createTutorialSpiritButtonWind(){
		disableTap ();
		GameObject tutorialSpiritPanelObj = commonScreenObject.createPrefab (GameObject.Find ("Panel_Tutorial"), "Stage_tutorialSpiritButtonWind", "Prefab/Tutorial/Stage_tutorialSpiritButtonWind", Vector3.zero, Vector3.one);
		GameObject.Find("tutorialWind_spiritSprite").GetComponent<UISprite>().spriteName = GameObject.Find("wind_spiritSprite").GetComponent<UISprite>().spriteName;
		game.getPlayer().setTutorialProgressStatus(TutorialProgressStatus.kTutorialProgressStatusFirstActionPhaseBossWind);
	}

	/// <summary>
	/// Creates all four spirit buttons first, then copies each real spirit sprite onto its copy;
	/// unlike the single-button methods it sets no progress status.
	/// </summary>
	public void createTutorialSpiritButtons(){
		disableTap ();
		GameObject tutorialSpiritPanelObj1 = commonScreenObject.createPrefab (GameObject.Find ("Panel_Tutorial"), "Stage_tutorialSpiritButtonFire", "Prefab/Tutorial/Stage_tutorialSpiritButtonFire", Vector3.zero, Vector3.one);
		GameObject tutorialSpiritPanelObj2 = commonScreenObject.createPrefab (GameObject.Find ("Panel_Tutorial"), "Stage_tutorialSpiritButtonEarth", "Prefab/Tutorial/Stage_tutorialSpiritButtonEarth", Vector3.zero, Vector3.one);
		GameObject tutorialSpiritPanelObj3 = commonScreenObject.createPrefab (GameObject.Find ("Panel_Tutorial"), "Stage_tutorialSpiritButtonWater", "Prefab/Tutorial/Stage_tutorialSpiritButtonWater", Vector3.zero, Vector3.one);
		GameObject tutorialSpiritPanelObj4 = commonScreenObject.createPrefab (GameObject.Find ("Panel_Tutorial"), "Stage_tutorialSpiritButtonWind", "Prefab/Tutorial/Stage_tutorialSpiritButtonWind", Vector3.zero, Vector3.one);
		GameObject.Find("tutorialFire_spiritSprite").GetComponent<UISprite>().spriteName = GameObject.Find("fire_spiritSprite").GetComponent<UISprite>().spriteName;
		GameObject.Find("tutorialEarth_spiritSprite").GetComponent<UISprite>().spriteName = GameObject.Find("earth_spiritSprite").GetComponent<UISprite>().spriteName;
		GameObject.Find("tutorialWater_spiritSprite").GetComponent<UISprite>().spriteName = GameObject.Find("water_spiritSprite").GetComponent<UISprite>().spriteName;
		GameObject.Find("tutorialWind_spiritSprite").GetComponent<UISprite>().spriteName = GameObject.Find("wind_spiritSprite").GetComponent<UISprite>().spriteName;
	}

	/// <summary>
	/// Removes all four buttons by name, including any that were never created.
	/// </summary>
	public void destroyTutorialSpiritButtons(){
		commonScreenObject.destroyPrefabImmediate (GameObject.Find ("Stage_tutorialSpiritButtonFire"));
		commonScreenObject.destroyPrefabImmediate (GameObject.Find ("Stage_tutorialSpiritButtonEarth"));
		commonScreenObject.destroyPrefabImmediate (GameObject.Find ("Stage_tutorialSpiritButtonWater"));
		commonScreenObject.destroyPrefabImmediate (GameObject.Find ("Stage_tutorialSpiritButtonWind"));
	}

	/// <summary>
	/// Reuses the battle's progress bar prefab under a tutorial-specific name, placed 250 units
	/// above the panel centre, so the destroy method removes only this copy.
	/// </summary>
	public void createTutorialProgressBar(){
		GameObject tutorialActionProgress_barObj = commonScreenObject.createPrefab (GameObject.Find ("Panel_Tutorial"), "Stage_tutorialActionProgress_bar", "Prefab/Battle/Stage/Stage_actionProgress_bar", new Vector3(0, 250, 0), Vector3.one);
	}
	
	public void destroyTutorialProgressBar(){
		commonScreenObject.destroyPrefabImmediate (GameObject.Find ("Stage_tutorialActionProgress_bar"));
	}

	/// <summary>
	/// This and the create methods below all disable the bubble tap and clear every overlay first,
	/// so only one highlighted control is left on screen.
	/// </summary>
	public void createTutorialCustomizeSpirit1Button(){
		disableTap ();
		destroyAllObject ();
		GameObject tutorialCustomizeSpirit1ButtonObj = commonScreenObject.createPrefab (GameObject.Find ("Panel_Tutorial"), "TutorialCustomizeSpirit1Button", "Prefab/Tutorial/TutorialCustomizeSpirit1Button", new Vector3(-383, -55, 0), new Vector3(1.15f, 1.15f, 1));
	}
	
	public void destroyTutorialCustomizeSpirit1Button(){
		commonScreenObject.destroyPrefabImmediate (GameObject.Find ("TutorialCustomizeSpirit1Button"));
	}

	/// <summary>
	/// Button text comes from game data by ref id rather than from a fixed string.
	/// </summary>
	public void createTutorialSpiritSelectDetailUpgradeButton(){
		disableTap ();
		destroyAllObject ();
		GameObject tutorialSpiritSelectDetailUpgradeButtonObj = commonScreenObject.createPrefab (GameObject.Find ("Panel_Tutorial"), "TutorialSpiritSelectDetailUpgradeButton", "Prefab/Tutorial/TutorialSpiritSelectDetailUpgradeButton", new Vector3(395, -275, 0), new Vector3(1.15f, 1.15f, 1));
		GameObject labelObj = tutorialSpiritSelectDetailUpgradeButtonObj.transform.FindChild ("SpiritSelectDetailUpgradeLbl").gameObject;
		UILabel label = labelObj.GetComponent<UILabel> ();
		label.text = game.getGameData ().getTextByRefId ("UIText129");
	}
	
	private void destroyTutorialSpiritSelectDetailUpgradeButton(){
		commonScreenObject.destroyPrefabImmediate (GameObject.Find ("TutorialSpiritSelectDetailUpgradeButton"));
	}

	public void createTutorialSpiritUpgradeMaterial1Button(){
		disableTap ();
		destroyAllObject ();
		// Unlike the other overlays, this one sets its count label to the fixed text 1.
		GameObject tutorialSpiritUpgradeMaterial1ButtonObj = commonScreenObject.createPrefab (GameObject.Find ("Panel_Tutorial"), "TutorialSpiritUpgradeMaterial1Button", "Prefab/Tutorial/TutorialSpiritUpgradeMaterial1Button", new Vector3(0, -150, 0), new Vector3(1.15f, 1.15f, 1));
		GameObject labelObj = tutorialSpiritUpgradeMaterial1ButtonObj.transform.FindChild ("SpiritUpgradeMaterial1CountLbl").gameObject;
		UILabel label = labelObj.GetComponent<UILabel> ();
		label.text = "1";
	}
	
	private void destroyTutorialSpiritUpgradeMaterial1Button(){
		commonScreenObject.destroyPrefabImmediate (GameObject.Find ("TutorialSpiritUpgradeMaterial1Button"));
	}

	/// <summary>
	/// Sets the button's text from game data by ref id and its coin label to the fixed text 300.
	/// </summary>
	public void createTutorialSpiritUpgradeButton(){
		disableTap ();
		destroyAllObject ();
		GameObject tutorialSpiritUpgradeButtonObj = commonScreenObject.createPrefab (GameObject.Find ("Panel_Tutorial"), "TutorialSpiritUpgradeButton", "Prefab/Tutorial/TutorialSpiritUpgradeButton", new Vector3(150, 125, 0), new Vector3(1.15f, 1.15f, 1));
		GameObject labelObj = tutorialSpiritUpgradeButtonObj.transform.FindChild ("SpiritUpgradeLbl").gameObject;
		UILabel label = labelObj.GetComponent<UILabel> ();
		label.text = game.getGameData ().getTextByRefId ("UIText129");
		GameObject coinLabelObj = tutorialSpiritUpgradeButtonObj.transform.FindChild ("SpiritUpgradeCoinLbl").gameObject;
		UILabel coinLabel = coinLabelObj.GetComponent<UILabel> ();
		coinLabel.text = "300";
	}
	
	private void destroyTutorialSpiritUpgradeButton(){
		commonScreenObject.destroyPrefabImmediate (GameObject.Find ("TutorialSpiritUpgradeButton"));
	}

	public void createTutorialMysteryBoxButton(){
		disableTap ();
		destroyAllObject ();
		GameObject tutorialMysteryBoxButtonObj = commonScreenObject.createPrefab (GameObject.Find ("Panel_Tutorial"), "TutorialMysteryBoxButton", "Prefab/Tutorial/TutorialMysteryBoxButton", new Vector3(-196, 320, 0), new Vector3(1.15f, 1.15f, 1));
	}
	
	public void destroyTutorialMysteryBoxButton(){
		commonScreenObject.destroyPrefabImmediate (GameObject.Find ("TutorialMysteryBoxButton"));
	}

	/// <summary>
	/// This button is created at unit scale, while the other single buttons use 1.15.
	/// </summary>
	public void createTutorialMysteryBoxOpenButton(){
		disableTap ();
		destroyAllObject ();
		GameObject tutorialMysteryBoxOpenButtonObj = commonScreenObject.createPrefab (GameObject.Find ("Panel_Tutorial"), "TutorialMysteryBoxOpenButton", "Prefab/Tutorial/TutorialMysteryBoxOpenButton", new Vector3(-90, -130 , 0), new Vector3(1, 1, 1));
		tutorialMysteryBoxOpenButtonObj.transform.FindChild("mysteryBoxPrice").GetComponent<UILabel>().text = game.getGameData ().getTextByRefId ("inGameText130");
		mysteryBoxClickScript mysteryBoxClick = tutorialMysteryBoxOpenButtonObj.GetComponent<mysteryBoxClickScript> ();
		// Passes the same item id twice, once as a number and once as the string key used to fetch
		// the item from game data.
		mysteryBoxClick.setItemMallRefID (10012, game.getGameData ().getItemByRefId ("10012"));
	}
	
	public void destroyTutorialMysteryBoxOpenButton(){
		commonScreenObject.destroyPrefabImmediate (GameObject.Find ("TutorialMysteryBoxOpenButton"));
	}

	/// <summary>
	/// Finds the bubble by name and switches off clicks on it; used before an overlay appears so
	/// the bubble stays on screen but cannot be tapped.
	/// </summary>
	public void disableTap(){
		GameObject tutorialBubbleObj = GameObject.Find ("TutorialBubbleDialogue");
		commonScreenObject.enableClick (tutorialBubbleObj, false);
	}
	
	/// <summary>
	/// Calls the destroy method of every overlay this class creates, but not the bubble; used at
	/// the start of single-overlay creates and at tutorial end.
	/// </summary>
	public void destroyAllObject(){
		destroyFirstGemTap ();
		destroyTutorialSpiritPanel();
		destroyTutorialProgressBar ();
		destroyTutorialSpiritButtons();
		destroyTutorialCustomizeSpirit1Button();
		destroyTutorialSpiritSelectDetailUpgradeButton();
		destroyTutorialSpiritUpgradeMaterial1Button();
		destroyTutorialSpiritUpgradeButton();
		destroyTutorialMysteryBoxButton();
		destroyTutorialMysteryBoxOpenButton ();
	}

	/// <summary>
	/// Looks for the battle controller by name and does nothing if none is in the scene, so it can
	/// run outside battle.
	/// </summary>
	public void pauseBattle(){
		GameObject battleController = GameObject.Find ("BattleController");
		if (battleController != null) {
			GameObject.Find ("BattleController").GetComponent<BattleController> ().pauseBattle (false);
		}
	}

	/// <summary>
	/// Like pauseBattle, does nothing when no BattleController object is found.
	/// </summary>
	public void unpauseBattle(){
		CommonAPI.debug ("Tutorial unpauseBattle");
		GameObject battleController = GameObject.Find ("BattleController");
		if (battleController != null) {
			battleController.GetComponent<BattleController> ().unpauseBattle ();
		}
	}

	/// <summary>
	/// Plays the button sound, then asks the ViewController to start the bubble tutorial for the
	/// player's saved progress status, which checkDialogueBehaviour and the spirit button methods
	/// update.
	/// </summary>
	public void tapClick(){
		CommonAPI.debug ("tap click");
		audioController.playButtonAudio ();
		ViewController viewController = GameObject.Find ("ViewController").GetComponent<ViewController>();
	
		viewController.startBubbleTutorial(game.getPlayer().getTutorialProgressStatus());
	}

}
