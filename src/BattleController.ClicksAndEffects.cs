/*
 * Handles the battle screen's player input and its visual effects. gemClick routes each gem tap by
 * the gem's state. A frozen gem thaws, a power-up gem applies its effect, and a pet gem uses the
 * pet's skill. A normal gem clears its linked group of three or more, charging spirits and dealing
 * damage, and a smaller group counts as a miss. spiritClick fires a fully charged spirit or walks
 * the tutorial's scripted spirit buttons. Effects are spawned as prefabs under Anchor_back and
 * removed later by Invoke timers, and the stage-end chain runs showStageComplete, then
 * convertSpiritChargeToScore, then the victory result screen.
 */
using UnityEngine;
using System;
using System.Linq;
using System.Collections.Generic;

public partial class BattleController : MonoBehaviour {

	 /*             SPIRIT ACTIONS                 */
	
	public void showChargeState() {
		// Places the charge effect at PlayerChargePosition's local position inside
		// Panel_BattleAvatar, and names it Effect_PlayerCharge so that endChargeState can look it
		// up by name.
		Vector3 chargeObjPos = GameObject.Find("PlayerChargePosition").transform.localPosition;
		commonScreenObject.createPrefab(GameObject.Find("Panel_BattleAvatar"),"Effect_PlayerCharge","Prefab/Battle/Effect/Effect_PlayerCharge",chargeObjPos,Vector3.one);
	}
	
	/// <summary>
	/// Must follow showChargeState, because the effect is found only by its name. Emission stops
	/// first so that particles already emitted can play out during the one-second delayed destroy.
	/// </summary>
	public void endChargeState() {
		GameObject chargeEffectObj = GameObject.Find("Effect_PlayerCharge");
		ParticleSystem[] pss = chargeEffectObj.GetComponentsInChildren<ParticleSystem>();
		foreach (ParticleSystem ps in pss) {
			ps.Stop();
		}
		commonScreenObject.destroyPrefabDelay(chargeEffectObj,1);
	}
	
	/// <summary>
	/// Burst counterpart of showChargeState: same anchor and panel, but named Effect_PlayerBurst
	/// for endChargeBurstState to find.
	/// </summary>
	public void showChargeBurstState() {
		Vector3 chargeObjPos = GameObject.Find("PlayerChargePosition").transform.localPosition;
		commonScreenObject.createPrefab(GameObject.Find("Panel_BattleAvatar"),"Effect_PlayerBurst","Prefab/Battle/Effect/Effect_PlayerBurst",chargeObjPos,Vector3.one);
	}
	
	/// <summary>
	/// Stops the burst's particle systems, then destroys the object after one second, the same way
	/// endChargeState does.
	/// </summary>
	public void endChargeBurstState() {
		GameObject burstEffectObj = GameObject.Find("Effect_PlayerBurst");
		ParticleSystem[] pss = burstEffectObj.GetComponentsInChildren<ParticleSystem>();
		foreach (ParticleSystem ps in pss) {
			ps.Stop();
		}
		commonScreenObject.destroyPrefabDelay(burstEffectObj,1);
	}
	
	
	
