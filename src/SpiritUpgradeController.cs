/*
 * Drives the spirit upgrade panel. It shows the selected spirit's level and Zel cost, lets the
 * player spend materials of that spirit's gem type to lower the cost, and sends the chosen
 * materials with the upgrade request. Each material click lowers actualZelCost at once and queues
 * the same reduction along with a flying sprite. When the sprite lands, its tween callback moves
 * the reduction into animateZelCost, which Update drains into the displayed zelCost. Reset gives
 * the materials back and lets animateZelCostPlus count the display up again;
 * updateScreenSpiritStat sets spiritGemType, which every material method filters on.
 */
using UnityEngine;
using System.Collections.Generic;

public class SpiritUpgradeController : MonoBehaviour {
	
	AudioController audioController;
	Game game;
	CommonScreenObject commonScreenObject;
	
	/// <summary>
	/// Gem type of the selected spirit; it decides which materials are listed and is set only by
	/// updateScreenSpiritStat.
	/// </summary>
	GemType spiritGemType;
	/// <summary>
	/// Flying material sprites waiting for their tween callback, oldest first; both completion
	/// handlers destroy and remove index 0.
	/// </summary>
	List<GameObject> materialObjectArray;
	/// <summary>
	/// Counts every sprite created so each gets a distinct name; it is only ever incremented.
	/// </summary>
	int materialCount;
	/// <summary>
	/// Cost after all chosen reductions, lowered as soon as a material is clicked; at zero or
	/// below, the material buttons are disabled.
	/// </summary>
	int actualZelCost;
	/// <summary>
	/// Cost currently shown on the label; Update moves it toward actualZelCost one step per frame.
	/// </summary>
	int zelCost;
	/// <summary>
	/// Reduction still to be counted down on screen; Update takes it to zero.
	/// </summary>
	int animateZelCost;
	/// <summary>
	/// Increase still to be counted up on screen after a reset; the display is capped at
	/// actualZelCost.
	/// </summary>
	int animateZelCostPlus;
	
	/// <summary>
	/// Index passed to gameData.getSpirit; kept so that upgrade, reset and refresh all act on the
	/// same spirit.
	/// </summary>
	int selectedSpiritIndex;
	
	/// <summary>
	/// Reductions waiting for their sprite to arrive, in click order; they are matched by position
	/// with materialObjectArray.
	/// </summary>
	List<int> reducedCostArray;
	/// <summary>
	/// Chosen material refIds mapped to how many of each were spent; sent with the upgrade request
	/// and used to give the materials back on reset.
	/// </summary>
	Dictionary<string, int> clickedMaterialArray;
	
	void Awake () {
		audioController = GameObject.Find ("AudioController").GetComponent<AudioController>();
		game = GameObject.Find ("Game").GetComponent<Game>();
		commonScreenObject = GameObject.Find ("CommonScreenObject").GetComponent<CommonScreenObject> ();
		
		materialObjectArray = new List<GameObject>();
		materialCount = 0;
		actualZelCost = 0;
		zelCost = 0;
		animateZelCost = 0;
		
		selectedSpiritIndex=0;
		
		reducedCostArray = new List<int>();
		clickedMaterialArray = new Dictionary<string, int>();
	}
	
	// Use this for initialization
	void Start () {
		updateScreenText ();
		updateScreenMaterial ();
	}
	
