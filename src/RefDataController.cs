/*
 * Loads the game's reference data (constants, tips, level-up costs, dialogue, text, areas with
 * quests and waves, creatures, materials, power-ups, mall items, mystery boxes, spirits, suits,
 * mounts and pets) into the GameData held by Game. Two entry points feed the same chain of process
 * methods. getRefDataFromFile reads the cached JSON from disk. processRefData takes a fresh
 * ServerResponse, loads it and then writes it back to that same file, optionally encrypted, so a
 * later file load sees it. Each process method clears its category in GameData, converts the
 * string fields of each server record into typed values and appends an entry; child records such
 * as scenes, quests, waves and skills are matched by id and attached to the entry just appended,
 * which is fetched back as the last element of its array.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using LitJson;
using UnityEngine;

public class RefDataController : MonoBehaviour {
	/// <summary>
	/// GameData owner whose clear and add methods every process method uses; resolved in Awake.
	/// </summary>
	private Game game;
	/// <summary>
	/// Reads and writes the file at Constants.PATH_REF_DATA for both entry points.
	/// </summary>
	private JsonFileController jsonFileController;
	
	public RefDataController()
	{
		
	}
	
	// Use this for initialization
	void Awake ()
	{
		// GameObject.Find returns null when no active object has that name, so GetComponent would
		// throw here; both objects must be in the scene when this component awakes, and both
		// fields stay null until Awake has run, so neither public method can be called before it.
		game = GameObject.Find("Game").GetComponent<Game>();
		jsonFileController = GameObject.Find("JsonFileController").GetComponent<JsonFileController>();
	}
	
	// Update is called once per frame
	void Update ()
	{
	}
	
	/// <summary>
	/// Rebuilds reference data from the cached file. Unlike processRefData it does not call
	/// game.clearRefData first; each process method still clears its own category before adding.
	/// </summary>
	public void getRefDataFromFile()
	{
		// Any exception from reading, decrypting, deserializing or a malformed field ends up in
		// the catch below. Categories processed before it are complete, the one being processed is
		// left cleared and partly filled, and later ones keep whatever they held before.
		try
		{
			String refdata = null;
			// When Constants.ENCRYPTED is set, the file holds text produced by CommonAPI.Encrypt
			// in processRefData, so it is decrypted with the same key before parsing; the flag
			// must match the one in force when the file was saved.
			if(Constants.ENCRYPTED)
			{
				refdata = CommonAPI.Decrypt(jsonFileController.readContent(Constants.PATH_REF_DATA), "REFDATAKEY000000");
			}
			else
			{
				refdata = jsonFileController.readContent(Constants.PATH_REF_DATA);
			}
			
			// LitJson maps the JSON onto ServerResponse; getValue exposes the per-category record
			// lists handed to the process methods below.
			ServerResponse refresponse = JsonMapper.ToObject<ServerResponse> (refdata);
			// The calls below run in a fixed order, each replacing one category, and dialogue is
			// sorted only after every dialogue has been added.
			ServerValue responsevalues = refresponse.getValue();
			
			//+++++++++++++++++++++++++++++++++
			// Constant
			processRefConstant(responsevalues.RefGameConstant);
			//+++++++++++++++++++++++++++++++++
			
			//+++++++++++++++++++++++++++++++++
			// Tip
			processRefTip(responsevalues.RefTip);
			//+++++++++++++++++++++++++++++++++
			
			//+++++++++++++++++++++++++++++++++
			// LevelUp
			processRefLevelUp(responsevalues.RefLevelUp);
			//+++++++++++++++++++++++++++++++++
			
			//+++++++++++++++++++++++++++++++++
			// Dialogue
			processRefDialogue(responsevalues.RefStoryDialogue, responsevalues.RefScene);
			//+++++++++++++++++++++++++++++++++
			
			//+++++++++++++++++++++++++++++++++
			// Text
			processRefText(responsevalues.RefText);
			//+++++++++++++++++++++++++++++++++
			
			//+++++++++++++++++++++++++++++++++
			// Area and AreaQuest
			processRefArea(responsevalues.RefArea, responsevalues.RefAreaQuest, 
				responsevalues.RefWave, responsevalues.RefWaveBonus);
			//+++++++++++++++++++++++++++++++++
			
			//+++++++++++++++++++++++++++++++++
			// Creature
			processRefCreature(responsevalues.RefCreature, responsevalues.RefBossSkill);
			//+++++++++++++++++++++++++++++++++
			
			//+++++++++++++++++++++++++++++++++
			// Material
			processRefMaterial(responsevalues.RefMaterial);
			//+++++++++++++++++++++++++++++++++
			
			//+++++++++++++++++++++++++++++++++
			// Power Up
			processRefPowerUp(responsevalues.RefPowerUp);
			//+++++++++++++++++++++++++++++++++
			
			//+++++++++++++++++++++++++++++++++
			// Mall Item
			processRefMallItem(responsevalues.RefItemMall);
			//+++++++++++++++++++++++++++++++++
			
			//+++++++++++++++++++++++++++++++++
			// Mystery Box
			processRefMysteryBox(responsevalues.RefMysteryBox);
			//+++++++++++++++++++++++++++++++++
			
			//+++++++++++++++++++++++++++++++++
			// Spirit
			processRefSpirit(responsevalues.RefSpirit);
			//+++++++++++++++++++++++++++++++++
			
			//+++++++++++++++++++++++++++++++++
			// Suit
			processRefSuit(responsevalues.RefAvatarSuit, responsevalues.RefSuitSkill);
			//+++++++++++++++++++++++++++++++++
			
			//+++++++++++++++++++++++++++++++++
			// Mount
			processRefMount(responsevalues.RefMount);
			//+++++++++++++++++++++++++++++++++
			
			//+++++++++++++++++++++++++++++++++
			// Pet
			processRefPet(responsevalues.RefPet);
			//+++++++++++++++++++++++++++++++++
			
			game.getGameData().sortDialogue();
		} 
		catch(Exception e)
		{
			// The failure is only logged and the method returns normally, so the caller gets no
			// signal that loading stopped partway.
			CommonAPI.debug(e.ToString());
		}
	}
	
	/// <summary>
	/// Loads a freshly received ServerResponse: game.clearRefData runs first, then the same
	/// category chain as getRefDataFromFile, then the response is saved. There is no catch here, so
	/// a parse failure propagates to the caller, the save step is never reached and the previous
	/// file stays on disk.
	/// </summary>
	public void processRefData(ServerResponse aResponse)
	{
		game.clearRefData();
		ServerValue responsevalues = aResponse.getValue();

		//+++++++++++++++++++++++++++++++++
		// Constant
		processRefConstant(responsevalues.RefGameConstant);
		//+++++++++++++++++++++++++++++++++
		
		//+++++++++++++++++++++++++++++++++
		// Tip
		processRefTip(responsevalues.RefTip);
		//+++++++++++++++++++++++++++++++++
		
		//+++++++++++++++++++++++++++++++++
		// LevelUp
		processRefLevelUp(responsevalues.RefLevelUp);
		//+++++++++++++++++++++++++++++++++
		
		//+++++++++++++++++++++++++++++++++
		// Dialogue
		processRefDialogue(responsevalues.RefStoryDialogue, responsevalues.RefScene);
		//+++++++++++++++++++++++++++++++++
		
		//+++++++++++++++++++++++++++++++++
		// Text
		processRefText(responsevalues.RefText);
		//+++++++++++++++++++++++++++++++++
		
		//+++++++++++++++++++++++++++++++++
		// Area and AreaQuest
		processRefArea(responsevalues.RefArea, responsevalues.RefAreaQuest, 
			responsevalues.RefWave, responsevalues.RefWaveBonus);
		//+++++++++++++++++++++++++++++++++
		
		//+++++++++++++++++++++++++++++++++
		// Creature
		processRefCreature(responsevalues.RefCreature, responsevalues.RefBossSkill);
		//+++++++++++++++++++++++++++++++++
		
		//+++++++++++++++++++++++++++++++++
		// Material
		processRefMaterial(responsevalues.RefMaterial);
		//+++++++++++++++++++++++++++++++++
		
		//+++++++++++++++++++++++++++++++++
		// Power Up
		processRefPowerUp(responsevalues.RefPowerUp);
		//+++++++++++++++++++++++++++++++++
		
		//+++++++++++++++++++++++++++++++++
		// Mall Item
		processRefMallItem(responsevalues.RefItemMall);
		//+++++++++++++++++++++++++++++++++
		
		//+++++++++++++++++++++++++++++++++
		// Mystery Box
		processRefMysteryBox(responsevalues.RefMysteryBox);
		//+++++++++++++++++++++++++++++++++
		
		//+++++++++++++++++++++++++++++++++
		// Spirit
		processRefSpirit(responsevalues.RefSpirit);
		//+++++++++++++++++++++++++++++++++
		
		//+++++++++++++++++++++++++++++++++
		// Suit
		processRefSuit(responsevalues.RefAvatarSuit, responsevalues.RefSuitSkill);
		//+++++++++++++++++++++++++++++++++
		
		//+++++++++++++++++++++++++++++++++
		// Mount
		processRefMount(responsevalues.RefMount);
		//+++++++++++++++++++++++++++++++++
		
		//+++++++++++++++++++++++++++++++++
		// Pet
		processRefPet(responsevalues.RefPet);
		//+++++++++++++++++++++++++++++++++
		
		game.getGameData().sortDialogue();

		// The response object itself, not the processed GameData, is serialized back with
		// JsonMapper.ToJson, so getRefDataFromFile can parse the file with the same ServerResponse
		// mapping; encryption follows the same flag and key the reader uses.
		if(Constants.ENCRYPTED)
		{
			jsonFileController.saveContent(Constants.PATH_REF_DATA, CommonAPI.Encrypt(JsonMapper.ToJson(aResponse), "REFDATAKEY000000"));
		}
		else
		{
			jsonFileController.saveContent(Constants.PATH_REF_DATA, JsonMapper.ToJson(aResponse));
		}
	}
	
	/// <summary>
	/// Replaces the lookup-key/value constants; values are stored as strings without conversion.
	/// </summary>
	private void processRefConstant(List<ServerGameConstant> aArray)
	{
		GameData gamedata = game.getGameData();
		gamedata.clearConstant();

		foreach(ServerGameConstant data in aArray)
		{
			string lookupkey = data.lookUpKey;
			string value = data.value;
			gamedata.addConstant(lookupkey, value);
		}	
	}
	
	/// <summary>
	/// Replaces the tips, each stored as its ref id and text unchanged.
	/// </summary>
	private void processRefTip(List<ServerTip> aArray)
	{
		GameData gamedata = game.getGameData();
		gamedata.clearTip();
		
		foreach(ServerTip data in aArray)
		{
			string refid = data.tipRefID;
			string text = data.tipText;
			gamedata.addTip(refid, text);
		}	
	}
	
	/// <summary>
	/// Replaces the spirit level-up table. quantityRequired and zelRequired go through int.Parse,
	/// so an empty or non-numeric value throws FormatException and stops the whole chain.
	/// </summary>
	private void processRefLevelUp(List<ServerLevelUp> aArray)
	{
		GameData gamedata = game.getGameData();
		gamedata.clearSpiritLevelUp();
		
		foreach(ServerLevelUp data in aArray)
		{
			string levelupid = data.levelRefID;
			int quantityrequired = int.Parse(data.quantityRequired);
			int zelrequired = int.Parse(data.zelRequired);
			gamedata.addSpiritLevelUp(levelupid, quantityrequired, zelrequired);
		}	
	}
	
	/// <summary>
	/// Replaces the dialogues and attaches scenes to each. For every dialogue line, all scenes in
	/// bArray whose sceneID equals the line's sceneID are added, so one line can carry several
	/// scenes and one scene can be attached to several lines; bArray is scanned in full for each
	/// line.
	/// </summary>
	private void processRefDialogue(List<ServerStoryDialogue> aArray, List<ServerScene> bArray)
	{
		GameData gamedata = game.getGameData();
		gamedata.clearDialogue();
		
		foreach(ServerStoryDialogue data in aArray)
		{
			string dialogueid = data.storyDialogueRefID;
			string dialoguesetid = data.dialogueSetID;
			string dialoguetext = data.dialogue;
			string name = data.speakerName;
			string imagename = data.imageName;
			string effect = data.effect;
			// Floats are parsed with InvariantCulture, so '.' is the decimal separator whatever
			// the device locale: "0.5" reads as 0.5 even where the locale writes a comma. Every
			// float in this file follows the same rule.
			float x = float.Parse(data.x, CultureInfo.InvariantCulture);
			float y = float.Parse(data.y, CultureInfo.InvariantCulture);
			float width = float.Parse(data.width, CultureInfo.InvariantCulture);
			float height = float.Parse(data.height, CultureInfo.InvariantCulture);
			// Integers use int.Parse with the current culture; plain digit strings parse the same
			// everywhere.
			int flip = int.Parse(data.flip);
			int dialogueorder = int.Parse(data.orderOfDialogue);
			PositionType position = CommonAPI.getPositionType(data.position);
			
			// The ref id fills two parameters, as in every add call in this file.
			gamedata.addDialogue(dialogueid, dialogueid, dialoguesetid, dialoguetext, 
				name, imagename, effect, x, y, width, height, flip, dialogueorder, position);
			
			// This relies on addDialogue appending, so the last element of the dialogue array is
			// the entry just added; dismiss values and scenes go to it.
			Dialogue currentDialogue = gamedata.getDialogue(gamedata.getDialogueArray().Count-1);
			// dismiss lists positions separated by '@', so "a@b" gives two entries. Without
			// RemoveEmptyEntries an empty string still yields one empty entry, which is passed to
			// getPositionType too.
			string[] arrDismiss = data.dismiss.Split(new char[] {'@'});
			foreach (string dismissvalue in arrDismiss)
			{
				currentDialogue.addDismiss(CommonAPI.getPositionType(dismissvalue));
			}
			
			foreach(ServerScene scenedata in bArray)
			{
				// Scene ids are compared as strings, so "5" and "05" do not match.
				if (scenedata.sceneID == data.sceneID)
				{
					string sceneid = scenedata.sceneID;
					string refsceneid = scenedata.refSceneID;
					string itemname = scenedata.item;
					string sceneeffect = scenedata.effect;
					int framerate = int.Parse(scenedata.framerate);
					float sceneimagex = float.Parse(scenedata.x, CultureInfo.InvariantCulture);
					float sceneimagey = float.Parse(scenedata.y, CultureInfo.InvariantCulture);
					float scenescale = float.Parse(scenedata.scale, CultureInfo.InvariantCulture);
					// The scene flip is parsed as a float, while the dialogue's own flip above is
					// an int.
					float sceneflip = float.Parse(scenedata.flip, CultureInfo.InvariantCulture);
					SceneType type = CommonAPI.getSceneType(scenedata.type);
					
					currentDialogue.addDialogueScene(sceneid, refsceneid, itemname, sceneeffect, 
						framerate, sceneimagex, sceneimagey, scenescale, sceneflip, type);
				}
			}
		}
	}
	
	/// <summary>
	/// Replaces the text entries, each keyed by textRefID and stored with its reference and text as
	/// given.
	/// </summary>
	private void processRefText(List<ServerText> aArray)
	{
		GameData gamedata = game.getGameData();
		gamedata.clearText();
		
		foreach(ServerText data in aArray)
		{
			string textid = data.textRefID;
			string textreference = data.reference;
			string text = data.text;
			gamedata.addText(textid, textid, textreference, text);
		}
	}
	
	/// <summary>
	/// Builds the areas and nests their content. Each area gets every quest whose areaRefID
	/// matches; each of those quests gets every wave whose areaRefID matches the same area, plus
	/// every wave-bonus record whose id equals the quest's wave bonus id. Waves are keyed only by
	/// area, so every quest of one area receives that area's full wave list.
	/// </summary>
	private void processRefArea(List<ServerArea> aArray, List<ServerAreaQuest> qArray, List<ServerWave> wArray, List<ServerWaveBonus> bArray)
	{
		GameData gamedata = game.getGameData();
		gamedata.clearArea();
		
		foreach(ServerArea data in aArray)
		{
			string refid = data.areaRefID;
			string areaname = data.areaName;
			string identifierid = data.areaIdentifierID;
			string beforeareaid = data.beforeAreaRefID;
			string nextareaid = data.nextAreaRefID;
			string image = data.areaImage;
			// starRequiredQty packs two numbers separated by '@': the first is read as the zel
			// requirement and the second as the star requirement, so "500@3" gives zel 500 and
			// stars 3. A value without '@' has one element and starsarray[1] throws
			// IndexOutOfRangeException.
			string[] starsarray = data.starRequiredQty.Split(new char[] {'@'});
			int zelrequired = int.Parse(starsarray[0]);
			int starsrequired = int.Parse(starsarray[1]);
			int displayorder = int.Parse(data.displayOrder);
			bool displayed = false;
			// Only the exact string "1" marks the area displayed; "0", "true" or an empty string
			// all leave it hidden.
			if(data.isDisplayed == "1") displayed = true;
			// The ref id must be numeric. The region label is the thousands, a dash, then the
			// remainder: "2005" gives 2005/1000 = 2 and 2005 % 1000 = 5, so "2-5"; "12" gives
			// "0-12".
			int regionnumber = int.Parse(refid);
			string regiontext = (regionnumber/1000).ToString() + "-" + (regionnumber%1000).ToString();
			AreaType areatype = CommonAPI.getAreaType(data.areaType);
			
			gamedata.addArea(refid, refid, areaname, identifierid, beforeareaid, nextareaid, 
				regiontext, image, starsrequired, zelrequired, displayorder, displayed, areatype);
			
			// The last area is the one just added; its quests attach to it.
			Area area = gamedata.getArea(gamedata.getAreaArray().Count-1);
			
			foreach(ServerAreaQuest qdata in qArray)
			{
				if (qdata.areaRefID == refid)
				{
					string questrefid = qdata.areaQuestRefID;
					string questname = qdata.areaQuestName;
					string description = qdata.areaQuestDescription;
					string spiritrefid = qdata.spiritRefID;
					string unlockareaquestid = qdata.unlockAreaQuestRefID;
					string unlockareaid = qdata.unlockAreaRefID;
					string nextareaquestid = qdata.nextAreaQuestRefID;
					string beforedialogueid = qdata.dialogueBeforeSetID;
					string afterdialogueid = qdata.dialogueAfterSetID;
					string rewarditemrefid = qdata.rewardItemRefID;
					string waveBonusId = qdata.waveBonusID;
					float hpmultiplier = float.Parse(qdata.hpMultiplier, CultureInfo.InvariantCulture);
					float percent = float.Parse(qdata.percent, CultureInfo.InvariantCulture);
					int qty = int.Parse(qdata.qty);
					int rewardqty = int.Parse(qdata.rewardQty);
					int totalduration = int.Parse(qdata.duration);
					int questorder = int.Parse(qdata.areaQuestOrder);
					UnlockSpiritType unlockspirit = CommonAPI.getUnlockSpiritType(qdata.unlockSpirit);
					RewardType rewardtype = CommonAPI.getRewardType(qdata.rewardType);
					QuestCategoryType questcategory = CommonAPI.getQuestCategoryType(qdata.areaQuestCategory);
					QuestType questtype = CommonAPI.getQuestType(qdata.areaQuestType);
					
					area.addQuest(
						questrefid, 
						questrefid, 
						questname, 
						description, 
						spiritrefid, 
						unlockareaquestid, 
						unlockareaid, 
						nextareaquestid, 
						beforedialogueid, 
						afterdialogueid, 
						rewarditemrefid, 
						waveBonusId,
						hpmultiplier, 
						qty, 
						percent, 
						rewardqty, 
						totalduration, 
						questorder, 
						unlockspirit, 
						rewardtype, 
						questcategory, 
						questtype);
					
					// The last quest is the one just added, so its waves and bonuses go to it.
					AreaQuest quest = area.getQuest(area.getQuestArray().Count-1);
					
					foreach(ServerWave wdata in wArray)
					{
						if (wdata.areaRefID == refid)
						{
							string waveareaid = wdata.areaRefID;
							string creaturerefid = wdata.creatureRefID;
							float spawninterval = float.Parse(wdata.spawnInterval, CultureInfo.InvariantCulture);
							int spawncount = int.Parse(wdata.spawnCount);
							int wavedelay = int.Parse(wdata.waveDelay);
							int waveset = int.Parse(wdata.waveSet);
							
							// The area id fills both id parameters of addWave, so all waves of one
							// area carry the same ids and differ only in their other values.
							quest.addWave(waveareaid, waveareaid, creaturerefid, spawninterval, spawncount, wavedelay, waveset);
						}
					}
					
					foreach(ServerWaveBonus btem in bArray)
					{
						// Compared with the id the quest reports through getWaveBonusRefId; every
						// matching bonus record is added, not only the first.
						if (btem.waveBonusRefID == quest.getWaveBonusRefId())
						{
							string bWaveBonusID = btem.waveBonusRefID;
							int baseHP = int.Parse(btem.baseHP);
							float powerHP = float.Parse(btem.powerHP, CultureInfo.InvariantCulture);
							float multi1HP = float.Parse(btem.multiplier1HP, CultureInfo.InvariantCulture);
							float multi2HP = float.Parse(btem.multiplier2HP, CultureInfo.InvariantCulture);
							int baseZel = int.Parse(btem.baseZel);
							float powerZel = float.Parse(btem.powerZel, CultureInfo.InvariantCulture);
							float multi1Zel = float.Parse(btem.multiplier1Zel, CultureInfo.InvariantCulture);
							float multi2Zel = float.Parse(btem.multiplier2Zel, CultureInfo.InvariantCulture);
							int mysteryBoxCount = int.Parse(btem.mysteryBoxCount);
							int mysteryBoxFreq = int.Parse(btem.mysteryBoxFreq);
							
							quest.addWaveBonus(bWaveBonusID, bWaveBonusID, 
							                   baseHP,powerHP,multi1HP,multi2HP,
							                   baseZel,powerZel,multi1Zel,multi2Zel,
							                   mysteryBoxCount,mysteryBoxFreq);
							
							// The last bonus is the one just added; images and probabilities
							// attach to it.
							WaveBonus bonus = quest.getWaveBonus(quest.getWaveBonusArray().Count-1);
							
							// RemoveEmptyEntries drops blanks, so "a@@b@" yields two images and an
							// empty field yields none.
							string[] arrImage = btem.creatureImage.Split("@".ToCharArray(),StringSplitOptions.RemoveEmptyEntries);
							foreach (string imageVal in arrImage)
							{
								bonus.addImage(imageVal);
							}
							
							// Types and probabilities are paired by position: types "x@y" with
							// probabilities "70@30" give (x, 70) and (y, 30). probability needs at
							// least as many entries as mysteryBoxType, otherwise
							// arrProbability[iCtr] throws IndexOutOfRangeException; extra
							// probabilities are ignored.
							string[] arrType = btem.mysteryBoxType.Split("@".ToCharArray(),StringSplitOptions.RemoveEmptyEntries);
							string[] arrProbability = btem.probability.Split("@".ToCharArray(),StringSplitOptions.RemoveEmptyEntries);
							
							int iCtr = 0;
							foreach (string typeVal in arrType)
							{
								bonus.addProbability(typeVal, int.Parse(arrProbability[iCtr]));
								iCtr++;
							}
						}
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Replaces the creatures and attaches their boss skills. bossSkillRefID lists skill ids
	/// separated by '@', and for each one the first ServerBossSkill with the same id string is
	/// added to the creature just appended.
	/// </summary>
	private void processRefCreature(List<ServerCreature> aArray, List<ServerBossSkill> bArray)
	{
		GameData gamedata = game.getGameData();
		gamedata.clearCreature();
		
		foreach(ServerCreature data in aArray)
		{
			string refid = data.creatureRefID;
			string creaturename = data.creatureName;
			int zeldropmin = int.Parse(data.zelDropMin);
			int zeldropmax = int.Parse(data.zelDropMax);
			int creaturehp = int.Parse(data.creatureHP);
			string animimage = data.animImage;
			float animscale = float.Parse(data.animScale, CultureInfo.InvariantCulture);
			int animheight = int.Parse(data.animHeight);
			int bossskillinterval = int.Parse(data.bossSkillInterval);
			string bossskillweights = data.bossSkillWeights;
			GemType creatureelement = CommonAPI.getGemTypeByName(data.element);
			CreatureType creaturetype = CommonAPI.getCreatureType(data.creatureType);
			
			gamedata.addCreature(refid, refid, creaturename, zeldropmin, zeldropmax, 
				creaturehp, animimage, animscale, animheight, bossskillinterval, 
				bossskillweights, creatureelement, creaturetype);
			
			Creature creature = gamedata.getCreature(gamedata.getCreatureArray().Count-1);
			
			string[] bossskillrefid = data.bossSkillRefID.Split("@".ToCharArray(),StringSplitOptions.RemoveEmptyEntries);
			foreach (string bossidval in bossskillrefid)
			{
				// Ids that parse to zero or less are skipped, so "0" means no skill. The check is
				// numeric but the match is by string, so "05" passes the check yet only matches a
				// record whose id is literally "05".
				if (int.Parse(bossidval) > 0)
				{
					foreach(ServerBossSkill bdata in bArray)
					{
						if (bdata.bossSkillRefID == bossidval)
						{
							string bossskillid = bdata.bossSkillRefID;
							string bossskillname = bdata.bossSkillName;
							string bossskilldescription = bdata.bossSkillDescription;
							int bossskilllevel = int.Parse(bdata.bossSkillLevel);
							int bossskilldamage = int.Parse(bdata.bossSkillDamage);
							int numbergemsaffected = int.Parse(bdata.numberGemsAffected);
							int effectduration = int.Parse(bdata.effectDuration);
							int effectswipe = int.Parse(bdata.effectSwipe);
							CreatureSkillEffectType creatureskilleffect = CommonAPI.getCreatureSkillEffectType(bdata.bossSkillEffect);
					
							creature.addCreatureSkill(
								bossskillid, 
								bossskillid, 
								bossskillname, 
								bossskilldescription, 
								bossskilllevel, 
								bossskilldamage, 
								numbergemsaffected, 
								effectduration, 
								effectswipe, 
								creatureskilleffect);
							
							// Stops at the first matching record, so each listed id adds one
							// skill; an id listed twice is added twice.
							break;
						}
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Replaces the materials; the element is looked up by name from spiritType and the material
	/// type is derived from the ref id itself.
	/// </summary>
	private void processRefMaterial(List<ServerMaterial> aArray)
	{
		GameData gamedata = game.getGameData();
		gamedata.clearMaterial();

		foreach(ServerMaterial data in aArray)
		{
			string refid = data.materialRefID;
			string materialname = data.materialName;
			string materialdescription = data.materialDescription;
			string materialimage = data.materialImage;
			GemType materialelement = CommonAPI.getGemTypeByName(data.spiritType);
			MaterialType materialtype = CommonAPI.getMaterialTypeByRefId(refid);
			
			gamedata.addMaterial(refid, refid, materialname, materialimage, materialdescription, materialelement, materialtype);
		}
	}
	
	/// <summary>
	/// Replaces the power-ups; cost and cooldown become ints, the effect a float, and the currency
	/// and type strings are mapped to enums through CommonAPI.
	/// </summary>
	private void processRefPowerUp(List<ServerPowerUp> aArray)
	{
		GameData gamedata = game.getGameData();
		gamedata.clearPowerUp();

		foreach(ServerPowerUp data in aArray)
		{
			string refid = data.powerUpRefID;
			string powerupname = data.powerUpName;
			string powerupdescription = data.powerUpDescription;
			string powerupimage = data.powerUpImage;
			int powerupcost = int.Parse(data.powerUpCost);
			int powerupcooldown = int.Parse(data.powerUpCooldown);
			float powerupeffect = float.Parse(data.powerUpEffect, CultureInfo.InvariantCulture);
			CostType powercosttype = CommonAPI.getCostType(data.currency);
			PowerUpType powerType = CommonAPI.getPowerUpType(data.powerUpType);
			
			gamedata.addPowerUp(refid, refid, powerupname, powerupdescription, powerupimage, powerupcost, 
				powerupcooldown, powerupeffect, powercosttype, powerType);
		}
	}
	
	/// <summary>
	/// Replaces the mall items. Prices and discount prices stay strings as received, while the
	/// shard and zel prices, quantities and display order are parsed to ints; the four platform
	/// identifiers are stored unchanged.
	/// </summary>
	private void processRefMallItem(List<ServerMallItem> aArray)
	{
		GameData gamedata = game.getGameData();
		gamedata.clearItem();

		foreach(ServerMallItem data in aArray)
		{
			string refid = data.itemMallRefID;
			string itemtype = data.itemType;
			string itemname = data.itemName;
			string itemimage = data.itemImage;
			string currency = data.currency;
			string itemprice = data.itemPrice;
			string itemdiscountprice = data.itemDiscountPrice;
			int itempriceshard = int.Parse(data.itemPriceShard);
			int itempricezel = int.Parse(data.itemPriceZel);
			string appleidentifier = data.appleIdentifier;
			string androididentifier = data.androidIdentifier;
			string mozatidentifier = data.mozatIdentifier;
			string playphoneidentifier = data.playPhoneIdentifier;	
			int itemquantity = int.Parse(data.itemQuantity);
			int itembonusquantity = int.Parse(data.itemBonusQuantity);
			int displayorder = int.Parse(data.displayOrder);
			
			gamedata.addItem(refid, refid, itemtype, itemname, itemimage, currency, itemprice, 
				itemdiscountprice, itempriceshard, itempricezel, appleidentifier, androididentifier, 
				mozatidentifier, playphoneidentifier, itemquantity, itembonusquantity, displayorder);
		}
	}
	
	/// <summary>
	/// Replaces the mystery box entries; quantity range and probability are parsed to ints and the
	/// type string is mapped through getMysteryType.
	/// </summary>
	private void processRefMysteryBox(List<ServerMysteryBox> aArray)
	{
		GameData gamedata = game.getGameData();
		gamedata.clearBox();

		foreach(ServerMysteryBox data in aArray)
		{
			string refid = data.mysteryBoxRefID;
			string itemrefid = data.refID;
			string itemsrewardname = data.mysteryBoxRewardName;
			int qtymin = int.Parse(data.qtyMin);
			int qtymax = int.Parse(data.qtyMax);
			int itemprobability = int.Parse(data.probability);
			MysteryType boxtype = CommonAPI.getMysteryType(data.type);
			
			gamedata.addBox(refid, refid, itemrefid, itemsrewardname, qtymin, qtymax, 
				itemprobability, boxtype);
		}
	}
	
	/// <summary>
	/// Replaces the spirits. Every numeric field is parsed before addSpirit runs, so one bad value
	/// in any spirit aborts the chain; the gem type comes from spiritType and the spirit type from
	/// the ref id.
	/// </summary>
	private void processRefSpirit(List<ServerSpirit> aArray)
	{
		GameData gamedata = game.getGameData();
		gamedata.clearSpirit();
		
		foreach(ServerSpirit data in aArray)
		{
			string refid = data.spiritRefID;
			string name = data.spiritName;
			string skillname = data.skillName;			
			string attackdescription = data.attackDescription;
			string backgroundstory = data.backgroundStory;
			string materialrefid = data.materialRefID;
			string associatedarea = data.areaRefID;
			string particles = data.spiritParticles;
			string spiritimage = data.spiritImage;
			string sound = data.spiritSound;
			int maxlevel = int.Parse(data.spiritMaxLevel);
			float baseskilldamage = float.Parse(data.baseSkillDamage, CultureInfo.InvariantCulture);
			float growthskilldamage = float.Parse(data.growthSkillDamage, CultureInfo.InvariantCulture);
			float baseskillpercentage = float.Parse(data.baseSkillPercentage, CultureInfo.InvariantCulture);
			float growthskillpercentage = float.Parse(data.growthSkillPercentage, CultureInfo.InvariantCulture);
			float effectduration = float.Parse(data.effectDuration, CultureInfo.InvariantCulture);
			float growthskilleffectduration = float.Parse(data.growthSkillEffectDuration, CultureInfo.InvariantCulture);
			int radius = int.Parse(data.radius); 
			int growthskillradius = int.Parse(data.growthSkillRadius); 
			float enemieshit = float.Parse(data.enemiesHit, CultureInfo.InvariantCulture);
			float growthskillenemieshit = float.Parse(data.growthSkillEnemiesHit, CultureInfo.InvariantCulture);
			int targetlocation = int.Parse(data.targetLocation);
			float chargemax = float.Parse(data.chargeMax, CultureInfo.InvariantCulture);
			float chargegrowth = float.Parse(data.chargeGrowth, CultureInfo.InvariantCulture);
			int orderref = int.Parse(data.orderRef);
			
			SpiritProjectileType projectiletype = CommonAPI.getSpiritProjectileType(data.projectileType);
			SpiritDamageType spiritdamagetype = CommonAPI.getSpiritDamageType(data.effect);
			GemType gemtype = CommonAPI.getSpiritGemType(data.spiritType);
			SpiritType spiritType = CommonAPI.getSpiritTypeByRefId(refid);
			
			gamedata.addSpirit(refid, refid, name, skillname, attackdescription, 
				backgroundstory, materialrefid, associatedarea, particles, spiritimage, 
				sound, maxlevel, baseskilldamage, growthskilldamage, baseskillpercentage, 
				growthskillpercentage, effectduration, growthskilleffectduration, radius, 
				growthskillradius, enemieshit, growthskillenemieshit, targetlocation, 
				chargemax, chargegrowth, orderref, projectiletype, spiritdamagetype, gemtype, spiritType);
		}
	}
	
	/// <summary>
	/// Replaces the suits and attaches up to two skills named by suitSkill1RefID and
	/// suitSkill2RefID; a slot id that parses to zero or less leaves that slot without a skill.
	/// </summary>
	private void processRefSuit(List<ServerSuit> aArray, List<ServerSuitSkill> bArray)
	{
		GameData gamedata = game.getGameData();
		gamedata.clearSuit();
		
		foreach(ServerSuit data in aArray)
		{
			string refid = data.avatarSuitRefID;
			string suitname = data.avatarSuitName;
			string description = data.avatarSuitDescription;
			int maxlevel = int.Parse(data.maxLevel);
			int baseupgrade = int.Parse(data.baseUpgrade);
			int increment = int.Parse(data.increment);
			float power = float.Parse(data.power, CultureInfo.InvariantCulture);
			int avatarsuitcost = int.Parse(data.avatarSuitCost);
			int avatarsuitorder = int.Parse(data.avatarSuitOrder);
			Boolean purchasable = false;
			// isPurchasable must be numeric; only 1 makes the suit purchasable.
			if (int.Parse(data.isPurchasable) == 1) purchasable = true;
			CostType avatarsuitcosttype = CommonAPI.getCostType(data.avatarSuitCostType);
			RarityType rarity = CommonAPI.getRarityType(data.avatarSuitType);
			SuitType suitType = CommonAPI.getSuitTypeByRefId(data.avatarSuitRefID);
			
			gamedata.addSuit(refid, refid, suitname, description, maxlevel, 
				baseupgrade, increment, power, avatarsuitcost, avatarsuitorder, 
				purchasable, avatarsuitcosttype, rarity, suitType);
			
			Suit currentSuit = gamedata.getSuit(gamedata.getSuitArray().Count-1);
			
			string skill1refid = data.suitSkill1RefID;
			// Both slot blocks work the same way: each attaches the first ServerSuitSkill whose id
			// string equals the slot id. If both slots name the same id, the skill is added twice.
			if (int.Parse(skill1refid) > 0)
			{
				foreach(ServerSuitSkill tdata in bArray)
				{
					if (tdata.suitSkillRefID == skill1refid)
					{
						string suitskillid = tdata.suitSkillRefID;
						string suitskillname = tdata.suitSkillName;
						int suitskillbaseupgrade = int.Parse(tdata.baseUpgrade);
						int suitskillincrement = int.Parse(tdata.increment);
						float suitskillpower = float.Parse(tdata.power, CultureInfo.InvariantCulture);
						SuitSkillType suitskilltype = CommonAPI.getSuitSkillType(tdata.element);
						SuitSkillEffectType suitskilleffect = CommonAPI.getSuitSkillEffectType(tdata.type);
						
						currentSuit.addSuitSkill(suitskillid, suitskillid, suitskillname,
							suitskillbaseupgrade, suitskillincrement, suitskillpower,
							suitskilltype, suitskilleffect);
					
						break;
					}
				}
			}
			
			string skill2refid = data.suitSkill2RefID;
			if (int.Parse(skill2refid) > 0)
			{
				foreach(ServerSuitSkill tdata in bArray)
				{
					if (tdata.suitSkillRefID == skill2refid)
					{
						string suitskillid = tdata.suitSkillRefID;
						string suitskillname = tdata.suitSkillName;
						int suitskillbaseupgrade = int.Parse(tdata.baseUpgrade);
						int suitskillincrement = int.Parse(tdata.increment);
						float suitskillpower = float.Parse(tdata.power, CultureInfo.InvariantCulture);
						SuitSkillType suitskilltype = CommonAPI.getSuitSkillType(tdata.element);
						SuitSkillEffectType suitskilleffect = CommonAPI.getSuitSkillEffectType(tdata.type);
						
						currentSuit.addSuitSkill(suitskillid, suitskillid, suitskillname,
							suitskillbaseupgrade, suitskillincrement, suitskillpower,
							suitskilltype, suitskilleffect);
					
						break;
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Replaces the mounts; isPurchasable must be numeric and only 1 makes a mount purchasable.
	/// </summary>
	private void processRefMount(List<ServerMount> aArray)
	{
		GameData gamedata = game.getGameData();
		gamedata.clearMount();
		foreach(ServerMount data in aArray)
		{
			string refid = data.mountRefID;
			string mountname = data.mountName;
			string skillname = data.mountSkillName;
			int minattack = int.Parse(data.minAttack);
			int maxattack = int.Parse(data.maxAttack);
			int attackspeed = int.Parse(data.attackSpeed);
			int mountcost = int.Parse(data.mountCost);
			int mountorder = int.Parse(data.mountOrder);
			Boolean purchasable = false;
			if(int.Parse(data.isPurchasable) == 1)  purchasable = true;
			CostType mountcosttype = CommonAPI.getCostType(data.mountCostType);
			MountSkillType mountskilltype = CommonAPI.getMountSkillType(data.element);
			RarityType raritytype = CommonAPI.getRarityType(data.mountRarity);
			MountType mountType = CommonAPI.getMountTypeByRefId(data.mountRefID);
			
			gamedata.addMount(refid, refid, mountname, skillname, minattack, maxattack, attackspeed, mountcost, 
				mountorder, purchasable, mountcosttype, mountskilltype, raritytype, mountType);
		}
	}
	
	/// <summary>
	/// Replaces the pets, with the same purchasable rule and the pet type derived from its ref id.
	/// </summary>
	private void processRefPet(List<ServerPet> aArray)
	{
		GameData gamedata = game.getGameData();
		gamedata.clearPet();
		foreach(ServerPet data in aArray)
		{
			string refid = data.petRefID;
			string petname = data.petName;
			string petskillname = data.petSkillName;
			string petanimation = data.petAnimation;
			int petskilllevel = int.Parse(data.petSkillLevel);
			float petskillmultiplier = float.Parse(data.petSkillMultiplier, CultureInfo.InvariantCulture);
			int boostqty = int.Parse(data.boostQty);
			int gemcount = int.Parse(data.gemCount);
			int petcost = int.Parse(data.petCost);
			int petorder = int.Parse(data.petOrder);
			Boolean purchasable = false;
			if(int.Parse(data.isPurchasable) == 1) purchasable = true;
			CostType petcosttype = CommonAPI.getCostType(data.petCostType);
			PetSkillType petskilltype = CommonAPI.getPetSkillType(data.skillType);
			RarityType raritytype = CommonAPI.getRarityType(data.petRarity);
			PetType petType = CommonAPI.getPetTypeByRefId(data.petRefID);
			
			gamedata.addPet(refid, refid, petname, petskillname, petanimation, petskilllevel, petskillmultiplier, 
				boostqty, gemcount, petcost, petorder, purchasable, petcosttype, petskilltype, raritytype, petType);
		}
	}
}