	/*                PLAYER ACTIONS                 */
	public void gemClick(int clickedIndex, bool isAuto) {
		// Handles one gem tap; isAuto marks taps not made by the player, which do not raise the
		// click count, combo or combo counter. Frozen, power-up and pet gems each return early, so
		// only normal gems reach the match-or-miss logic and the tutorial completion check.
		Gem clickedGem = battleGemController.getGem(clickedIndex);
		GemType gemType = clickedGem.getGemType();
		Player player = game.getPlayer();
		List<int> destroyedIndexArray;
		
		// A frozen tap only thaws the gem. Sound and frost effects play only when defrost actually
		// changed the state. A gem that becomes Normal gets the big unfreeze effect and sound 0,
		// and one that stays in a frozen state gets the small effect and sound 1.
		if (clickedGem.isFrozen()) {
			GemState lastGemState = clickedGem.getGemState();
			clickedGem.defrost();
			if (lastGemState != clickedGem.getGemState()) {
				if (clickedGem.getGemState() == GemState.kGemStateNormal) {
					audioController.playIceBreakAudio(0);
					createUnfreezeFrost(gemObjectArray[clickedIndex],true);
				} else {
					audioController.playIceBreakAudio(1);
					createUnfreezeFrost(gemObjectArray[clickedIndex],false);
				}
				updateAllScreenGem();
			}

			
			// Returning here means a tap on ice never counts as a match or a miss.
			return;
		} else if (clickedGem.isPowerUp()) {
			PowerUp powerUp = null;
			// The gem's power-up flag picks player slot 0 or 1, and the same slot index is passed
			// to usePowerUp so the effect read and the slot spent match.
			if (clickedGem.isPowerUp1()) {
				powerUp = game.getPlayer().getPowerUp(0);
				battleGemController.usePowerUp(0);
				
			} else {
				powerUp = game.getPlayer().getPowerUp(1);
				battleGemController.usePowerUp(1);
			}
			switch (powerUp.getPowerUpType()) {
			case PowerUpType.kPowerUpTypeBomb:
				
				// Bomb: destroys the tapped gem plus, for each surrounding index, that gem's whole
				// linked group, so a neighbour's colour group is cleared even where it reaches
				// beyond the neighbours.
				List<int> bombIndexList = battleGemController.getSurroundingGemIndex(clickedIndex);
				destroyedIndexArray = new List<int>();
				destroyedIndexArray.Add(clickedIndex);
				foreach (int index in bombIndexList) {
					destroyedIndexArray.AddRange(battleGemController.getLinkedGemList(index));
				}

				updateScreenGemWithDestroyedIndexArray(destroyedIndexArray, clickedIndex, isAuto);
				
				break;
			case PowerUpType.kPowerUpTypeGemChanger:
				destroyedIndexArray = new List<int>();
				destroyedIndexArray.Add(clickedIndex);
				updateScreenGemWithDestroyedIndexArray(destroyedIndexArray, clickedIndex, isAuto);
				
				// Gem changer: the power-up gem is removed first, then gemChangeSorted rearranges
				// the grid, and a full redraw shows the result.
				battleGemController.gemChangeSorted();
				
				
				
				updateAllScreenGem();
				break;
			case PowerUpType.kPowerUpTypeStopTime:
				destroyedIndexArray = new List<int>();
				destroyedIndexArray.Add(clickedIndex);
				
				updateScreenGemWithDestroyedIndexArray(destroyedIndexArray, clickedIndex, isAuto);
				float timeLeft = powerUp.getEffect();
				// Stop time: subtracts the effect from puzzlePhaseTimer, never going below zero;
				// for example a timer of 12 with effect 5 gives 7, and with effect 20 gives 0.
				puzzlePhaseTimer = Mathf.Max(puzzlePhaseTimer - timeLeft, 0);
				break;
			case PowerUpType.kPowerUpTypePetFood:
				destroyedIndexArray = new List<int>();
				destroyedIndexArray.Add(clickedIndex);
				
				updateScreenGemWithDestroyedIndexArray(destroyedIndexArray, clickedIndex, isAuto);
				
				// Pet food adds pet gems only when a pet with a non-empty ref id exists; the
				// effect is truncated to a count, so 2.9 yields 2 gems.
				if (player.getPet() != null && player.getPet().getPetRefId() != string.Empty) {
					int petGemNumber = (int)powerUp.getEffect();
					for (int i = 0; i < petGemNumber; i++) {
						battleGemController.generatePetGem();
					}
				}
				
				updateAllScreenGem();
				break;
			case PowerUpType.kPowerUpTypeSpiritCharger:
				destroyedIndexArray = new List<int>();
				destroyedIndexArray.Add(clickedIndex);
				
				updateScreenGemWithDestroyedIndexArray(destroyedIndexArray, clickedIndex, isAuto);
				
				List<Spirit> spiritList = player.getSpiritArray();
				// Spirit charger: with 4 spirits and effect 2, two distinct random spirits from
				// getRandomIntList are force-charged; with effect 4 or more, every spirit is
				// charged.
				if ((int)powerUp.getEffect() < spiritList.Count) {
					int spiritNumber = (int)powerUp.getEffect();
					List<int> spiritIndexArray = CommonAPI.getRandomIntList(spiritList.Count,spiritNumber);
					foreach (int index in spiritIndexArray) {
						forceChargeSpirit(spiritList[index]);
					}
					
				} else {
					int spiritNumber = spiritList.Count;
					foreach (Spirit spirit in spiritList) {
						forceChargeSpirit(spirit);
					}
				}
				
				break;
			default:
				
				break;
			}  
			// Every power-up type, including unknown ones, ends the tap here, so power-ups never
			// affect combo or miss counts.
			return;
		}
		
		
		if (clickedGem.isPetGem()) {
			// petGemClick supplies the indices to destroy, always including the tapped gem itself.
			destroyedIndexArray = petGemClick(clickedIndex,isAuto);
			updateScreenGemWithDestroyedIndexArray(destroyedIndexArray,clickedIndex,isAuto);
			return;
		}
		
		
		List<int> linkedGemList = battleGemController.getLinkedGemList(clickedIndex);
		// A linked group needs at least three gems; a group of one or two falls to the miss branch
		// below.
		if (linkedGemList.Count > 2) {
			if (!isAuto) {
				player.increaseClickCount();
				player.increaseCombo();
				updateScreenCombo();
			}
			// The break sound is chosen by the combo, which for manual taps has already been
			// raised by this tap.
			audioController.playGemBreakAudio(player.getCombo());
			GemType tappedGemType = clickedGem.getGemType();
			
			
			if (clickedGem.isSpecialGem()) {
				// A special gem's group can mix colours, so the group is split into per-colour
				// counts keyed "red", "green", "blue" and "yellow", and each element's spirit is
				// charged with its own count.
				Dictionary<string, int> gemTypeNumber = battleGemController.processMixedGemTypeList(linkedGemList);
				
				Spirit spirit_red = player.getSpiritByElement(GemType.kGemTypeRed);
				chargeSpirit(spirit_red,gemTypeNumber["red"]);
				
				Spirit spirit_green = player.getSpiritByElement(GemType.kGemTypeGreen);
				chargeSpirit(spirit_green,gemTypeNumber["green"]);
				
				Spirit spirit_blue = player.getSpiritByElement(GemType.kGemTypeBlue);
				chargeSpirit(spirit_blue,gemTypeNumber["blue"]);
				
				Spirit spirit_yellow = player.getSpiritByElement(GemType.kGemTypeYellow);
				chargeSpirit(spirit_yellow,gemTypeNumber["yellow"]);

			} else {
				Spirit spirit = player.getSpiritByElement(tappedGemType);
				// A plain group charges only the tapped colour's spirit, by the group size; for
				// example 5 linked reds give the red spirit 5.
				chargeSpirit(spirit,linkedGemList.Count);
			} 
			

			
			burntDamage(linkedGemList);
			// Explosion effects are placed from the current gem objects' positions, before
			// destroyGem and the redraw below change the grid.
			createGemExplode(linkedGemList, clickedGem.isSpecialGem());
			player.addGemDestroyed(linkedGemList.Count);

			// Damage is taken from group size, combo and gem type, and the same value is both
			// recorded on the player and fed to chargePlayerDamage.
			int damage = calculateDamage(linkedGemList.Count,player.getCombo(), clickedGem.getGemType());
			player.addPlayerDamage(damage);
		
			chargePlayerDamage(player,damage);
			

			battleGemController.destroyGem(linkedGemList,clickedIndex,true);

			if (!isAuto) {
				battleGemController.addComboCount(1);
			}
			updateAllScreenGem();
			
			
			linkedGemList.Clear();
	
	
			// After the grid refills, if scanGridForAvailableMove finds no playable group, the
			// last row is swapped and the grid redrawn so the player is not left stuck.
			if (!battleGemController.scanGridForAvailableMove()) {
				battleGemController.swapLastRow();
				updateAllScreenGem();
			}
			
			
		} else {
			// Miss: the single tapped gem is passed to burntDamage as its destroyed list, then the
			// miss count rises, the gem greys and the combo display refreshes.
			List<int> destroyedGemList = new List<int>();
			destroyedGemList.Add(clickedIndex);
			
			burntDamage(destroyedGemList);
			
			player.increaseMissCount();
			
			showWrongGem(clickedIndex);
			
			audioController.playWrongGemAudio();
			
			updateScreenCombo();
			
		}
		
		
		// In the tutorial battle, the puzzle phase ends as soon as every spirit and the damage
		// meter pass their checks, without waiting for the timer.
		if (isBattleTutorial && checkTutorialPuzzlePhaseComplete()) {
			endPuzzlePhase();
		}
		
	}
	