	// Update is called once per frame
	void Update () {
		
		// Steps shrink as the remaining amount shrinks, so large changes finish quickly and small
		// ones end one unit at a time. Example: 150 pending goes to 125 and then 100 in steps of
		// 25, then down to 8 in steps of 4, then to 0 in steps of 1.
		if ( animateZelCost > 1000 ){
			animateZelCost = animateZelCost-75;
			zelCost = zelCost-75;
			
			// The label never shows below zero, even when the reductions exceed the price.
			if( zelCost<0 ){
				zelCost = 0;
			}
			
			updateScreenCoin (zelCost);
		}else if( animateZelCost > 100 ){
			animateZelCost = animateZelCost-25;
			zelCost = zelCost-25;
			
			if( zelCost<0 ){
				zelCost = 0;
			}
			
			updateScreenCoin (zelCost);
		}else if( animateZelCost > 10 ){
			animateZelCost = animateZelCost-4;
			zelCost = zelCost-4;
			
			if( zelCost<0 ){
				zelCost = 0;
			}
			
			updateScreenCoin (zelCost);
		}else if( animateZelCost > 0 ){
			animateZelCost--;
			zelCost--;
			
			if( zelCost<0 ){
				zelCost = 0;
			}
			
			updateScreenCoin (zelCost);
		}
		
		// Count-up after a reset uses larger steps than the count-down; materialClick and
		// resetClick each zero the other counter, so the two branches do not run against each
		// other.
		if ( animateZelCostPlus > 1000 ){
			animateZelCostPlus = animateZelCostPlus-125;
			zelCost = zelCost+125;
			
			// The last large step can pass the target, so the display is capped at actualZelCost.
			if( zelCost>actualZelCost ){
				zelCost = actualZelCost;
			}
			
			updateScreenCoin (zelCost);
		}else if( animateZelCostPlus > 100 ){
			animateZelCostPlus = animateZelCostPlus-45;
			zelCost = zelCost+45;
			
			if( zelCost>actualZelCost ){
				zelCost = actualZelCost;
			}
			
			updateScreenCoin (zelCost);
		}else if( animateZelCostPlus > 10 ){
			animateZelCostPlus = animateZelCostPlus-4;
			zelCost = zelCost+4;
			
			if( zelCost>actualZelCost ){
				zelCost = actualZelCost;
			}
			
			updateScreenCoin (zelCost);
		}else if( animateZelCostPlus > 0 ){
			animateZelCostPlus--;
			zelCost++;
			
			if( zelCost>actualZelCost ){
				zelCost = actualZelCost;
			}
			
			updateScreenCoin (zelCost);
		}
	}
	
	/// <summary>
	/// Fills the three fixed captions from localized text; it runs once, from Start.
	/// </summary>
	void updateScreenText(){
		GameData gameData = game.getGameData ();
		
		GameObject labelObject = GameObject.Find ("SpiritUpgradeLbl");
		UILabel label = labelObject.GetComponent<UILabel> ();
		label.text = gameData.getTextByRefId ("UIText129");
		
		labelObject = GameObject.Find ("SpiritUpgradeMaterialLbl");
		label = labelObject.GetComponent<UILabel> ();
		label.text = gameData.getTextByRefId ("UIText153");
		
		labelObject = GameObject.Find ("SpiritUpgradeResetLbl");
		label = labelObject.GetComponent<UILabel> ();
		label.text = gameData.getTextByRefId ("UIText159");
	}
	
	public void updateScreenSpiritStatAfterUpgrade(){
		updateScreenSpiritStat (selectedSpiritIndex);
		updateScreenMaterial ();
	}
	
