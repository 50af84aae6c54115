/*
 * Runs the power-up selection screen. Start builds one grid button per catalog power-up, sets the
 * labels, then refreshes the two equipped slots. Every click handler changes the player's equipped
 * list, or asks the server to buy, and then reruns updateScreenPowerUpSlot. That method redraws
 * both slots, refreshes CustomizeController and ends in updateScreenPowerUp, which recomputes each
 * grid item's quantity and buy/plus button state. Grid item d always stands for
 * gameData.getPowerUp(d).
 */
using System.Collections.Generic;
using UnityEngine;
using WyrmTale;

public class PowerUpSelectController : MonoBehaviour
{
	// game
	AudioController audioController;
	Game game;
	CommonScreenObject commonScreenObject;
	
	// local
	List<GameObject> gridObjectArray;
	/// <summary>
	/// Catalog index from the last buy or add click; powerUpBuyUpdateUI equips whichever entry it
	/// holds.
	/// </summary>
	int selectedPowerUpIndex;

	// Use this for initialization
	void Start()
	{
		audioController			= GameObject.Find("AudioController").GetComponent<AudioController>();
		game					= GameObject.Find("Game").GetComponent<Game>();
		commonScreenObject		= GameObject.Find("CommonScreenObject").GetComponent<CommonScreenObject>();
		
		gridObjectArray = new List<GameObject>();
		selectedPowerUpIndex = 0;
		
		// The grid must be built first, because updateScreenPowerUpSlot ends by walking
		// gridObjectArray, which is allocated just above.
		createScreenPowerUp(game.getGameData().getPowerUpArray());
		updateScreenText();
		updateScreenPowerUpSlot();
    }
	
	// Update is called once per frame
	void Update()
	{
	
	}
	
	void createScreenPowerUp(List<PowerUp> aArray)
	{
		GameData gameData					= game.getGameData();
		
		GameObject powerUpSelectGridObj		= GameObject.Find("PowerUpSelectGrid");
		
		int gridIndex						= 0;
		foreach(PowerUp powerUp in aArray)
		{
			// Each item is named by its catalog position, so the third power-up becomes
			// "PowerUpItem2".
			GameObject gridItem				= commonScreenObject.createPrefab(powerUpSelectGridObj, "PowerUpItem" + gridIndex, "Prefab/PowerUpSelect/PowerUpSelectButton", Vector3.zero, Vector3.one);
			
			GameObject qtyObj					= gridItem.transform.FindChild("PowerUpSelectQuantity").gameObject;
			GameObject qtyLbl					= qtyObj.transform.FindChild("PowerUpSelectQuantityLbl").gameObject;
			UILabel powerUpQty					= qtyLbl.GetComponent<UILabel>();
			powerUpQty.text						= "" + powerUp.getQuantity();
			
			// The quantity badge is hidden at zero, leaving room for the buy button shown further
			// down.
			if(powerUp.getQuantity() == 0)
			{
				commonScreenObject.showImage(qtyObj, false);
			}
			else
			{
				commonScreenObject.showImage(qtyObj, true);
				
				//set alignment
				if(powerUp.getQuantity() > 9)
				{
					// A quantity above 9, such as 12, keeps the label at x 0; a single digit such
					// as 7 is nudged to x -2 so it stays centred in the badge.
					qtyLbl.transform.localPosition				= new Vector3(0, -1, 0);
				}
				else
				{
					qtyLbl.transform.localPosition				= new Vector3(-2, -1, 0);
				}
			}
			
			GameObject imgObj					= gridItem.transform.FindChild("PowerUpSelectImage").gameObject;
			UISprite powerUpImg					= imgObj.GetComponent<UISprite>();
			powerUpImg.spriteName				= CommonAPI.getAtlasPowerUpName(powerUp.getPowerUpType());
			
			//fill title label
			GameObject powerUpSelectTitleLblObj	= gridItem.transform.FindChild("PowerUpSelectTitleLbl").gameObject;
			UILabel powerUpSelectTitle			= powerUpSelectTitleLblObj.GetComponent<UILabel>();
			powerUpSelectTitle.text				= powerUp.getPowerUpName();
			
			//fill desc label
			GameObject powerUpSelectDescLblObj	= gridItem.transform.FindChild("PowerUpSelectDescLbl").gameObject;
			UILabel powerUpSelectDesc			= powerUpSelectDescLblObj.GetComponent<UILabel>();
			powerUpSelectDesc.text				= powerUp.getPowerUpDescription();
			
			//buy button
			GameObject buyButtonObj				= gridItem.transform.FindChild("PowerUpSelectBuyButton").gameObject;
			
			//buy button title
			GameObject buyButtonTitleObj		= buyButtonObj.transform.FindChild("PowerUpSelectBuyTitle").gameObject;
			UILabel buyButtonTitle				= buyButtonTitleObj.GetComponent<UILabel>();
			buyButtonTitle.text					= "" + gameData.getTextByRefId("UIText145");
			
			//buy button cost
			GameObject buyButtonCostObj			= buyButtonObj.transform.FindChild("PowerUpSelectBuyLbl").gameObject;
			UILabel buyButtonCost				= buyButtonCostObj.GetComponent<UILabel>();
			buyButtonCost.text					= "" + powerUp.getCost();
			
			GameObject buyButtonIconObj			= buyButtonObj.transform.FindChild("PowerUpSelectBuyCoin").gameObject;
			UISprite buyButtonIcon				= buyButtonIconObj.GetComponent<UISprite>();
			buyButtonIcon.spriteName			= CommonAPI.getAtlasCostType(powerUp.getCostType());
			
			// The buy button appears only when none are owned; updateScreenPowerUp later reapplies
			// this rule and also toggles the plus button.
			if(powerUp.getQuantity() == 0)
			{
				commonScreenObject.showImage(buyButtonObj, true);
			}
			else
			{
				commonScreenObject.showImage(buyButtonObj, false);
			}
			
			// Items are added in catalog order, which is what lets updateScreenPowerUp pair
			// gridObjectArray[d] with gameData.getPowerUp(d).
			gridObjectArray.Add(gridItem);	
			gridIndex++;
		}
	}
	