	private void showWrongGem(int index) {
		// Looks up the on-screen gem by the name "Gem" plus its index and tweens its colour from
		// white to grey over half a second.
		GameObject gem = GameObject.Find("Gem"+index);
		commonScreenObject.tweenColor(gem.GetComponent<TweenColor>(),Color.white,Color.grey,0.5f,null,string.Empty);
	}
	
	
	/// <summary>
	/// Returns true only if every spirit passes checkCharge(1) and the damage meter passes
	/// checkDamageMeterFill(1); the first failing spirit stops the loop. An empty spirit list
	/// passes the spirit part.
	/// </summary>
	private bool checkTutorialPuzzlePhaseComplete() {
		Player player = game.getPlayer();
		List<Spirit> spiritArray = player.getSpiritArray();
		bool done = true;
		
		foreach (Spirit spirit in spiritArray) {
			if (!spirit.checkCharge(1)) {
				done = false;
				break;
			}
		}
		
		if (!checkDamageMeterFill(1)) {
			done = false;
		}
		return done;
	}
	
	
	
	
	/// <summary>
	/// Requires the player to have a pet. The returned list starts with the tapped index; row,
	/// column, cross and element skills append indices from the grid controller. For the time
	/// skill, an auto tap clears the surrounding gems, while a manual tap clears only the pet gem
	/// and subtracts the pet's boost quantity from puzzlePhaseTimer, clamped at zero.
	/// </summary>
	public List<int> petGemClick(int clickedIndex, bool isAuto) {
		audioController.playPetGemAudio();
		List<int> indexList = new List<int>();
		indexList.Add(clickedIndex);
		Pet pet = game.getPlayer().getPet();
		switch (pet.getPetSkillType()) {
		case PetSkillType.kPetSkillTypeBombColumn:
			indexList.AddRange(battleGemController.getColumnGemIndex(clickedIndex));
			break;
		case PetSkillType.kPetSkillTypeBombCross:
			indexList.AddRange(battleGemController.getColumnGemIndex(clickedIndex));
			indexList.AddRange(battleGemController.getRowGemIndex(clickedIndex));
			break;
		case PetSkillType.kPetSkillTypeBombRow:
			indexList.AddRange(battleGemController.getRowGemIndex(clickedIndex));
			break;
		case PetSkillType.kPetSkillTypeEarth:
			indexList.AddRange(battleGemController.getColorGemIndex(GemType.kGemTypeGreen, clickedIndex));
			break;
		case PetSkillType.kPetSkillTypeFire:
			indexList.AddRange(battleGemController.getColorGemIndex(GemType.kGemTypeRed, clickedIndex));
			break;
		case PetSkillType.kPetSkillTypeWater:
			indexList.AddRange(battleGemController.getColorGemIndex(GemType.kGemTypeBlue, clickedIndex));
			break;
		case PetSkillType.kPetSkillTypeWind:
			indexList.AddRange(battleGemController.getColorGemIndex(GemType.kGemTypeYellow, clickedIndex));
			break;
		case PetSkillType.kPetSkillTypeTime:
			if (isAuto) {
				indexList.AddRange(battleGemController.getSurroundingGemIndex(clickedIndex));
			} else {
				int quantity = pet.getBoostQuantity();
				puzzlePhaseTimer = Mathf.Max(puzzlePhaseTimer - quantity, 0);
			}
			break;
		default:
			break;
		}
		return indexList;
	}
	/// <summary>
	/// Called by name through Invoke from the tutorial branch of spiritClick, one second after the
	/// fire spirit is shown.
	/// </summary>
	public void showTutorialDialogue10107() {
		GameData gameData = game.getGameData();
		ViewController viewController = GameObject.Find("ViewController").GetComponent("ViewController") as ViewController;
		viewController.startBubbleDialogue(gameData.getDialogueBySetId("10107"));
	}
	