	/// <summary>
	/// Shows the spirit at aSpiritIndex and resets the cost to the full price of its next level.
	/// Below max level the upgrade button is enabled. At max level the button and backgrounds are
	/// greyed out, the cost label reads MAX, and updateScreenCoin is skipped so that text stays.
	/// </summary>
	public void updateScreenSpiritStat(int aSpiritIndex){
		selectedSpiritIndex = aSpiritIndex;
		
		GameData gameData = game.getGameData ();
		Spirit spirit = gameData.getSpirit (aSpiritIndex);
		
		GameObject labelObject = GameObject.Find ("SpiritUpgradeTitleLbl");
		UILabel label = labelObject.GetComponent<UILabel> ();
		label.text = spirit.getSpiritName ().ToUpper();
		
		GameObject buttonObject = GameObject.Find ("SpiritUpgradeButton");
		
		GameObject spiritBgObject = GameObject.Find ("SpiritUpgradeBg2");
		UISprite spiritBg = spiritBgObject.GetComponent<UISprite>();
		
		GameObject spiritCoinBgObject = GameObject.Find ("SpiritUpgradeCoinBg");
		UISprite spiritCoinBg = spiritCoinBgObject.GetComponent<UISprite>();
		
		GameObject zelCostLabelObject = GameObject.Find ("SpiritUpgradeCoinLbl");
		UILabel zelCostLabel = zelCostLabelObject.GetComponent<UILabel>();
		
		if( spirit.getLevel()<spirit.getMaxLevel() ){
			commonScreenObject.enableClick(buttonObject, true);
			spiritBg.color = new Color(1.0f,1.0f,1.0f);
			spiritCoinBg.color = new Color(1.0f,1.0f,1.0f);
		}else{
			commonScreenObject.enableClick(buttonObject, false);
			spiritBg.color = new Color(0.5f,0.5f,0.5f);
			spiritCoinBg.color = new Color(0.5f,0.5f,0.5f);
			zelCostLabel.text = "MAX";
		}
		
		GameObject portraitObject = GameObject.Find ("SpiritUpgradePortraitImage");
		UITexture image = portraitObject.GetComponent<UITexture>();
		image.mainTexture = commonScreenObject.loadTexture ("Texture/SpiritPortrait/"+spirit.getSpiritRefId());
		
		GameObject currentLevelObject = GameObject.Find ("SpiritUpgradeCurrentLvlLbl");
		UILabel currentLevel = currentLevelObject.GetComponent<UILabel>();
		if( spirit.getLevel()<spirit.getMaxLevel() ){
			currentLevel.text = ""+spirit.getLevel();
		}else{
			currentLevel.text = "MAX";
		}
		
		GameObject nextLevelObject = GameObject.Find ("SpiritUpgradeNextLvlLbl");
		UILabel nextLevel = nextLevelObject.GetComponent<UILabel>();
		// Next level shows MAX once level + 1 reaches the cap. For example, level 9 of max 10
		// shows MAX here while the current level still shows 9.
		if( spirit.getLevel()+1<spirit.getMaxLevel() ){
			nextLevel.text = ""+(spirit.getLevel()+1);
		}else{
			nextLevel.text = "MAX";
		}
		
		// The cost table is keyed by the target level as a string; during the spirit material
		// tutorial step a fixed 300 is used instead.
		if( game.getPlayer().getTutorialProgressStatus()!=TutorialProgressStatus.kTutorialProgressStatusSpiritMaterial ){
			zelCost = gameData.getSpiritLevelUpZelRequiredByRefId (""+ (spirit.getLevel()+1));
		}else{
			zelCost = 300;
		}
		
		// Both costs start out equal, so no animation runs until a material is spent.
		actualZelCost = zelCost;
		
		if( spirit.getLevel()<spirit.getMaxLevel() ){
			updateScreenCoin (zelCost);
		}
		
		// Set last, and read by updateScreenMaterial and updateScreenMaterialCount, so those must
		// run after this method.
		spiritGemType = spirit.getGemType ();
	}
	
	void updateScreenCoin(int aValue){
		GameObject zelCostLabelObject = GameObject.Find ("SpiritUpgradeCoinLbl");
		UILabel zelCostLabel = zelCostLabelObject.GetComponent<UILabel>();
		zelCostLabel.text = ""+aValue;
	}
	