	void updateScreenText()
	{
		GameData gameData							= game.getGameData();
		
		GameObject powerUpTitleLblObj				= GameObject.Find("PowerUpTitleLbl");
		UILabel	powerUpTitleLbl						= powerUpTitleLblObj.GetComponent<UILabel>();
		powerUpTitleLbl.text						= gameData.getTextByRefId("UIText152");
		
		GameObject powerUpEquipTitleLblObj			= GameObject.Find("PowerUpEquipTitleLbl");
		UILabel	powerUpEquipTitleLbl				= powerUpEquipTitleLblObj.GetComponent<UILabel>();
		powerUpEquipTitleLbl.text					= gameData.getTextByRefId("UIText152");
		
		GameObject powerUp1AddLblObj				= GameObject.Find("PowerUp1AddLbl");
		UILabel	powerUp1AddLbl						= powerUp1AddLblObj.GetComponent<UILabel>();
		powerUp1AddLbl.text							= gameData.getTextByRefId("powerUpAdd");
		
		GameObject powerUp2AddLblObj				= GameObject.Find("PowerUp2AddLbl");
		UILabel	powerUp2AddLbl						= powerUp2AddLblObj.GetComponent<UILabel>();
		powerUp2AddLbl.text							= gameData.getTextByRefId("powerUpAdd");
	}
	