	public void showTutorialDialogue10108() {
		GameData gameData = game.getGameData();
		ViewController viewController = GameObject.Find("ViewController").GetComponent("ViewController") as ViewController;
		viewController.startBubbleDialogue(gameData.getDialogueBySetId("10108"));
	}
	
	public void showTutorialDialogue10109() {
		GameData gameData = game.getGameData();
		ViewController viewController = GameObject.Find("ViewController").GetComponent("ViewController") as ViewController;
		viewController.startBubbleDialogue(gameData.getDialogueBySetId("10109"));
	}
	
	/// <summary>
	/// Last tutorial step, invoked after the wind spirit: starts the end-of-first-battle dialogue
	/// and disables clicks on the spirit panel so no more spirits can be used.
	/// </summary>
	public void forceEndTutorialBattle() {
		GameData gameData = game.getGameData();
		ViewController viewController = GameObject.Find("ViewController").GetComponent("ViewController") as ViewController;
		viewController.startDialogue(gameData.getDialogueBySetId("10010"),DialogueType.kDialogueTypeEndFirstBattle,0,false);
		commonScreenObject.enableClick(GameObject.Find("Panel_BattleSpirit"),false);
	}
	
	public void spiritClick(string aElement) {
		// Tutorial button names are handled here and never reach normal activation. Based on
		// progress, the code either advances the dialogue or removes the buttons, recurses with
		// the real element name and schedules the next tutorial step one second later. Any other
		// progress state simply returns.
		if (aElement == "tutorialFire" || aElement == "tutorialEarth" || aElement == "tutorialWater" || aElement == "tutorialWind") {
			TutorialController tutorialController = GameObject.Find("TutorialController").GetComponent("TutorialController") as TutorialController;
			
			switch (game.getPlayer().getTutorialProgressStatus()) {
			case TutorialProgressStatus.kTutorialProgressStatusFirstActionPhaseBoss:
				tutorialController.showNextDialogue();
				break;
			case TutorialProgressStatus.kTutorialProgressStatusFirstActionPhaseBossFire:
				tutorialController.destroyTutorialSpiritButtons();
				spiritClick("fire");
				Invoke("showTutorialDialogue10107",1);
				
				break;
			case TutorialProgressStatus.kTutorialProgressStatusFirstActionPhaseBossEarth:
				tutorialController.destroyTutorialSpiritButtons();
				spiritClick("earth");
				Invoke("showTutorialDialogue10108",1);
				break;
			case TutorialProgressStatus.kTutorialProgressStatusFirstActionPhaseBossWater:
				tutorialController.destroyTutorialSpiritButtons();
				spiritClick("water");
				Invoke("showTutorialDialogue10109",1);
				break;
			case TutorialProgressStatus.kTutorialProgressStatusFirstActionPhaseBossWind:
				tutorialController.destroyBubbleDialogue();
				tutorialController.destroyTutorialSpiritButtons();
				ViewController viewController = GameObject.Find("ViewController").GetComponent("ViewController") as ViewController;
				viewController.hideBlackMaskPopUp();
				spiritClick("wind");
				Invoke("forceEndTutorialBattle",1);
				break;
			}
			
			return;
		}
		
		GemType element = CommonAPI.getGemTypeByName(aElement);
		Spirit spirit = game.getPlayer().getSpiritByElement(element);
		// A spirit fires only if it exists, has a non-empty ref id and its current charge has
		// reached its max charge.
		if (spirit != null && spirit.getSpiritRefId() != string.Empty && spirit.getCurrentCharge() >= spirit.getMaxCharge()) {
			audioController.playSpiritSpecialActivate();
			Player player = game.getPlayer();
			// Lowers the destroyed-gem count by one on each activation.
			player.addGemDestroyed(-1);
			bool chargeUsed = true;
			// In the tutorial the charge is not spent, so chargeUsed stays true and the animation
			// always plays; otherwise useCharge(1) must succeed.
			if (!isBattleTutorial) {
				chargeUsed = spirit.useCharge(1);
			}
			
			if (chargeUsed) {
				audioController.playSpiritSpecialAudio(spirit.getSpiritSound());
				showSpiritSpecialAnim(spirit.getSpiritParticles(),spirit.getEffectDurationByLevel(spirit.getLevel()));
				activateScreenSpirit(spirit);
				updateSpiritCharge(spirit);
			}
			
		}
	}
	
	
	
	
	