	/// <summary>
	/// Fills the three material slots. The last character of each refId, 1 to 3, picks the slot,
	/// and any other ending is skipped. A slot is bright and clickable only when its quantity is
	/// above zero.
	/// </summary>
	void updateScreenMaterial(){
		List<SpiritMaterial> materialArray = game.getGameData().getMaterialByGemType (spiritGemType);
		
		foreach( SpiritMaterial spiritMaterial in materialArray ){
			switch( spiritMaterial.getMaterialRefId ().Substring (spiritMaterial.getMaterialRefId ().Length-1) ){
				case "1":
				
					GameObject materialObject = GameObject.Find ("SpiritUpgradeMaterial1Button");
					
					GameObject materialBgObject = GameObject.Find ("SpiritUpgradeMaterial1Bg");
					UISprite materialBg = materialBgObject.GetComponent<UISprite>();
					
					if( spiritMaterial.getQuantity ()>0 ){
						materialBg.color = new Color(1.0f,1.0f,1.0f);
						commonScreenObject.enableClick(materialObject, true);
					}else{
						materialBg.color = new Color(0.5f,0.5f,0.5f);
						commonScreenObject.enableClick(materialObject, false);
					}
		
					GameObject materialImageObject = GameObject.Find ("SpiritUpgradeMaterial1Image");
					UITexture materialImage = materialImageObject.GetComponent<UITexture>();
					materialImage.mainTexture = commonScreenObject.loadTexture ("Texture/Material/"+spiritMaterial.getMaterialRefId());
					
					GameObject materialCountObject = GameObject.Find ("SpiritUpgradeMaterial1CountLbl");
					UILabel materialCount = materialCountObject.GetComponent<UILabel>();
					materialCount.text = ""+spiritMaterial.getQuantity();
				
					break;
				
				case "2":
				
					GameObject materialObject2 = GameObject.Find ("SpiritUpgradeMaterial2Button");
					
					GameObject materialBgObject2 = GameObject.Find ("SpiritUpgradeMaterial2Bg");
					UISprite materialBg2 = materialBgObject2.GetComponent<UISprite>();
					
					if( spiritMaterial.getQuantity ()>0 ){
						materialBg2.color = new Color(1.0f,1.0f,1.0f);
						commonScreenObject.enableClick(materialObject2, true);
					}else{
						materialBg2.color = new Color(0.5f,0.5f,0.5f);
						commonScreenObject.enableClick(materialObject2, false);
					}
		
					GameObject materialImageObject2 = GameObject.Find ("SpiritUpgradeMaterial2Image");
					UITexture materialImage2 = materialImageObject2.GetComponent<UITexture>();
					materialImage2.mainTexture = commonScreenObject.loadTexture ("Texture/Material/"+spiritMaterial.getMaterialRefId());
					
					GameObject materialCountObject2 = GameObject.Find ("SpiritUpgradeMaterial2CountLbl");
					UILabel materialCount2 = materialCountObject2.GetComponent<UILabel>();
					materialCount2.text = ""+spiritMaterial.getQuantity();
				
					break;
				
				case "3":
				
					GameObject materialObject3 = GameObject.Find ("SpiritUpgradeMaterial3Button");
					
					GameObject materialBgObject3 = GameObject.Find ("SpiritUpgradeMaterial3Bg");
					UISprite materialBg3 = materialBgObject3.GetComponent<UISprite>();
					
					if( spiritMaterial.getQuantity ()>0 ){
						materialBg3.color = new Color(1.0f,1.0f,1.0f);
						commonScreenObject.enableClick(materialObject3, true);
					}else{
						materialBg3.color = new Color(0.5f,0.5f,0.5f);
						commonScreenObject.enableClick(materialObject3, false);
					}
		
					GameObject materialImageObject3 = GameObject.Find ("SpiritUpgradeMaterial3Image");
					UITexture materialImage3 = materialImageObject3.GetComponent<UITexture>();
					materialImage3.mainTexture = commonScreenObject.loadTexture ("Texture/Material/"+spiritMaterial.getMaterialRefId());
					
					GameObject materialCountObject3 = GameObject.Find ("SpiritUpgradeMaterial3CountLbl");
					UILabel materialCount3 = materialCountObject3.GetComponent<UILabel>();
					materialCount3.text = ""+spiritMaterial.getQuantity();
				
					break;
					
				default:
					break;
			}
		}
		
		// Applies the rules again with the cost check added, so an upgrade that is already fully
		// paid also disables the materials.
		updateScreenMaterialCount ();
	}
	
	/// <summary>
	/// Puts each spent quantity back into the game data before redrawing, so the dictionary must
	/// still hold the counts when this runs.
	/// </summary>
	void updateScreenMaterialCountReset(Dictionary<string, int> aMaterialArray){
		GameData gameData = game.getGameData();
		foreach( string key in aMaterialArray.Keys ){
			gameData.increaseMaterialQuantityByRefId(key, aMaterialArray[key]);
		}
		
		updateScreenMaterialCount ();
	}
	
