/*
 * Shows the rewards from opening mystery boxes in a popup: it parses a server response, writes the
 * new counts into the player and game data, fills in the reward sprite and labels, and plays a
 * chained tween animation. loadContent handles the first reward. When the response carries an
 * array of rewards, the array and currentRewardIndex are kept, and each closeMysteryBox call moves
 * to the next reward through continueOpenMysteryBox until the last one closes the popup. The
 * animation runs as a chain: each step sets its tween's eventReceiver and callWhenFinished to the
 * next method's name, from startAnimateMysteryBox through to finishAnimation. Only at the end of
 * that chain do finishAnimating and the frame collider allow the tap that calls closeMysteryBox.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

using WyrmTale;

/// <summary>
/// Every scene object is looked up by name in Awake. The reward methods and the animation steps
/// then share those references, along with the reward list, its index and two flags.
/// </summary>
public class MysteryBoxPopupController : MonoBehaviour
{
	#region Member Variables
	private Game game;
	
	#region Current Reward
	// Reward data, if multiple boxes are opened at the same time
	JSON[] rewardDataList;
	/// <summary>
	/// Index into rewardDataList of the reward on screen. It is set to 0 in Awake, and only
	/// closeMysteryBox increases it, one step per call.
	/// </summary>
	int currentRewardIndex;
	#endregion
	
	#region UI object
	/// <summary>
	/// Parts of the closed box that are animated before the reveal. The white cover and bottom
	/// copies carry the flash fade.
	/// </summary>
	private GameObject mysteryBox;
	private GameObject boxCover;
	private GameObject boxBottom;
	private GameObject boxCoverWhite;
	private GameObject boxBottomWhite;
	private GameObject mysteryBoxFlash;
	private GameObject eyeIcon;
	
	/// <summary>
	/// Objects of the revealed content. flashEverything makes them visible after the box itself is
	/// hidden.
	/// </summary>
	private GameObject mysteryBoxContent;
	private GameObject congratsLabel;
	private GameObject contentLabel;
	private GameObject itemContent;
	private GameObject itemStar;
	private GameObject tapContinueLabel;
	
	/// <summary>
	/// Rotated every frame by Update once spinGlow is true.
	/// </summary>
	private GameObject itemContentglow;
	/// <summary>
	/// Disabled in Awake and enabled only by finishAnimation, so the popup frame takes no press
	/// while the animation is still running.
	/// </summary>
	private BoxCollider popupFrameCollider;
	#endregion
	
	#region Helper Functions
	/// <summary>
	/// Switched on by flashEverything and read by Update to spin the glow.
	/// </summary>
	private bool spinGlow;
	/// <summary>
	/// Becomes true when the congratulations label finishes fading in. Callers read it through
	/// getFinishAnimating.
	/// </summary>
	private bool finishAnimating;
	#endregion
	#endregion
	
	/// <summary>
	/// GameObject.Find returns only active objects. Every name looked up here must therefore belong
	/// to an active object when Awake runs, or the later GetComponent calls and SetActive calls on
	/// it throw a NullReferenceException.
	/// </summary>
	void Awake()
	{
		game = GameObject.Find("Game").GetComponent<Game>();
		
		rewardDataList = null;
		currentRewardIndex = 0;
		
		#region Game object
		mysteryBox = GameObject.Find("mysteryBox");
		boxCover = GameObject.Find("boxCover");
		boxBottom = GameObject.Find("boxBottom");
		boxCoverWhite = GameObject.Find("boxCoverWhite");
		boxBottomWhite = GameObject.Find("boxBottomWhite");
		mysteryBoxFlash = GameObject.Find("mysteryBoxFlash");
		eyeIcon = GameObject.Find("eyeIcon");
		
		mysteryBoxContent = GameObject.Find("mysteryBoxContent");
		congratsLabel = GameObject.Find("congratsLabel");
		contentLabel = GameObject.Find("contentLabel");
		itemContent = GameObject.Find("itemContent");
		itemStar = GameObject.Find("itemStar");
		tapContinueLabel = GameObject.Find("tapContinueLabel");
		
		itemContentglow = GameObject.Find("itemContentGlow");
		
		// The collider is taken from the frame object so that it can be disabled below and enabled
		// again in finishAnimation.
		popupFrameCollider = GameObject.Find("mysteryPopupFrame").GetComponent<BoxCollider>();
		#endregion
		
		#region Helper Functions
		spinGlow = false;
		finishAnimating = false;
		#endregion	
		
		// The star is hidden by default. Only the MATERIAL reward type switches it on, to show the
		// rarity.
		itemStar.SetActive(false);
		popupFrameCollider.enabled = false;	// Don't allow the press
	}
	
	/// <summary>
	/// Spins the glow about the z axis at 25 degrees per second. Multiplying by deltaTime keeps the
	/// speed independent of frame rate: at 60 fps each frame turns it by about 0.42 degrees.
	/// </summary>
	void Update()
	{
		if (spinGlow)
		{
			itemContentglow.transform.Rotate(0.0f, 0.0f, 25.0f * Time.deltaTime);
		}
	}
	
	#region API
	/// <summary>
	/// JSONstring must hold a "value" object with a "Reward" entry, and may also hold "Player" and
	/// "MysteryBox" blocks. With openMultiple set, "Reward" is read as an array and the entry at
	/// currentRewardIndex is shown, which is 0 on a first open. Otherwise "Reward" is read as a
	/// single object and rewardDataList stays null.
	/// </summary>
	public void loadContent(string JSONstring, bool openMultiple)
	{
		// Plays the opening sound as soon as the data arrives. startAnimateCoverOpen plays the
		// same sound again when the lid lifts.
		GameObject.Find("AudioController").GetComponent<AudioController>().playOpenMysteryAudio();
		
		JSON inputJSON = new JSON();
		JSON valueJSON = new JSON();
		JSON rewardDataJSON = new JSON();
		JSON updateContent = new JSON();
		JSON playerDataJSON = new JSON();
		
		inputJSON.serialized = JSONstring;
		// All later reads go through this inner "value" object, not the outer response.
		valueJSON = inputJSON.ToJSON("value");		// Get {success, value}
		
		// This choice decides whether closeMysteryBox later steps through more rewards: a null
		// rewardDataList makes it close the popup at once.
		if (openMultiple) 
		{
			// The whole array is kept so that continueOpenMysteryBox can show the remaining
			// entries. An empty array makes the index lookup below throw.
			rewardDataList = valueJSON.ToArray<JSON>("Reward");
			rewardDataJSON = rewardDataList[currentRewardIndex];
		}
		else 
		{
			rewardDataJSON = valueJSON.ToJSON("Reward");			// Get {Reward}
		}
		
		// Picks the sub-object of "update" whose key is the reward's own "updateType" value. For
		// example, an updateType of "X" makes updateContent equal to reward.update.X. Each case
		// below reads its new absolute total from that sub-object.
		updateContent = rewardDataJSON.ToJSON("update").ToJSON(rewardDataJSON.ToString("updateType"));
		
		congratsLabel.GetComponent<UILabel>().text = game.getGameData().getTextByRefId("inGameText109");
		
		itemContent.GetComponent<UISprite>().spriteName = rewardDataJSON.ToString("image");
		
		// Each recognised type sets the item size, writes the count label and stores the new
		// totals. A type that matches no case writes nothing, and the reward name is then appended
		// to whatever text the label already holds.
		switch (rewardDataJSON.ToString("type"))
		{
		case "MYSTERY_BOX":
		case "MYSTERY_BOX_2":
		case "MYSTERY_BOX_3":
		{
			itemContent.GetComponent<UISprite>().width = 150;
			itemContent.GetComponent<UISprite>().height = 150;
			
			// The Arabic text leaves out the NGUI colour tags. Other languages wrap the count in a
			// colour span that is closed by "[-]".
			if (Constants.LANGUAGE == LanguageType.kLanguageTypeArabic)
			{
				contentLabel.GetComponent<UILabel>().text = game.getGameData().getTextByRefId("inGameText110") + " " + rewardDataJSON.ToString("qty") + "x ";
			}
			else
			{
				// For a qty of 3 this gives the localized prefix, then " 3x ", in colour. The
				// reward name is appended after the switch.
				contentLabel.GetComponent<UILabel>().text = "[F1E055]" + game.getGameData().getTextByRefId("inGameText110") + " " + rewardDataJSON.ToString("qty") + "x [-]";
			}
			
			// Copies the box entry from the reward's own update.MysteryBox onto the player: its
			// ID, its integer quantity, its raw type string and the BoxType parsed from that
			// string.
			if (valueJSON.fields.ContainsKey("Reward"))
			{
				JSON updateJSON = rewardDataJSON.ToJSON("update");
				JSON mysteryboxUpdateJSON = updateJSON.ToJSON("MysteryBox");
				string boxType = mysteryboxUpdateJSON.ToString("boxType");
				BoxType scriptBoxType = CommonAPI.getBoxType(boxType);
				
				string boxTypeString = CommonAPI.getBoxTypeString(scriptBoxType);
				GameObject.Find("Game").GetComponent<Game>().getPlayer().setMysteryBox(mysteryboxUpdateJSON.ToString("mysteryBoxID"), mysteryboxUpdateJSON.ToInt("quantity"), boxType, scriptBoxType);
			}
			
			if (valueJSON.fields.ContainsKey("Player")) 
			{
				playerDataJSON = valueJSON.ToJSON("Player"); 				// Get {Player}
				// The shard total is overwritten with the value from the Player block, not added
				// to. Convert.ToInt32 throws a FormatException if that string is not numeric.
				GameObject.Find("Game").GetComponent<Game>().getPlayer().setShard(Convert.ToInt32(playerDataJSON.ToString("shard")));
			}
			
			// Sets the quantity of the player's box whose type is named in updateContent. This
			// runs on every mystery-box reward, after setMysteryBox above.
			GameObject.Find("Game").GetComponent<Game>().getPlayer().getMysteryBoxByType(CommonAPI.getBoxType(updateContent.ToString("boxType"))).setQuantity(Convert.ToInt32(updateContent.ToString("quantity")));
			
			// A top-level MysteryBox block describes the box that was opened. Its type selects the
			// box art used by the animation, and its quantity becomes the player's remaining count
			// of that type.
			if (valueJSON.fields.ContainsKey("MysteryBox")) 
			{
				JSON mysteryBoxJSON = valueJSON.ToJSON("MysteryBox");
				changeBoxSprites(mysteryBoxJSON.ToString("boxType"));
				
				GameObject.Find("Game").GetComponent<Game>().getPlayer().getMysteryBoxByType(CommonAPI.getBoxType(mysteryBoxJSON.ToString("boxType"))).setQuantity(Convert.ToInt32(mysteryBoxJSON.ToString("quantity")));
			}
			break;
		}
		case "MATERIAL":
		{
			itemContent.GetComponent<UISprite>().width = 150;
			itemContent.GetComponent<UISprite>().height = 150;
			
			if (Constants.LANGUAGE == LanguageType.kLanguageTypeArabic)
			{
				contentLabel.GetComponent<UILabel>().text = game.getGameData().getTextByRefId("inGameText110") + " " + rewardDataJSON.ToString("qty") + "x ";
			}
			else
			{
				contentLabel.GetComponent<UILabel>().text = "[F1E055]" + game.getGameData().getTextByRefId("inGameText110") + " " + rewardDataJSON.ToString("qty") + "x [-]";
			}
			
			// The rarity is read from the last character of the refID. For example, a refID ending
			// in "2" selects the 2-star sprite at 61 by 34. An empty refID makes the index -1 and
			// throws.
			char[] rarityTemp = rewardDataJSON.ToString("refID").ToCharArray();
			
			itemStar.SetActive(true);
			
			// The star widths grow by 26 for each added star: 35, then 61, then 87. A last
			// character other than 1, 2 or 3 leaves the star active with whatever sprite and size
			// it had before.
			switch (rarityTemp[rarityTemp.Length - 1].ToString())
			{
			case "1":
			{
				itemStar.GetComponent<UISprite>().spriteName = "1-star";
				itemStar.GetComponent<UISprite>().width = 35;
				itemStar.GetComponent<UISprite>().height = 34;
				break;
			}
			case "2":
			{
				itemStar.GetComponent<UISprite>().spriteName = "2-star";
				itemStar.GetComponent<UISprite>().width = 61;
				itemStar.GetComponent<UISprite>().height = 34;
				break;
			}
			case "3":
			{
				itemStar.GetComponent<UISprite>().spriteName = "3-star";
				itemStar.GetComponent<UISprite>().width = 87;
				itemStar.GetComponent<UISprite>().height = 34;
				break;
			}
			}
			
			if (valueJSON.fields.ContainsKey("Player")) 
			{
				playerDataJSON = valueJSON.ToJSON("Player"); 				// Get {Player}
				GameObject.Find("Game").GetComponent<Game>().getPlayer().setShard(Convert.ToInt32(playerDataJSON.ToString("shard")));
			}
			
			// The material's count is set to the absolute quantity from the update block, not
			// increased by qty.
			GameObject.Find("Game").GetComponent<Game>().getGameData().getMaterialByRefId(rewardDataJSON.ToString("refID")).setQuantity(Convert.ToInt32(updateContent.ToString("quantity")));
			
			if (valueJSON.fields.ContainsKey("MysteryBox")) 
			{
				JSON mysteryBoxJSON = valueJSON.ToJSON("MysteryBox");
				changeBoxSprites(mysteryBoxJSON.ToString("boxType"));
				
				GameObject.Find("Game").GetComponent<Game>().getPlayer().getMysteryBoxByType(CommonAPI.getBoxType(mysteryBoxJSON.ToString("boxType"))).setQuantity(Convert.ToInt32(mysteryBoxJSON.ToString("quantity")));
			}
			break;
		}
		case "POWERUP":
		{
			itemContent.GetComponent<UISprite>().width = 150;
			itemContent.GetComponent<UISprite>().height = 150;
			
			if (Constants.LANGUAGE == LanguageType.kLanguageTypeArabic)
			{
				contentLabel.GetComponent<UILabel>().text = game.getGameData().getTextByRefId("inGameText110") + " " + rewardDataJSON.ToString("qty") + "x ";
			}
			else
			{
				contentLabel.GetComponent<UILabel>().text = "[F1E055]" + game.getGameData().getTextByRefId("inGameText110") + " " + rewardDataJSON.ToString("qty") + "x [-]";
			}
			
			if (valueJSON.fields.ContainsKey("Player")) 
			{
				playerDataJSON = valueJSON.ToJSON("Player"); 				// Get {Player}
				GameObject.Find("Game").GetComponent<Game>().getPlayer().setShard(Convert.ToInt32(playerDataJSON.ToString("shard")));
			}
			
			GameObject.Find("Game").GetComponent<Game>().getGameData().getPowerUpByRefId(rewardDataJSON.ToString("refID")).setQuantity(Convert.ToInt32(updateContent.ToString("quantity")));
			
			if (valueJSON.fields.ContainsKey("MysteryBox")) 
			{
				JSON mysteryBoxJSON = valueJSON.ToJSON("MysteryBox");
				changeBoxSprites(mysteryBoxJSON.ToString("boxType"));
				
				GameObject.Find("Game").GetComponent<Game>().getPlayer().getMysteryBoxByType(CommonAPI.getBoxType(mysteryBoxJSON.ToString("boxType"))).setQuantity(Convert.ToInt32(mysteryBoxJSON.ToString("quantity")));
			}
			break;
		}
		// Shard, zel and medal rewards show a count without the "x" suffix.
		case "SHARD":
		{
			itemContent.GetComponent<UISprite>().width = 150;
			itemContent.GetComponent<UISprite>().height = 150;

			if (Constants.LANGUAGE == LanguageType.kLanguageTypeArabic)
			{
				contentLabel.GetComponent<UILabel>().text = game.getGameData().getTextByRefId("inGameText110") + " " + rewardDataJSON.ToString("qty") + " ";
			}
			else
			{
				contentLabel.GetComponent<UILabel>().text = "[F1E055]" + game.getGameData().getTextByRefId("inGameText110") + " " + rewardDataJSON.ToString("qty") + " [-]";
			}
			
			// For a shard reward, the shard total comes from the reward's own update block, and
			// the top-level Player block is not read at all.
			GameObject.Find("Game").GetComponent<Game>().getPlayer().setShard(Convert.ToInt32(updateContent.ToString("shard")));
			
			if (valueJSON.fields.ContainsKey("MysteryBox")) 
			{
				JSON mysteryBoxJSON = valueJSON.ToJSON("MysteryBox");
				changeBoxSprites(mysteryBoxJSON.ToString("boxType"));
				
				GameObject.Find("Game").GetComponent<Game>().getPlayer().getMysteryBoxByType(CommonAPI.getBoxType(mysteryBoxJSON.ToString("boxType"))).setQuantity(Convert.ToInt32(mysteryBoxJSON.ToString("quantity")));
			}
			break;
		}
		case "ZEL":
		{
			itemContent.GetComponent<UISprite>().width = 150;
			itemContent.GetComponent<UISprite>().height = 150;
			
			if (Constants.LANGUAGE == LanguageType.kLanguageTypeArabic)
			{
				contentLabel.GetComponent<UILabel>().text = game.getGameData().getTextByRefId("inGameText110") + " " + rewardDataJSON.ToString("qty") + " ";
			}
			else
			{
				contentLabel.GetComponent<UILabel>().text = "[F1E055]" + game.getGameData().getTextByRefId("inGameText110") + " " + rewardDataJSON.ToString("qty") + " [-]";
			}
			
			if (valueJSON.fields.ContainsKey("Player")) 
			{
				playerDataJSON = valueJSON.ToJSON("Player"); 				// Get {Player}
				GameObject.Find("Game").GetComponent<Game>().getPlayer().setShard(Convert.ToInt32(playerDataJSON.ToString("shard")));
			}
			
			// The Player block's shard value is applied first, and then the zel total from the
			// update block.
			GameObject.Find("Game").GetComponent<Game>().getPlayer().setZel(Convert.ToInt32(updateContent.ToString("zel")));
			
			if (valueJSON.fields.ContainsKey("MysteryBox")) 
			{
				JSON mysteryBoxJSON = valueJSON.ToJSON("MysteryBox");
				changeBoxSprites(mysteryBoxJSON.ToString("boxType"));
				
				GameObject.Find("Game").GetComponent<Game>().getPlayer().getMysteryBoxByType(CommonAPI.getBoxType(mysteryBoxJSON.ToString("boxType"))).setQuantity(Convert.ToInt32(mysteryBoxJSON.ToString("quantity")));
			}
			break;
		}
		case "MEDAL":
		{
			itemContent.GetComponent<UISprite>().width = 150;
			itemContent.GetComponent<UISprite>().height = 150;
			
			if (Constants.LANGUAGE == LanguageType.kLanguageTypeArabic)
			{
				contentLabel.GetComponent<UILabel>().text = game.getGameData().getTextByRefId("inGameText110") + " " + rewardDataJSON.ToString("qty") + " ";
			}
			else
			{
				contentLabel.GetComponent<UILabel>().text = "[F1E055]" + game.getGameData().getTextByRefId("inGameText110") + " " + rewardDataJSON.ToString("qty") + " [-]";
			}
			
			if (valueJSON.fields.ContainsKey("Player")) 
			{
				playerDataJSON = valueJSON.ToJSON("Player"); 				// Get {Player}
				GameObject.Find("Game").GetComponent<Game>().getPlayer().setShard(Convert.ToInt32(playerDataJSON.ToString("shard")));
			}
			
			GameObject.Find("Game").GetComponent<Game>().getPlayer().setMedal(Convert.ToInt32(updateContent.ToString("medal")));
			
			if (valueJSON.fields.ContainsKey("MysteryBox")) 
			{
				JSON mysteryBoxJSON = valueJSON.ToJSON("MysteryBox");
				changeBoxSprites(mysteryBoxJSON.ToString("boxType"));
				
				GameObject.Find("Game").GetComponent<Game>().getPlayer().getMysteryBoxByType(CommonAPI.getBoxType(mysteryBoxJSON.ToString("boxType"))).setQuantity(Convert.ToInt32(mysteryBoxJSON.ToString("quantity")));
			}
			break;
		}
		}
		// Every recognised case ends its label text with a space, so the reward name follows
		// directly after the count.
		contentLabel.GetComponent<UILabel>().text += rewardDataJSON.ToString("mysteryBoxRewardName");
		
		
		// Update Data
		mysteryBoxContent.SetActive(false);
		
		// These two controllers are optional and are skipped when absent. ItemMallController is
		// not checked, so it must be present and active.
		if (GameObject.Find("PlayerStatsController") != null)
			GameObject.Find("PlayerStatsController").GetComponent<PlayerStatsController>().setPlayerStats();
		
		if (GameObject.Find("StatsController") != null)
		{
			GameObject.Find("StatsController").GetComponent<StatsController>().updateScreenPlayerStats();
			GameObject.Find("StatsController").GetComponent<StatsController>().updateMysteryBoxExclaimationMark();
		}
		
		// Reloads the mall's mystery-box content so that the counts written above are shown there.
		GameObject.Find("ItemMallController").GetComponent<ItemMallController>().LoadContent(MallContentType.MallContentTypeMysteryBox);
	}
	
	/// <summary>
	/// Shows rewardDataList[currentRewardIndex] using the same per-type label and data rules as
	/// loadContent. It reads no top-level Player or MysteryBox block, since loadContent applied
	/// those once. It also leaves the content visible, starts no animation and plays no sound.
	/// </summary>
	private void continueOpenMysteryBox()
	{
		JSON rewardDataJSON = new JSON();
		JSON updateContent = new JSON();
		JSON playerDataJSON = new JSON();
		
		rewardDataJSON = rewardDataList[currentRewardIndex]; // Get {Reward}
		// Hides a star left over from a previous MATERIAL reward. The MATERIAL case below switches
		// it back on when needed.
		itemStar.SetActive(false);
		
		// The same updateType lookup as in loadContent, now applied to the current list entry.
		updateContent = rewardDataJSON.ToJSON("update").ToJSON(rewardDataJSON.ToString("updateType"));
		
		congratsLabel.GetComponent<UILabel>().text = game.getGameData().getTextByRefId("inGameText109");
		
		itemContent.GetComponent<UISprite>().spriteName = rewardDataJSON.ToString("image");
		
		switch (rewardDataJSON.ToString("type"))
		{
		case "MYSTERY_BOX":
		case "MYSTERY_BOX_2":
		case "MYSTERY_BOX_3":
		{
			itemContent.GetComponent<UISprite>().width = 150;
			itemContent.GetComponent<UISprite>().height = 150;
			
			if (Constants.LANGUAGE == LanguageType.kLanguageTypeArabic)
			{
				contentLabel.GetComponent<UILabel>().text = game.getGameData().getTextByRefId("inGameText110") + " " + rewardDataJSON.ToString("qty") + "x ";
			}
			else
			{
				contentLabel.GetComponent<UILabel>().text = "[F1E055]" + game.getGameData().getTextByRefId("inGameText110") + " " + rewardDataJSON.ToString("qty") + "x [-]";
			}
			
			// In this path the box entry from update.MysteryBox is always stored. No per-type
			// quantity is set afterwards.
			JSON updateJSON = rewardDataJSON.ToJSON("update");
			JSON mysteryboxUpdateJSON = updateJSON.ToJSON("MysteryBox");
			string boxType = mysteryboxUpdateJSON.ToString("boxType");
			BoxType scriptBoxType = CommonAPI.getBoxType(boxType);
			
			string boxTypeString = CommonAPI.getBoxTypeString(scriptBoxType);
			
			GameObject.Find("Game").GetComponent<Game>().getPlayer().setMysteryBox(mysteryboxUpdateJSON.ToString("mysteryBoxID"), mysteryboxUpdateJSON.ToInt("quantity"), boxType, scriptBoxType);
			break;
		}
		case "MATERIAL":
		{
			itemContent.GetComponent<UISprite>().width = 150;
			itemContent.GetComponent<UISprite>().height = 150;
			
			if (Constants.LANGUAGE == LanguageType.kLanguageTypeArabic)
			{
				contentLabel.GetComponent<UILabel>().text = game.getGameData().getTextByRefId("inGameText110") + " " + rewardDataJSON.ToString("qty") + "x ";
			}
			else
			{
				contentLabel.GetComponent<UILabel>().text = "[F1E055]" + game.getGameData().getTextByRefId("inGameText110") + " " + rewardDataJSON.ToString("qty") + "x [-]";
			}
			
			char[] rarityTemp = rewardDataJSON.ToString("refID").ToCharArray();
			
			itemStar.SetActive(true);
			
			switch (rarityTemp[rarityTemp.Length - 1].ToString())
			{
			case "1":
			{
				itemStar.GetComponent<UISprite>().spriteName = "1-star";
				itemStar.GetComponent<UISprite>().width = 35;
				itemStar.GetComponent<UISprite>().height = 34;
				break;
			}
			case "2":
			{
				itemStar.GetComponent<UISprite>().spriteName = "2-star";
				itemStar.GetComponent<UISprite>().width = 61;
				itemStar.GetComponent<UISprite>().height = 34;
				break;
			}
			case "3":
			{
				itemStar.GetComponent<UISprite>().spriteName = "3-star";
				itemStar.GetComponent<UISprite>().width = 87;
				itemStar.GetComponent<UISprite>().height = 34;
				break;
			}
			}
			
			GameObject.Find("Game").GetComponent<Game>().getGameData().getMaterialByRefId(rewardDataJSON.ToString("refID")).setQuantity(Convert.ToInt32(updateContent.ToString("quantity")));
			break;
		}
		case "POWERUP":
		{
			itemContent.GetComponent<UISprite>().width = 150;
			itemContent.GetComponent<UISprite>().height = 150;
			
			if (Constants.LANGUAGE == LanguageType.kLanguageTypeArabic)
			{
				contentLabel.GetComponent<UILabel>().text = game.getGameData().getTextByRefId("inGameText110") + " " + rewardDataJSON.ToString("qty") + "x ";
			}
			else
			{
				contentLabel.GetComponent<UILabel>().text = "[F1E055]" + game.getGameData().getTextByRefId("inGameText110") + " " + rewardDataJSON.ToString("qty") + "x [-]";
			}
			
			GameObject.Find("Game").GetComponent<Game>().getGameData().getPowerUpByRefId(rewardDataJSON.ToString("refID")).setQuantity(Convert.ToInt32(updateContent.ToString("quantity")));
			break;
		}
		case "SHARD":
		{
			itemContent.GetComponent<UISprite>().width = 150;
			itemContent.GetComponent<UISprite>().height = 150;
			
			if (Constants.LANGUAGE == LanguageType.kLanguageTypeArabic)
			{
				contentLabel.GetComponent<UILabel>().text = game.getGameData().getTextByRefId("inGameText110") + " " + rewardDataJSON.ToString("qty") + " ";
			}
			else
			{
				contentLabel.GetComponent<UILabel>().text = "[F1E055]" + game.getGameData().getTextByRefId("inGameText110") + " " + rewardDataJSON.ToString("qty") + " [-]";
			}

			GameObject.Find("Game").GetComponent<Game>().getPlayer().setShard(Convert.ToInt32(updateContent.ToString("shard")));
			break;
		}
		case "ZEL":
		{
			itemContent.GetComponent<UISprite>().width = 150;
			itemContent.GetComponent<UISprite>().height = 150;
			
			if (Constants.LANGUAGE == LanguageType.kLanguageTypeArabic)
			{
				contentLabel.GetComponent<UILabel>().text = game.getGameData().getTextByRefId("inGameText110") + " " + rewardDataJSON.ToString("qty") + " ";
			}
			else
			{
				contentLabel.GetComponent<UILabel>().text = "[F1E055]" + game.getGameData().getTextByRefId("inGameText110") + " " + rewardDataJSON.ToString("qty") + " [-]";
			}
			
			GameObject.Find("Game").GetComponent<Game>().getPlayer().setZel(Convert.ToInt32(updateContent.ToString("zel")));
			break;
		}
		case "MEDAL":
		{
			itemContent.GetComponent<UISprite>().width = 150;
			itemContent.GetComponent<UISprite>().height = 150;
			
			if (Constants.LANGUAGE == LanguageType.kLanguageTypeArabic)
			{
				contentLabel.GetComponent<UILabel>().text = game.getGameData().getTextByRefId("inGameText110") + " " + rewardDataJSON.ToString("qty") + " ";
			}
			else
			{
				contentLabel.GetComponent<UILabel>().text = "[F1E055]" + game.getGameData().getTextByRefId("inGameText110") + " " + rewardDataJSON.ToString("qty") + " [-]";
			}
			
			GameObject.Find("Game").GetComponent<Game>().getPlayer().setMedal(Convert.ToInt32(updateContent.ToString("medal")));
			break;
		}
		}
		contentLabel.GetComponent<UILabel>().text += rewardDataJSON.ToString("mysteryBoxRewardName");
		
		
		// Update Data
		if (GameObject.Find("PlayerStatsController") != null)
			GameObject.Find("PlayerStatsController").GetComponent<PlayerStatsController>().setPlayerStats();
		
		if (GameObject.Find("StatsController") != null)
		{
			GameObject.Find("StatsController").GetComponent<StatsController>().updateScreenPlayerStats();
			GameObject.Find("StatsController").GetComponent<StatsController>().updateMysteryBoxExclaimationMark();
		}
		
		GameObject.Find("ItemMallController").GetComponent<ItemMallController>().LoadContent(MallContentType.MallContentTypeMysteryBox);
	}
	#endregion
	
	#region Helper Functions
	/// <summary>
	/// Each of the four recognised type strings swaps the cover, the bottom and both white flash
	/// overlays as a set, so that the four always match. An unrecognised type leaves the previous
	/// art in place.
	/// </summary>
	private void changeBoxSprites(string boxType)
	{
		switch (boxType)
		{
		case "MYSTERY_BOX":
		{
			boxCover.GetComponent<UISprite>().spriteName = "box1_top";
			boxBottom.GetComponent<UISprite>().spriteName = "box1_bottom";
			boxCoverWhite.GetComponent<UISprite>().spriteName = "box1_topWhite";
			boxBottomWhite.GetComponent<UISprite>().spriteName = "box1_bottomWhite";
			break;
		}
		case "MYSTERY_BOX_2":
		{
			boxCover.GetComponent<UISprite>().spriteName = "box2_top";
			boxBottom.GetComponent<UISprite>().spriteName = "box2_bottom";
			boxCoverWhite.GetComponent<UISprite>().spriteName = "box2_topWhite";
			boxBottomWhite.GetComponent<UISprite>().spriteName = "box2_bottomWhite";
			break;
		}
		case "MYSTERY_BOX_3":
		{
			boxCover.GetComponent<UISprite>().spriteName = "box3_top";
			boxBottom.GetComponent<UISprite>().spriteName = "box3_bottom";
			boxCoverWhite.GetComponent<UISprite>().spriteName = "box3_topWhite";
			boxBottomWhite.GetComponent<UISprite>().spriteName = "box3_bottomWhite";
			break;
		}
		// Event boxes use the premium art set.
		case "MYSTERY_BOX_EVENT":
		{
			boxCover.GetComponent<UISprite>().spriteName = "boxPremium_top";
			boxBottom.GetComponent<UISprite>().spriteName = "boxPremium_bottom";
			boxCoverWhite.GetComponent<UISprite>().spriteName = "boxPremium_topWhite";
			boxBottomWhite.GetComponent<UISprite>().spriteName = "boxPremium_bottomWhite";
			break;
		}
		}
	}
	#endregion
	
	#region Animation
	/// <summary>
	/// Drops the box from y 260 to y -10 over 0.4 s. The squash to 1.1 by 0.8 starts after 0.3 s
	/// and lasts 0.4 s, so it runs from 0.3 s to 0.7 s and overlaps the end of the drop. Calling
	/// ResetToBeginning before enabling makes each run replay from "from".
	/// </summary>
	private void startAnimateMysteryBox()
	{
		mysteryBox.GetComponent<TweenPosition>().from = new Vector3(0.0f, 260.0f, 0.0f);
		mysteryBox.GetComponent<TweenPosition>().to = new Vector3(0.0f, -10.0f, 0.0f);
		mysteryBox.GetComponent<TweenPosition>().duration = 0.4f;
		mysteryBox.GetComponent<TweenPosition>().eventReceiver = gameObject;
		mysteryBox.GetComponent<TweenPosition>().callWhenFinished = "startAnimateMysteryBox2";
		mysteryBox.GetComponent<TweenPosition>().ResetToBeginning();
		mysteryBox.GetComponent<TweenPosition>().enabled = true;
		
		// Only the position tween carries the finish callback, so the chain advances after the 0.4
		// s drop, while the squash is still running.
		mysteryBox.GetComponent<TweenScale>().from = Vector3.one;
		mysteryBox.GetComponent<TweenScale>().to = new Vector3(1.1f, 0.8f, 0.0f);
		mysteryBox.GetComponent<TweenScale>().delay = 0.3f;
		mysteryBox.GetComponent<TweenScale>().duration = 0.4f;
		mysteryBox.GetComponent<TweenScale>().ResetToBeginning();
		mysteryBox.GetComponent<TweenScale>().enabled = true;
	}
	
	/// <summary>
	/// A rebound from y -10 to y 0. Its finish starts the lid animation.
	/// </summary>
	private void startAnimateMysteryBox2()
	{
		mysteryBox.GetComponent<TweenPosition>().from = new Vector3(0.0f, -10.0f, 0.0f);
		mysteryBox.GetComponent<TweenPosition>().to = new Vector3(0.0f, 0.0f, 0.0f);
		mysteryBox.GetComponent<TweenPosition>().duration = 0.4f;
		mysteryBox.GetComponent<TweenPosition>().eventReceiver = gameObject;
		mysteryBox.GetComponent<TweenPosition>().callWhenFinished = "startAnimateCoverOpen";
		mysteryBox.GetComponent<TweenPosition>().ResetToBeginning();
		mysteryBox.GetComponent<TweenPosition>().enabled = true;
	}
	
	/// <summary>
	/// After a 0.1 s delay, the lid slides from (0, 10) to (10, 35) over 0.4 s while it rotates.
	/// </summary>
	private void startAnimateCoverOpen()
	{
		boxCover.GetComponent<TweenPosition>().from = new Vector3(0.0f, 10.0f, 0.0f);
		boxCover.GetComponent<TweenPosition>().to = new Vector3(10.0f, 35.0f, 0.0f);
		boxCover.GetComponent<TweenPosition>().delay = 0.1f;
		boxCover.GetComponent<TweenPosition>().duration = 0.4f;
		boxCover.GetComponent<TweenPosition>().eventReceiver = gameObject;
		boxCover.GetComponent<TweenPosition>().callWhenFinished = "showEye";
		boxCover.GetComponent<TweenPosition>().ResetToBeginning();
		boxCover.GetComponent<TweenPosition>().enabled = true;
		
		// The lid turns from 25 degrees to 0 about z over the same delay and duration as its
		// slide, so the two motions end together and the position tween's callback covers both.
		boxCover.GetComponent<TweenRotation>().from = new Vector3(0.0f, 0.0f, 25.0f);
		boxCover.GetComponent<TweenRotation>().to = new Vector3(0.0f, 0.0f, 0.0f);
		boxCover.GetComponent<TweenRotation>().delay = 0.1f;
		boxCover.GetComponent<TweenRotation>().duration = 0.4f;
		boxCover.GetComponent<TweenRotation>().ResetToBeginning();
		boxCover.GetComponent<TweenRotation>().enabled = true;
		
		// The opening sound plays a second time, now timed with the lid.
		GameObject.Find("AudioController").GetComponent<AudioController>().playOpenMysteryAudio();
	}
	
	/// <summary>
	/// Fades the eye in using the from and to values set on its TweenAlpha component, then calls
	/// blinkEye when the fade ends.
	/// </summary>
	private void showEye()
	{
		eyeIcon.GetComponent<TweenAlpha>().ResetToBeginning();
		eyeIcon.GetComponent<TweenAlpha>().enabled = true;
		// The receiver and callback are set in the same call that enables the tween, so they are
		// in place before the fade can finish.
		eyeIcon.GetComponent<TweenAlpha>().eventReceiver = gameObject;
		eyeIcon.GetComponent<TweenAlpha>().callWhenFinished = "blinkEye";
	}
	
	/// <summary>
	/// Runs the timed blink as a coroutine, because it needs to wait between its steps.
	/// </summary>
	private void blinkEye()
	{
		StartCoroutine(animateBlink());
	}
	
	// Action function animating the moving eye
	private IEnumerator animateBlink()
	{
		// Shows "eye2" for 0.2 s, switches back to "eye1", and then goes straight on to the flash.
		eyeIcon.GetComponent<UISprite>().spriteName = "eye2";
		yield return new WaitForSeconds(0.2f);
		eyeIcon.GetComponent<UISprite>().spriteName = "eye1";
		
		flashBox();
	}
	
	/// <summary>
	/// Fades both white overlays together from a reset start.
	/// </summary>
	private void flashBox()
	{
		boxCoverWhite.GetComponent<TweenAlpha>().ResetToBeginning();
		boxCoverWhite.GetComponent<TweenAlpha>().enabled = true;
		
		boxBottomWhite.GetComponent<TweenAlpha>().ResetToBeginning();
		// The callback is set only on the bottom overlay, so flashEverything runs once rather than
		// once for each overlay.
		boxBottomWhite.GetComponent<TweenAlpha>().eventReceiver = gameObject;
		boxBottomWhite.GetComponent<TweenAlpha>().callWhenFinished = "flashEverything";
		boxBottomWhite.GetComponent<TweenAlpha>().enabled = true;
	}
	
	/// <summary>
	/// Turns on the full flash sprite and starts its fade. While the flash is on screen, the box is
	/// swapped for the reward content.
	/// </summary>
	private void flashEverything()
	{
		mysteryBoxFlash.GetComponent<UISprite>().enabled = true;
		mysteryBoxFlash.GetComponent<TweenAlpha>().ResetToBeginning();
		mysteryBoxFlash.GetComponent<TweenAlpha>().eventReceiver = gameObject;
		mysteryBoxFlash.GetComponent<TweenAlpha>().callWhenFinished = "setAndShowText";
		mysteryBoxFlash.GetComponent<TweenAlpha>().enabled = true;
		
		// Hiding the box and showing the content in the same frame as the flash starts keeps the
		// swap under the flash.
		mysteryBox.SetActive(false);
		mysteryBoxContent.SetActive(true);
		
		spinGlow = true;
	}
	
	/// <summary>
	/// Fades in the congratulations, content and tap-to-continue labels. The tap label's text is
	/// localized here.
	/// </summary>
	private void setAndShowText()
	{
		// Show TEXT alpha
		congratsLabel.GetComponent<TweenAlpha>().enabled = true;
		// Only the congratulations label reports its finish, so finishAnimation runs once.
		congratsLabel.GetComponent<TweenAlpha>().eventReceiver = gameObject;
		congratsLabel.GetComponent<TweenAlpha>().callWhenFinished = "finishAnimation";
		contentLabel.GetComponent<TweenAlpha>().enabled = true;
		
		tapContinueLabel.GetComponent<UILabel>().text = game.getGameData().getTextByRefId("UIText125");
		tapContinueLabel.GetComponent<TweenAlpha>().enabled = true;
	}
	
	/// <summary>
	/// The last step of the chain: it enables the frame collider, so a press is accepted only from
	/// here on.
	/// </summary>
	private void finishAnimation()
	{
		finishAnimating = true;
		popupFrameCollider.enabled = true;	// Now allow press
	}
	#endregion
	
	/// <summary>
	/// Returns true once finishAnimation has run.
	/// </summary>
	public bool getFinishAnimating()
	{
		return finishAnimating;
	}
	
	/// <summary>
	/// Advances to the next reward while any remain, and otherwise closes the popup. For example,
	/// with 3 rewards the index goes from 0 to 1, then from 1 to 2, and the third call finds 2 &lt;
	/// 2 false and closes. With a single reward, rewardDataList is null and the first call closes.
	/// </summary>
	public void closeMysteryBox()
	{
		// Comparing against Length - 1 stops the index on the last valid entry.
		if (rewardDataList != null && currentRewardIndex < rewardDataList.Length-1)
		{
			++currentRewardIndex;
			continueOpenMysteryBox();
		}
		else
		{
			// ViewController must exist in the scene, because this call does not check for null.
			GameObject.Find("ViewController").GetComponent<ViewController>().closeMysteryBoxPopup();
		}
	}
}