	//effect calculation
	private int[] calculateBurnt(int affectedNum) {
		// Returns a leading -1 followed by affectedNum values from CommonAPI.getRandomInt(50).
		// Repeats are redrawn by undoing the loop step, but only while affectedNum is under 50, so
		// the loop always ends. For example, affectedNum 3 gives four entries such as -1, 7, 31,
		// 12.
		List<int> burntIndexArray = new List<int>();
		burntIndexArray.Add(-1);
		int tries = 50;
		for (int i = 0; i < affectedNum; i++) {
			int random = CommonAPI.getRandomInt(tries);
			if (burntIndexArray.Contains(random) && affectedNum < tries) {
				i--;
			} else {
				burntIndexArray.Add(random);
			}
		}
		return burntIndexArray.ToArray();
	}
	
	
	/// <summary>
	/// Same sampling as calculateBurnt: a leading -1, then affectedNum values from
	/// getRandomInt(50), with repeats redrawn only while affectedNum is under 50.
	/// </summary>
	private int[] calculateFrozen(int affectedNum) {
		List<int> frozenIndexArray = new List<int>();
		frozenIndexArray.Add(-1);
		int tries = 50;
		for (int i = 0; i < affectedNum; i++) {
			int random = CommonAPI.getRandomInt(tries);
			if (frozenIndexArray.Contains(random) && affectedNum < tries) {
				i--;
			} else {
				frozenIndexArray.Add(random);
			}
		}
		return frozenIndexArray.ToArray();
	}
	
	
	/// <summary>
	/// Same sampling as calculateBurnt, with the same -1 first entry and the same retry rule.
	/// </summary>
	private int[] calculateDisable(int affectedNum) {
		List<int> disableArray = new List<int>();
		disableArray.Add(-1);
		int tries = 50;
		for (int i = 0; i < affectedNum; i++) {
			int random = CommonAPI.getRandomInt(tries);
			if (disableArray.Contains(random) && affectedNum < tries) {
				i--;
			} else {
				disableArray.Add(random);
			}
		}
		return disableArray.ToArray();
	}
	
	/// <summary>
	/// Picks no random cells: returns -1 followed by every value from 0 to 49, 51 entries in all.
	/// </summary>
	private int[] calculateBlind() {
		List<int> blindArray = new List<int>();
		blindArray.Add(-1);
		int tries = 50;
		for (int i = 0; i < tries; i++) {
			blindArray.Add(i);
		}
		return blindArray.ToArray();
	}
	
	
	/// <summary>
	/// Always returns true.
	/// </summary>
	private bool calculateVine() {
		bool isVine = false;
		
		isVine = true;
		return isVine;
	}
	
	//EFFECTS
	public void createDisable(int[] aIndexArray, float effectLength) {
		
		// Boss disable cast: sound, screen flash and cast effect, then the disable tutorial check.
		// The indices go in the fourth (disable) slot of updateGemStateFromOpponent with a last
		// argument of 0, and the cast effect is removed by name after three seconds.
		audioController.playBossDisable();
		createFlash();
		
		GameObject backAnchorObj = GameObject.Find("Anchor_back");
		
		GameObject panelObj = commonScreenObject.createPrefab(backAnchorObj,"Panel_BattleEffect","Prefab/Battle/Panel_BattleEffect",new Vector3(0,-140,0),Vector3.one);
		GameObject effectObj = commonScreenObject.createPrefab(panelObj,"Effect_CastDisable","Prefab/Battle/Effect/Effect_CastDisable",new Vector3(0,60,-200),Vector3.one);
		
		GameObject.Find("TriggeredTutorialController").GetComponent<TriggeredTutorialController>().checkTutorial(TriggeredTutorialType.TutorialDisable);
		
		
		int[] frozenArray = new int[0];
		int[] burntArray = new int[0];
		int[] blindArray = new int[0];
		updateGemStateFromOpponent(frozenArray,burntArray,blindArray,aIndexArray, effectLength,0);
		Invoke("destroyDisable",3);
	}
	
	private void destroyDisable() {
		commonScreenObject.destroyPrefabImmediate(GameObject.Find("Effect_CastDisable"));
	}
	
	public void createSnow(int[] aIndexArray, float effectLength, int effectClicks) {
		
		// Boss ice cast: the indices fill the first (frozen) slot, and effectClicks goes in the
		// last argument, which the fire cast instead uses for burn damage.
		audioController.playBossIce();
		createFlash();
		
		GameObject backAnchorObj = GameObject.Find("Anchor_back");
		
		GameObject panelObj = commonScreenObject.createPrefab(backAnchorObj,"Panel_BattleEffect","Prefab/Battle/Panel_BattleEffect",new Vector3(0,-140,0),Vector3.one);
		GameObject effectObj = commonScreenObject.createPrefab(panelObj,"Effect_CastSnow","Prefab/Battle/Effect/Effect_CastSnow",new Vector3(600,500,-200),Vector3.one);
		
		
		
		
		GameObject.Find("TriggeredTutorialController").GetComponent<TriggeredTutorialController>().checkTutorial(TriggeredTutorialType.TutorialFrozen);
		
		int[] burntArray = new int[0];
		int[] blindArray = new int[0];
		int[] disableArray = new int[0];
		// The other three slots get empty arrays, so this call changes only frozen gems.
		updateGemStateFromOpponent(aIndexArray,burntArray,blindArray,disableArray, effectLength, effectClicks);
		Invoke("destroySnow",3);
		
	}
	
	private void destroySnow() {
		commonScreenObject.destroyPrefabImmediate(GameObject.Find("Effect_CastSnow"));
	}
	