	/// <summary>
	/// Redraws the slot counts and states without reloading textures. A slot is enabled only when
	/// its quantity is above zero and actualZelCost is still above zero, so no more materials can
	/// be spent once the reductions cover the price.
	/// </summary>
	void updateScreenMaterialCount(){
		List<SpiritMaterial> materialArray = game.getGameData().getMaterialByGemType (spiritGemType);
		
		foreach( SpiritMaterial spiritMaterial in materialArray ){
			switch( spiritMaterial.getMaterialRefId ().Substring (spiritMaterial.getMaterialRefId ().Length-1) ){
				case "1":
				
					GameObject materialObject = GameObject.Find ("SpiritUpgradeMaterial1Button");
					UIButton materialButton = materialObject.GetComponent<UIButton>();
					if( spiritMaterial.getQuantity ()>0 && actualZelCost>0 ){
						materialButton.enabled = true;
					}else{
						materialButton.enabled = false;
					}
					
					GameObject materialBgObject = GameObject.Find ("SpiritUpgradeMaterial1Bg");
					UISprite materialBg = materialBgObject.GetComponent<UISprite>();
					
					if( spiritMaterial.getQuantity ()>0 && actualZelCost>0 ){
						materialBg.color = new Color(1.0f,1.0f,1.0f);
						commonScreenObject.enableClick(materialObject, true);
					}else{
						materialBg.color = new Color(0.5f,0.5f,0.5f);
						commonScreenObject.enableClick(materialObject, false);
					}
		
					GameObject materialCountObject = GameObject.Find ("SpiritUpgradeMaterial1CountLbl");
					UILabel materialCount = materialCountObject.GetComponent<UILabel>();
					materialCount.text = ""+spiritMaterial.getQuantity();
				
					break;
				
				case "2":
					GameObject materialObject2 = GameObject.Find ("SpiritUpgradeMaterial2Button");
					UIButton materialButton2 = materialObject2.GetComponent<UIButton>();
					if( spiritMaterial.getQuantity ()>0 && actualZelCost>0 ){
						materialButton2.enabled = true;
					}else{
						materialButton2.enabled = false;
					}
					
					GameObject materialBgObject2 = GameObject.Find ("SpiritUpgradeMaterial2Bg");
					UISprite materialBg2 = materialBgObject2.GetComponent<UISprite>();
					
					if( spiritMaterial.getQuantity ()>0 && actualZelCost>0 ){
						materialBg2.color = new Color(1.0f,1.0f,1.0f);
						commonScreenObject.enableClick(materialObject2, true);
					}else{
						materialBg2.color = new Color(0.5f,0.5f,0.5f);
						commonScreenObject.enableClick(materialObject2, false);
					}
		
					GameObject materialCountObject2 = GameObject.Find ("SpiritUpgradeMaterial2CountLbl");
					UILabel materialCount2 = materialCountObject2.GetComponent<UILabel>();
					materialCount2.text = ""+spiritMaterial.getQuantity();
				
					break;
				
				case "3":
				
					GameObject materialObject3 = GameObject.Find ("SpiritUpgradeMaterial3Button");
					UIButton materialButton3 = materialObject3.GetComponent<UIButton>();
					if( spiritMaterial.getQuantity ()>0 && actualZelCost>0 ){
						materialButton3.enabled = true;
					}else{
						materialButton3.enabled = false;
					}
					
					GameObject materialBgObject3 = GameObject.Find ("SpiritUpgradeMaterial3Bg");
					UISprite materialBg3 = materialBgObject3.GetComponent<UISprite>();
					
					if( spiritMaterial.getQuantity ()>0 && actualZelCost>0 ){
						materialBg3.color = new Color(1.0f,1.0f,1.0f);
						commonScreenObject.enableClick(materialObject3, true);
					}else{
						materialBg3.color = new Color(0.5f,0.5f,0.5f);
						commonScreenObject.enableClick(materialObject3, false);
					}
		
					GameObject materialCountObject3 = GameObject.Find ("SpiritUpgradeMaterial3CountLbl");
					UILabel materialCount3 = materialCountObject3.GetComponent<UILabel>();
					materialCount3.text = ""+spiritMaterial.getQuantity();
				
					break;
					
				default:
					break;
			}
		}
	}
	
	/// <summary>
	/// Spawns a sprite for the material at aIndex in the gem-type list and flies it from its slot
	/// to the cost area while shrinking it over 0.5 s.
	/// </summary>
	void moveMaterialToUpgrade(int aIndex){
		GameData gameData = game.getGameData();
		SpiritMaterial spiritMaterial = gameData.getMaterialByGemType (spiritGemType)[aIndex];
		
		GameObject materialPosAnimObject = commonScreenObject.createPrefab(
			GameObject.Find ("Panel_SpiritUpgrade"),
			"SpiritMaterial"+materialCount,
			"Prefab/SpiritUpgrade/SpiritUpgradeMaterial",
			Vector3.zero,
			Vector3.one
		);
		UITexture image = materialPosAnimObject.GetComponentInChildren<UITexture>();
		image.mainTexture = commonScreenObject.loadTexture ("Texture/Material/"+spiritMaterial.getMaterialRefId());
		
		// Slots sit 130 apart, so indexes 0, 1 and 2 start at x 0, 130 and 260; any other index
		// stays at 0.
		int posX = 0;
		switch( aIndex ){
			case 0:
				posX = 0;
				break;
			case 1:
				posX = 130;
				break;
			case 2:
				posX = 260;
				break;
			default:
				break;
		}
		
		TweenScale materialScale = materialPosAnimObject.GetComponent<TweenScale>();
		commonScreenObject.tweenScale (materialScale, Vector3.one, Vector3.zero, 0.5f, null, string.Empty);
		TweenPosition materialPosition = materialPosAnimObject.GetComponent<TweenPosition>();
		// When the tween completes it calls materialMoveComplete on this object, which releases
		// the queued cost reduction.
		commonScreenObject.tweenPosition (materialPosition, new Vector3(posX,-130,0), new Vector3(130,110,0), 0.5f, gameObject, "materialMoveComplete");
		materialObjectArray.Add (materialPosAnimObject);
		
		materialCount++;
	}
	