	void updateScreenPowerUpSlot()
	{
		Player player								= game.getPlayer();
		GameData gameData							= game.getGameData();
		
		List<PowerUp> equippedPowerUpArray			= player.getPowerUpArray();

		GameObject powerUp1LblObj					= GameObject.Find("PowerUp1AddLbl");
		UILabel powerUp1Lbl							= powerUp1LblObj.GetComponent<UILabel>();
		GameObject powerUp1ImageObj					= GameObject.Find("PowerUp1Image");
		UISprite powerUp1Image						= powerUp1ImageObj.GetComponent<UISprite>();
		
		GameObject powerUp1MinusButtonObj			= GameObject.Find("PowerUp1MinusButton");
		
		// Slot 1 is filled once at least one power-up is equipped. Its "add" label and icon swap
		// through alpha, so the slot shows either the prompt or the icon, never both.
		if(equippedPowerUpArray.Count > 0)
		{
			PowerUp powerUp1						= player.getPowerUp(0);
			powerUp1Image.spriteName				= CommonAPI.getAtlasPowerUpName(powerUp1.getPowerUpType());
			commonScreenObject.showImage(powerUp1MinusButtonObj, true);
			
			powerUp1Lbl.alpha						= 0;
			powerUp1Image.alpha						= 1;
		}
		else
		{
			commonScreenObject.showImage(powerUp1MinusButtonObj, false);
			
			powerUp1Lbl.alpha						= 1;
			powerUp1Image.alpha						= 0;
		}
		
		GameObject powerUp2LblObj					= GameObject.Find("PowerUp2AddLbl");
		UILabel powerUp2Lbl							= powerUp2LblObj.GetComponent<UILabel>();
		GameObject powerUp2ImageObj					= GameObject.Find("PowerUp2Image");
		UISprite powerUp2Image						= powerUp2ImageObj.GetComponent<UISprite>();
		
		GameObject powerUp2MinusButtonObj			= GameObject.Find("PowerUp2MinusButton");

		// Slot 2 needs a second equipped power-up; with only one, it falls back to the "add"
		// prompt and hides its minus button.
		if(equippedPowerUpArray.Count > 1)
		{
			PowerUp powerUp2						= player.getPowerUp(1);
			powerUp2Image.spriteName				= CommonAPI.getAtlasPowerUpName(powerUp2.getPowerUpType());
			commonScreenObject.showImage(powerUp2MinusButtonObj, true);
			
			powerUp2Lbl.alpha						= 0;
			powerUp2Image.alpha						= 1;
		}
		else
		{
			commonScreenObject.showImage(powerUp2MinusButtonObj, false);
			
			powerUp2Lbl.alpha						= 1;
			powerUp2Image.alpha						= 0;
		}
		
		// CustomizeController is refreshed before the grid buttons, so its power-up display
		// follows every equip or remove made here.
		CustomizeController customizeController		= GameObject.Find("CustomizeController").GetComponent<CustomizeController>();
		customizeController.updateScreenPowerUp();
		
		//update button state
		updateScreenPowerUp();
	}

	void updateScreenPowerUp()
	{
		GameData gameData							= game.getGameData();
		
		List<PowerUp> powerUpArray					= gameData.getPowerUpArray();
		List<PowerUp> playerPowerUpArray			= game.getPlayer().getPowerUpArray();
		
		// Collects the catalog indices of equipped power-ups, in catalog order. The break adds
		// each index at most once, so two equipped copies of one entry give a single index.
		List<int> playerPowerUpIndexArray			= new List<int>();
		int d										= 0;
		foreach(PowerUp powerUp in powerUpArray)
		{
			foreach(PowerUp playerPowerUp in playerPowerUpArray)
			{
				if(powerUp.getPowerUpRefId() == playerPowerUp.getPowerUpRefId())
				{
					playerPowerUpIndexArray.Add(d);
					break;
				}
			}
			
			d++;
		}

		d											= 0;
		// Quantities are read from the catalog entry at the same index as the grid item, redoing
		// the badge logic from createScreenPowerUp.
		foreach(GameObject gridObject in gridObjectArray)
		{
			PowerUp powerUp							= gameData.getPowerUp(d);
			
			GameObject qtyObj						= gridObject.transform.FindChild("PowerUpSelectQuantity").gameObject;
			GameObject qtyLbl						= qtyObj.transform.FindChild("PowerUpSelectQuantityLbl").gameObject;
			UILabel powerUpQty						= qtyLbl.GetComponent<UILabel>();
			powerUpQty.text							= "" + powerUp.getQuantity();
			
			if(powerUp.getQuantity() == 0)
			{
				commonScreenObject.showImage(qtyObj, false);
			}
			else
			{
				commonScreenObject.showImage(qtyObj, true);
				
				//set alignment
				if(powerUp.getQuantity() > 9)
				{
					qtyLbl.transform.localPosition	= new Vector3(0, -1, 0);
				}
				else
				{
					qtyLbl.transform.localPosition	= new Vector3(-2, -1, 0);
				}
			}
			
			GameObject buyButtonObj					= gridObject.transform.FindChild("PowerUpSelectBuyButton").gameObject;
			
			GameObject buyButtonBgObj				= buyButtonObj.transform.FindChild("PowerUpSelectBuyBg").gameObject;
			UISprite buyButtonBg					= buyButtonBgObj.GetComponent<UISprite>();
			
			GameObject addButtonObj					= gridObject.transform.FindChild("PowerUpSelectPlusButton").gameObject;
			UISprite addButtonBg					= addButtonObj.GetComponentInChildren<UISprite>();

			// Owned power-ups show the plus button and unowned ones the buy button. In both cases
			// the same greying rule follows: it depends on how many distinct catalog entries are
			// equipped.
			if(powerUp.getQuantity() > 0)
			{
				commonScreenObject.showImage(buyButtonObj, false);
				commonScreenObject.showImage(addButtonObj, true);
				
				//disable add button if powerup is in used
				if(playerPowerUpIndexArray.Count > 1)
				{
					// With two distinct entries equipped both slots are full, so every plus button
					// is greyed and unclickable.
					addButtonBg.color				= new Color(0.5f, 0.5f, 0.5f);
					commonScreenObject.enableClick(addButtonObj, false);
				}
				else if(playerPowerUpIndexArray.Count > 0)
				{	
					// With one equipped entry, only that entry is blocked. If catalog index 2 is
					// equipped, item 2 is greyed and every other item stays white and clickable.
					if(d == playerPowerUpIndexArray[0])
					{
						addButtonBg.color			= new Color(0.5f, 0.5f, 0.5f);
						commonScreenObject.enableClick(addButtonObj, false);
					}
					else
					{
						addButtonBg.color			= new Color(1, 1, 1);
						commonScreenObject.enableClick(addButtonObj, true);
					}
				}
				else
				{
					addButtonBg.color				= new Color(1, 1, 1);
					commonScreenObject.enableClick(addButtonObj, true);
				}
			}
			else
			{
				// The buy button follows the same rule, so an equipped entry whose catalog
				// quantity has reached zero cannot be bought from its own item.
				commonScreenObject.showImage(buyButtonObj, true);
				commonScreenObject.showImage(addButtonObj, false);
				
				//disable buy button if powerup is in used
				if(playerPowerUpIndexArray.Count > 1)
				{
					buyButtonBg.color				= new Color(0.5f, 0.5f, 0.5f);
					commonScreenObject.enableClick(buyButtonObj, false);
				}
				else if(playerPowerUpIndexArray.Count > 0)
				{	
					if(d == playerPowerUpIndexArray[0])
					{
						buyButtonBg.color			= new Color(0.5f, 0.5f, 0.5f);
						commonScreenObject.enableClick(buyButtonObj, false);
					}
					else
					{
						buyButtonBg.color			= new Color(1, 1, 1);
						commonScreenObject.enableClick(buyButtonObj, true);
					}
				}
				else
				{
					buyButtonBg.color				= new Color(1, 1, 1);
					commonScreenObject.enableClick(buyButtonObj, true);
				}
			}
			
			d++;
		}
	}
	