	public void createFire(int[] aIndexArray, float effectLength, int burnDmg) {
		
		// Boss fire cast: the indices fill the second (burnt) slot with burnDmg as the last
		// argument. The burnt ground effect appears at 0.5 seconds, after the cast effect has
		// started, and the cast effect is removed at 1 second.
		audioController.playBossFire();
		createFlash();
		
		GameObject backAnchorObj = GameObject.Find("Anchor_back");
		
		GameObject panelObj = commonScreenObject.createPrefab(backAnchorObj,"Panel_BattleEffect","Prefab/Battle/Panel_BattleEffect",new Vector3(0,-140,0),Vector3.one);
		GameObject effectObj = commonScreenObject.createPrefab(panelObj,"Effect_CastFire","Prefab/Battle/Effect/Effect_CastFire",new Vector3(0,-10,-200),Vector3.one);
		
		
		
		
		GameObject.Find("TriggeredTutorialController").GetComponent<TriggeredTutorialController>().checkTutorial(TriggeredTutorialType.TutorialBurn);
		
		int[] frozenArray = new int[0];
		int[] blindArray = new int[0];
		int[] disableArray = new int[0];
		updateGemStateFromOpponent(frozenArray,aIndexArray,blindArray,disableArray, effectLength,burnDmg);
		Invoke("createFireBurnt",0.5f);
		Invoke("destroyFire",1);
		
	}
	
	private void destroyFire() {
		commonScreenObject.destroyPrefabImmediate(GameObject.Find("Effect_CastFire"));
	}
	
	private void createFireBurnt() {
		
		// Creates the lingering burn effect lower on the panel than the cast effect and removes it
		// by name two seconds later.
		GameObject backAnchorObj = GameObject.Find("Anchor_back");
		GameObject panelObj = commonScreenObject.createPrefab(backAnchorObj,"Panel_BattleEffect","Prefab/Battle/Panel_BattleEffect",new Vector3(0,-140,0),Vector3.one);
		GameObject effectObj = commonScreenObject.createPrefab(panelObj,"Effect_CastFireBurnt","Prefab/Battle/Effect/Effect_CastFireBurnt",new Vector3(0,-210,-200),Vector3.one);
		Invoke("destroyFireBurnt",2);
	}
	
	private void destroyFireBurnt() {
		commonScreenObject.destroyPrefabImmediate(GameObject.Find("Effect_CastFireBurnt"));
	}
	
	public void createThunder(int[] aIndexArray, float effectLength) {
		
		// Boss lightning cast: the indices fill the third (blind) slot with a last argument of 0,
		// and the cast effect is removed after two seconds.
		audioController.playBossLightning();
		createFlash();
		
		GameObject backAnchorObj = GameObject.Find("Anchor_back");
		
		GameObject panelObj = commonScreenObject.createPrefab(backAnchorObj,"Panel_BattleEffect","Prefab/Battle/Panel_BattleEffect",new Vector3(0,-140,0),Vector3.one);
		GameObject effectObj = commonScreenObject.createPrefab(panelObj,"Effect_CastThunder","Prefab/Battle/Effect/Effect_CastThunder",new Vector3(0,140,-200),Vector3.one);
		
		
		
		
		
		GameObject.Find("TriggeredTutorialController").GetComponent<TriggeredTutorialController>().checkTutorial(TriggeredTutorialType.TutorialBlind);
		
		int[] frozenArray = new int[0];
		int[] burntArray = new int[0];
		int[] disableArray = new int[0];
		updateGemStateFromOpponent(frozenArray,burntArray, aIndexArray, disableArray, effectLength, 0);
		Invoke("destroyThunder",2);
		
	}
	
	
	
	
	
	
	
	private void destroyThunder() {
		commonScreenObject.destroyPrefabImmediate(GameObject.Find("Effect_CastThunder"));
	}
	
	
	private void createFlash() {
		
		// A short full-screen flash, shared by every boss cast and destroyed by name after half a
		// second.
		GameObject backAnchorObj = GameObject.Find("Anchor_back");
		GameObject panelObj = commonScreenObject.createPrefab(backAnchorObj,"Panel_BattleEffect","Prefab/Battle/Panel_BattleEffect",new Vector3(0,-140,0),Vector3.one);
		GameObject effectObj = commonScreenObject.createPrefab(panelObj,"Effect_ScreenFlash","Prefab/Battle/Effect/Effect_ScreenFlash",new Vector3(0,150,0),Vector3.one);
		Invoke("destroyFlash",0.5f);
		
	}
	
	private void destroyFlash() {
		commonScreenObject.destroyPrefabImmediate(GameObject.Find("Effect_ScreenFlash"));
	}
	
	
	
	/// <summary>
	/// For each index, spawns an explode and a shatter effect at that gem's local position offset
	/// by (-360, -180), choosing the special shatter prefab when isSpecial is set. The counters
	/// keep names unique, and each effect is queued. One Invoke is scheduled per gem, so a 3-gem
	/// group triggers three removals two seconds later.
	/// </summary>
	private void createGemExplode(List<int> aIndexArray, bool isSpecial) {
		GameObject backAnchorObj = GameObject.Find("Anchor_back");
		GameObject panelObj = commonScreenObject.createPrefab(backAnchorObj,"Panel_BattleEffect","Prefab/Battle/Panel_BattleEffect",new Vector3(0,-140,0),Vector3.one);
		
		foreach (int tappedIndex in aIndexArray) {
			GameObject gemObj = gemObjectArray[tappedIndex];
			GameObject gemExplodeEffect = commonScreenObject.createPrefab(panelObj,"Effect_ExplodeGem"+gemExplodeCount,"Prefab/Battle/Effect/Effect_ExplodeGem",new Vector3(gemObj.transform.localPosition.x-360,gemObj.transform.localPosition.y-180,0),Vector3.one);
			
			gemExplodeCount++;
			gemExplodeObjectArray.Add(gemExplodeEffect);
			
			GameObject gemShatterEffect = null; 
			
			if (isSpecial) {
				gemShatterEffect = commonScreenObject.createPrefab(panelObj,"Effect_ShatterGem"+gemShatterCount,"Prefab/Battle/Effect/Effect_Gem_SP_OnClick",new Vector3(gemObj.transform.localPosition.x-360,gemObj.transform.localPosition.y-180,0),Vector3.one);
			} else {
				gemShatterEffect = commonScreenObject.createPrefab(panelObj,"Effect_ShatterGem"+gemShatterCount,"Prefab/Battle/Effect/Effect_Gem_OnClick",new Vector3(gemObj.transform.localPosition.x-360,gemObj.transform.localPosition.y-180,0),Vector3.one);
			}
			gemShatterCount++;
			gemShatterObjectArray.Add(gemShatterEffect);
			
			
			Invoke("destroyGemExplode",2);
		}

	}
	