	/// <summary>
	/// Flies one sprite per refId back from the cost area to its slot, however many of that
	/// material were spent.
	/// </summary>
	void moveUpgradeToMaterial(Dictionary<string, int> aMaterialArray){
		GameData gameData = game.getGameData();
		
		foreach( string key in aMaterialArray.Keys ){
			GameObject materialPosAnimObject = commonScreenObject.createPrefab(
				GameObject.Find ("Panel_SpiritUpgrade"),
				"SpiritMaterial"+materialCount,
				"Prefab/SpiritUpgrade/SpiritUpgradeMaterial",
				Vector3.zero,
				Vector3.one
			);
			UITexture image = materialPosAnimObject.GetComponentInChildren<UITexture>();
			image.mainTexture = commonScreenObject.loadTexture ("Texture/Material/"+key);
			
			int posX = 0;
			// The slot index is the refId's last digit minus one, so a refId ending in 2 lands at
			// x 130; int.Parse throws if that character is not a digit.
			switch( int.Parse (key.Substring (key.Length-1))-1 ){
				case 0:
					posX = 0;
					break;
				case 1:
					posX = 130;
					break;
				case 2:
					posX = 260;
					break;
				default:
					break;
			}
			
			TweenScale materialScale = materialPosAnimObject.GetComponent<TweenScale>();
			commonScreenObject.tweenScale (materialScale, Vector3.one, Vector3.zero, 0.5f, null, string.Empty);
			TweenPosition materialPosition = materialPosAnimObject.GetComponent<TweenPosition>();
			// The return trip is faster, 0.2 s, and its callback only removes the sprite.
			commonScreenObject.tweenPosition (materialPosition, new Vector3(130,110,0), new Vector3(posX,-130,0), 0.2f, gameObject, "materialMoveBackComplete");
			materialObjectArray.Add (materialPosAnimObject);
			
			materialCount++;
		}
	}

	/// <summary>
	/// At the matching tutorial step, closes the tutorial mask and bubble first. It then sends the
	/// spirit id with the chosen material counts; no local state changes here.
	/// </summary>
	public void upgradeClick(){
		CommonAPI.debug("upgrade click");
		
		audioController.playButtonAudio ();
		
		if( game.getPlayer().getTutorialProgressStatus()==TutorialProgressStatus.kTutorialProgressStatusSpiritUpgrade2 ){
			ViewController viewController = GameObject.Find ("ViewController").GetComponent<ViewController>();
			viewController.hideBlackMaskPopUp();
			TutorialController tutorialController = GameObject.Find ("TutorialController").GetComponent<TutorialController>();
			tutorialController.destroyAllObject();
			tutorialController.destroyBubbleDialogue();
		}
		
		GameData gameData = game.getGameData();
		Spirit spirit = gameData.getSpirit (selectedSpiritIndex);
		
		NetworkController networkController = GameObject.Find ("NetworkController").GetComponent<NetworkController>();
		networkController.upgradeSpirit (spirit.getSpiritId (), clickedMaterialArray);
	}
	