	/// <summary>
	/// The purchase is sent by ref id. The index is stored first, so powerUpBuyUpdateUI can equip
	/// the same entry afterwards.
	/// </summary>
	public void buyClick(int aIndex)
	{
		CommonAPI.debug("buy click: " + aIndex);
		audioController.playButtonAudio();
		
		selectedPowerUpIndex										= aIndex;
		
		GameData gameData											= game.getGameData();
		NetworkController networkController							= GameObject.Find("NetworkController").GetComponent<NetworkController>();
		networkController.buyPowerUp(gameData.getPowerUp(aIndex).getPowerUpRefId());
	}

	public void addClick(int aIndex)
	{
		CommonAPI.debug("add click: " + aIndex);
		audioController.playButtonAudio();
		
		selectedPowerUpIndex				= aIndex;
		
		Player player				= game.getPlayer();
		GameData gameData			= game.getGameData();
		// Equips the catalog entry at aIndex, then redraws the slots and buttons.
		player.addPowerUpByObject(gameData.getPowerUp(aIndex));
		
		updateScreenPowerUpSlot();
	}
	
	public void minusClick(int aIndex)
	{
		CommonAPI.debug("minus click: " + aIndex);
		audioController.playButtonAudio();
		
		Player player	= game.getPlayer();
		// Unlike add and buy, aIndex here is passed straight to player.removePowerUp rather than
		// used as a catalog index.
		player.removePowerUp(aIndex);
		
		updateScreenPowerUpSlot();
	}

	public void closeClick()
	{
		CommonAPI.debug("close click");
		audioController.playButtonAudio();
		
		ViewController viewController	= GameObject.Find("ViewController").GetComponent<ViewController>();
		viewController.destroyPowerUpSelect();
	}
	
	/// <summary>
	/// Equips the entry chosen by the last buyClick (or addClick) and redraws; a later click in
	/// between would change which entry this equips.
	/// </summary>
	public void powerUpBuyUpdateUI()
	{
		Player player							= game.getPlayer();
		GameData gameData						= game.getGameData();
		
		player.addPowerUpByObject(gameData.getPowerUp(selectedPowerUpIndex));
		updateScreenPowerUpSlot();
	}
}