	/// <summary>
	/// Each call removes only the oldest queued explode effect and the oldest queued shatter
	/// effect, and only when those entries are non-null, so removal order matches creation order.
	/// </summary>
	private void destroyGemExplode() {
		if (gemExplodeObjectArray.Count > 0) {
			GameObject gemExplodeEffect = gemExplodeObjectArray[0];
			if (gemExplodeEffect != null) {
				commonScreenObject.destroyPrefabImmediate(gemExplodeEffect);
				gemExplodeObjectArray.RemoveAt(0);
			}
		}
		
		if (gemShatterObjectArray.Count > 0) {
			GameObject gemShatterEffect = gemShatterObjectArray[0];
			if (gemShatterEffect != null) {
				commonScreenObject.destroyPrefabImmediate(gemShatterEffect);
				gemShatterObjectArray.RemoveAt(0);
			}
		}
		
	}
	
	/// <summary>
	/// Uses the big or small unfreeze prefab, with the prefab name also building the object name
	/// and resource path. The effect sits at the gem position with the same offset as the explode
	/// effects and is queued for first-in, first-out removal after 1.5 seconds.
	/// </summary>
	private void createUnfreezeFrost(GameObject aGemObj, bool aBigUnfreeze) {
		GameObject backAnchorObj = GameObject.Find("Anchor_back");
		GameObject panelObj = commonScreenObject.createPrefab(backAnchorObj,"Panel_BattleEffect","Prefab/Battle/Panel_BattleEffect",new Vector3(0,-140,0),Vector3.one);
		string frostString = "Effect_UnfreezeGem";
		if (aBigUnfreeze) {
			frostString = "Effect_UnfreezeBigGem";
		}
		
		GameObject unfreezeFrostEffect = commonScreenObject.createPrefab(panelObj,frostString+gemFrostCount,"Prefab/Battle/Effect/"+frostString,new Vector3(aGemObj.transform.localPosition.x-360,aGemObj.transform.localPosition.y-180,0),Vector3.one);
		
		gemFrostCount++;
		gemFrostObjectArray.Add(unfreezeFrostEffect);
		Invoke("destroyUnfreezeFrost",1.5f);
		
	}
	
	private void destroyUnfreezeFrost() {
		if (gemFrostObjectArray.Count > 0) {
			GameObject gemFrostEffect = gemFrostObjectArray[0];
			if (gemFrostEffect != null) {
				commonScreenObject.destroyPrefabImmediate(gemFrostEffect);
				gemFrostObjectArray.RemoveAt(0);
			}
		}
	}
	
	/// <summary>
	/// Restarts the back anchor's position tween from its start; does nothing if the anchor is
	/// missing.
	/// </summary>
	private void shakeScreen() {
		GameObject backAnchorObj = GameObject.Find("Anchor_back");
		
		if (backAnchorObj != null) {
		
			TweenPosition tweenPosition = backAnchorObj.GetComponent<TweenPosition>();
			tweenPosition.ResetToBeginning();
			tweenPosition.PlayForward();
		}
	}
	
	
	
	
	
	
	
	public void updateActionDamageBar (float barPercent) {
	}
	
	/// <summary>
	/// Does nothing during the bonus phase or when the bar is missing. Otherwise the bar fill is
	/// defeated enemies over the stage's enemy count, so 2 of 5 gives 0.4. Reaching the total
	/// triggers setStagePassed once, since that sets the bonus phase and later calls return early.
	/// </summary>
	public void updateProgress() {
		
		Player player = game.getPlayer();
		GameObject actionBarObj = GameObject.Find("actionProgress_bar");
		
		if (battleState == BattleState.H_ACTION_BONUS_PHASE || actionBarObj == null) {
			return;
		}
		
		UIProgressBar actionBar = actionBarObj.GetComponent("UIProgressBar") as UIProgressBar;
		
		int totalStage = player.getStageEnemyNum();
		int completedStage = player.getDefeatedEnemy();
		
		actionBar.value = (float)completedStage / totalStage;
		
		if (completedStage >= totalStage) {
			setStagePassed();
			
		}
		
		
	}
	