	/// <summary>
	/// Spends one unit of the material at aIndex. It counts the unit under its refId, reads the
	/// reduction from the constant MATERIAL_LV plus the refId's last digit, lowers actualZelCost at
	/// once and queues the same amount for the display. Example: a cost of 1000 and a constant of
	/// 300 give actualZelCost 700, and the label counts down from 1000 once the sprite lands.
	/// </summary>
	public void materialClick(int aIndex){
		CommonAPI.debug("material click: "+aIndex);
		
		audioController.playButtonAudio ();
		
		// Stops any count-up left over from a reset so it cannot run against the new count-down.
		animateZelCostPlus = 0;
		
		GameData gameData = game.getGameData();
		SpiritMaterial spiritMaterial = gameData.getMaterialByGemType (spiritGemType)[aIndex];
		
		if( !clickedMaterialArray.ContainsKey(spiritMaterial.getMaterialRefId ()) ){
			clickedMaterialArray.Add (spiritMaterial.getMaterialRefId (), 1);
		}else{
			clickedMaterialArray[spiritMaterial.getMaterialRefId ()]++;
		}
		
		string materialRefId = spiritMaterial.getMaterialRefId ();
		int reduceZelCost = int.Parse (gameData.getConstant ("MATERIAL_LV"+materialRefId.Substring (materialRefId.Length-1)));
		
		reducedCostArray.Add (reduceZelCost);
		
		actualZelCost = actualZelCost-reduceZelCost;
		
		// The quantity drops locally before the redraw, so spending the last unit disables its
		// slot at once.
		gameData.decreaseMaterialQuantityByRefId (spiritMaterial.getMaterialRefId ());
		updateScreenMaterialCount ();
		
		moveMaterialToUpgrade (aIndex);
		
		if( game.getPlayer().getTutorialProgressStatus()==TutorialProgressStatus.kTutorialProgressStatusSpiritUpgradeClick2 ){
			ViewController viewController = GameObject.Find ("ViewController").GetComponent<ViewController>();
			viewController.startBubbleTutorial (game.getPlayer().getTutorialProgressStatus());
		}
	}
	
	/// <summary>
	/// Undoes all chosen materials. It stops the count-down, restores the table cost for the next
	/// level, and sets animateZelCostPlus to the gap between that cost and the shown value; for
	/// example, actual 1000 with 700 shown counts up by 300.
	/// </summary>
	public void resetClick(){
		CommonAPI.debug("reset click");
		
		audioController.playButtonAudio ();
		
		GameData gameData = game.getGameData();
		
		animateZelCost = 0;
		actualZelCost = gameData.getSpiritLevelUpZelRequiredByRefId (""+ (gameData.getSpirit (selectedSpiritIndex).getLevel()+1));
		animateZelCostPlus = actualZelCost-zelCost;
		
		moveUpgradeToMaterial (clickedMaterialArray);
		updateScreenMaterialCountReset (clickedMaterialArray);
		// Cleared last because the two calls above still read it.
		clickedMaterialArray.Clear ();
	}
	
	public void closeClick(){
		CommonAPI.debug("close click");
		
		audioController.playButtonAudio ();
		
		ViewController viewController = GameObject.Find ("ViewController").GetComponent<ViewController>();
		viewController.destroySpiritUpgrade ();
	}
	
	/// <summary>
	/// Handles the oldest sprite in flight: it destroys the sprite and moves the matching queued
	/// reduction into animateZelCost, so the label starts counting down only when the sprite
	/// arrives. This relies on sprites and reductions being queued in the same order; a null entry
	/// is left in place.
	/// </summary>
	void materialMoveComplete(){
		if( materialObjectArray.Count>0 ){
			GameObject materialObject = materialObjectArray[0];
			if( materialObject!=null ){
				commonScreenObject.destroyPrefabImmediate (materialObject);
				materialObjectArray.RemoveAt (0);
				
				int reducedCost = reducedCostArray[0];
				animateZelCost += reducedCost;
				
				reducedCostArray.RemoveAt (0);
			}
		}
	}
	
	/// <summary>
	/// Removes the oldest returning sprite; the quantities were already restored by resetClick.
	/// </summary>
	void materialMoveBackComplete(){
		if( materialObjectArray.Count>0 ){
			GameObject materialObject = materialObjectArray[0];
			if( materialObject!=null ){
				commonScreenObject.destroyPrefabImmediate (materialObject);
				materialObjectArray.RemoveAt (0);
			}
		}
	}
	
	/// <summary>
	/// Empties the chosen materials, opens the level-up screen, and hides the tutorial mask at the
	/// matching step.
	/// </summary>
	public void upgradeSpiritUpdateUI(){
		clickedMaterialArray.Clear ();
		
		ViewController viewController = GameObject.Find ("ViewController").GetComponent<ViewController>();
		viewController.startSpiritUpgradeLevelUp ();
		
		if( game.getPlayer().getTutorialProgressStatus()==TutorialProgressStatus.kTutorialProgressStatusSpiritUpgrade2 ){
			viewController.hideBlackMaskPopUp();
		}
	}
}