	/// <summary>
	/// Switches to the bonus phase, slides the action bar up to y 500 over 0.3 seconds with
	/// showStagePassed as the completion callback, and slides the bonus score display in from x 300
	/// to x -160 with the battle09 title text.
	/// </summary>
	public void setStagePassed() {
	
		GameObject actionBarObj = GameObject.Find("actionProgress_bar");
		battleState = BattleState.H_ACTION_BONUS_PHASE;
		actionBarObj.name = "actionProgress_bar";
		Vector3 barLocation = actionBarObj.transform.localPosition;
		commonScreenObject.tweenPosition(actionBarObj.GetComponent("TweenPosition") as TweenPosition, barLocation, new Vector3(barLocation.x, 500, barLocation.z),0.3f,gameObject,"showStagePassed");
		
		TweenPosition tweenPos = GameObject.Find("BonusScoreDisplay").GetComponent("TweenPosition") as TweenPosition;
		UILabel label = GameObject.Find("bonusScoreDisplay_title").GetComponent("UILabel") as UILabel;
		label.text = game.getGameData().getTextByRefId("battle09");
		
		commonScreenObject.tweenPosition(tweenPos,new Vector3(300,-350,0),new Vector3(-160,-350,0),0.3f,null,string.Empty);
	}
	
	/// <summary>
	/// The stage score label is rewritten, with a 1 to 1.1 scale pulse, only when its text differs,
	/// so unchanged scores do not pulse. The bonus label is updated the same way, but only during
	/// the bonus phase.
	/// </summary>
	public void updateTotalScore() {
		Player player = game.getPlayer();
		
		GameObject displayObj = null;
		
		string score = player.getStageScore().ToString();
		displayObj = GameObject.Find("scoreDisplay_label");
		score = player.getStageScore().ToString();
		
		
		if (displayObj != null) {
		UILabel label = displayObj.GetComponent("UILabel") as UILabel;
		if (label.text != score) {
			label.text = score;
		
			commonScreenObject.tweenScale(displayObj.GetComponent("TweenScale") as TweenScale,Vector3.one,new Vector3(1.1f, 1.1f,1),0.2f,null,string.Empty);
		}
		}
		
		if (battleState == BattleState.H_ACTION_BONUS_PHASE) {
			displayObj = GameObject.Find("bonusScoreDisplay_label");
			score = player.getBonusScore().ToString();
			if (displayObj != null) {
				UILabel bonusLabel = displayObj.GetComponent("UILabel") as UILabel;
				if (bonusLabel.text != score) {
					bonusLabel.text = score;
					commonScreenObject.tweenScale(displayObj.GetComponent("TweenScale") as TweenScale,Vector3.one,new Vector3(1.1f, 1.1f,1),0.2f,null,string.Empty);
				}
			}
		}
	}
	

	private void processPlayerDefeat() {
		// Opens the defeat result screen after 2.5 seconds.
		Invoke("callResultScreenDefeat",2.5f);
	}
	
	/// <summary>
	/// Sums every spirit's remaining charge into one action score and resets each charge to zero.
	/// Each spirit gets a floating label that rises 250 units over 0.4 seconds and fades over 0.8
	/// seconds; labels are kept in enemyScoreArray. Charges of 3, 0, 5 and 2 add 10, and the
	/// victory screen follows 1.5 seconds later.
	/// </summary>
	private void convertSpiritChargeToScore() {
		
		
		int score = 0;
		Player player = game.getPlayer();
		List<Spirit> spiritArray = player.getSpiritArray();
		foreach (Spirit spirit in spiritArray) {
			int currentCharge = spirit.getCurrentCharge();
			CommonAPI.debug(spirit.getSpiritName() + " CHARGE SCORE " + currentCharge);
			score += currentCharge;
			spirit.setCurrentCharge(0);
			updateSpiritCharge(spirit);
			GameObject spiritObj = GameObject.Find("spirit_" + CommonAPI.getGemTypeString(spirit.getGemType()));
			
			GameObject scoreObj = commonScreenObject.createPrefab(spiritObj.transform.parent.gameObject,"Score_" + spiritObj.name, "Prefab/Battle/Stage/Stage_score_generic", spiritObj.transform.localPosition, Vector3.one);
			scoreObj.GetComponent<UILabel>().text = currentCharge.ToString();
			enemyScoreArray.Add(scoreObj);
			
			Vector3 endPos = spiritObj.transform.localPosition;
			endPos.y += 250;
			commonScreenObject.tweenPosition(scoreObj.GetComponent("TweenPosition") as TweenPosition,spiritObj.transform.localPosition, endPos,.4f, null, string.Empty);
			
			commonScreenObject.tweenAlpha(scoreObj.GetComponent("TweenAlpha") as TweenAlpha, 1, 0, 0.8f,gameObject,"scoreDisplayComplete");
		}
		player.increaseActionScore(score,false);
		
		Invoke("callResultScreenVictory",1.5f);
	}
	
	private void showStageComplete() {
		
		// Shows the stage-complete banner with the battle10 text and plays the completion sound.
		GameObject backAnchorObj = GameObject.Find("Anchor_back");
		GameObject stageCompleteObj = commonScreenObject.createPrefab(backAnchorObj,"Panel_BattleStage","Prefab/Battle/Panel_BattleStage",new Vector3(0,165,0),Vector3.one);
		GameObject effectObj = commonScreenObject.createPrefab(stageCompleteObj,"Effect_StageComplete","Prefab/Battle/Effect/Effect_StageComplete",new Vector3(0,200,0),Vector3.one);
		effectObj.GetComponentInChildren<UILabel>().text = game.getGameData().getTextByRefId("battle10");
		
		audioController.playBattleStageCompleteAudio();
		
		// Marks the battle as ended, hides the bonus wave label and, one second later, turns the
		// remaining spirit charge into score.
		battleState = BattleState.J_BATTLE_END;
		
		
		dismissBonusWaveLabel();
		Invoke("convertSpiritChargeToScore",1);
	}
	
}
