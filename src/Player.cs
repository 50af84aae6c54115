/*
 * Keeps one player's state in three groups: account values that the constructor and setStats fill,
 * the equipment taken into battle, and per-battle counters that resetBattle returns to their start
 * values. The constructor builds every list and default item before it calls resetBattle, which
 * clears two of those lists and copies maxHp into currentHp, so that call has to stay last. The
 * suit, mount and pet start as blank objects rather than null. Stage lookups go through the
 * scene's Game object. Action buffs are kept as Hashtables that getUpdatedActionBuffList ages by
 * time and by hits, dropping the ones that have run out.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Player class: the player's account values, what is equipped for battle and the counters of the battle being played
/// </summary>

[Serializable]
public class Player
{
	//seconds counted down before the puzzle starts
	private const int START_COUNT_DOWN = 3;
	//fields of the triggered tutorial string, in TriggeredTutorialType order
	private const int TRIGGERED_TUTORIAL_FIELDS = 7;

	//account
	private string playerId;
	private string socialId;
	private string deviceId;
	private int zel;
	private int shard;
	private int mana;
	private int medal;
	private string lastManaUpdateTime;
	private string name;
	private string socialType;
	private SocialRewardType socialReward;
	private LanguageType languageType;
	private TutorialStatus tutorialStatus;
	private TutorialProgressStatus tutorialProgressStatus;
	/// <summary>
	/// Holds TRIGGERED_TUTORIAL_FIELDS entries once constructed, indexed by
	/// (int)TriggeredTutorialType, so that enum's values must stay below that count.
	/// </summary>
	private string[] triggeredTutorial;
	/// <summary>
	/// Holds at most one box per BoxType, because getMysteryBoxByType and setMysteryBox both look a
	/// type up before adding it.
	/// </summary>
	private List<MysteryBox> mysteryBoxArray;

	//equipment
	private List<Spirit> spiritArray;
	private List<PowerUp> powerUpArray;
	private Suit suit;
	private Mount mount;
	private Pet pet;
	private int charSelectedIndex;

	//stage selection
	private int selectedRegionIndex;
	private int selectedAreaIndex;
	private int selectedQuestIndex;
	private int retry;
	private int defeated;

	//battle
	private int maxHp;
	private int currentHp;
	private int startCountDown;
	private int clickResetCountDown;
	private int combo;
	private int maxCombo;
	private int clickCount;
	private int missCount;
	private int gemDestroyed;
	private int puzzleDamage;
	private int playerDamage;
	private int playerTempPuzzleDamage;
	private int currentCharge;
	private int maxCharge;
	private int chargePower;
	private int actionScore;
	private int bonusScore;
	private int stageEnemyNum;
	private int defeatedEnemy;
	private int defeatedBonusEnemy;
	private int battleZel;
	/// <summary>
	/// Type strings of the mystery boxes won in the current battle, one entry per
	/// addBattleMysteryBoxType call, duplicates included; resetBattle empties it.
	/// </summary>
	private List<string> battleMysteryBoxType;
	/// <summary>
	/// Each entry is a Hashtable built by addActionBuff with the keys buffType, buffPercent,
	/// dmgNum, buffDuration and hitsLeft.
	/// </summary>
	private List<Hashtable> actionBuffList;
	/// <summary>
	/// Time.time when startBattleTime last ran; 0 after resetBattle.
	/// </summary>
	private float battleStartTime;
	private float battleTime;

	public Player(string aPlayerId, string aSocialId, string aDeviceId, int aZel, int aShard, int aMana, int aMedal,
				  string aLastManaUpdateTime, string aName, string aSocialType, SocialRewardType aSocialReward,
				  LanguageType aLanguageType, TutorialStatus aTutorialStatus, TutorialProgressStatus aTutorialProgressStatus,
				  string aTriggeredTutorial){
		setStats(aPlayerId, aSocialId, aDeviceId, aZel, aShard, aMana, aMedal, aLastManaUpdateTime, aName,
				 aSocialType, aSocialReward, aLanguageType, aTutorialStatus, aTutorialProgressStatus);

		triggeredTutorial = new string[TRIGGERED_TUTORIAL_FIELDS];
		// aTriggeredTutorial must not be null, since Split is called on it directly.
		string[] flags = aTriggeredTutorial.Split('$');
		// Missing or empty fields become "0" and fields past TRIGGERED_TUTORIAL_FIELDS are
		// ignored, so "1$$1$" gives 1, 0, 1, 0, 0, 0, 0.
		for(int i = 0; i < TRIGGERED_TUTORIAL_FIELDS; i++){
			triggeredTutorial[i] = (i < flags.Length && flags[i] != string.Empty) ? flags[i] : "0";
		}

		mysteryBoxArray = new List<MysteryBox>();
		spiritArray = new List<Spirit>();
		powerUpArray = new List<PowerUp>();
		// The suit and mount start as blank default items, so getSuit and getMount return an
		// object even before anything is equipped.
		suit = new Suit(string.Empty, string.Empty, string.Empty, string.Empty, 0, 0, 0, 0.0f, 0, 0, false,
						CostType.kCostTypeBlank, RarityType.kRarityTypeNormal, SuitType.kSuitTypeDefault);
		mount = new Mount(string.Empty, string.Empty, string.Empty, string.Empty, 0, 0, 0, 0, 0, false,
						  CostType.kCostTypeBlank, MountSkillType.kMountSkillTypeNormal, RarityType.kRarityTypeNormal, MountType.kMountTypeDefault);
		removePet();
		//no avatar character is chosen: suits give the element bonus
		charSelectedIndex = -1;

		battleMysteryBoxType = new List<string>();
		actionBuffList = new List<Hashtable>();
		maxHp = Constants.PLAYER_BASE_HP;
		//the player's charge bar holds as many gems as a spirit's
		maxCharge = Constants.SPIRIT_MAX_CHARGE;
		resetBattle();
	}

	/// <summary>
	/// Overwrites the account values only; equipment, triggered tutorials, mystery boxes and battle
	/// counters are left as they are.
	/// </summary>
	public void setStats(string aPlayerId, string aSocialId, string aDeviceId, int aZel, int aShard, int aMana, int aMedal,
						 string aLastManaUpdateTime, string aName, string aSocialType, SocialRewardType aSocialReward,
						 LanguageType aLanguageType, TutorialStatus aTutorialStatus, TutorialProgressStatus aTutorialProgressStatus){
		playerId = aPlayerId;
		socialId = aSocialId;
		deviceId = aDeviceId;
		zel = aZel;
		shard = aShard;
		mana = aMana;
		medal = aMedal;
		lastManaUpdateTime = aLastManaUpdateTime;
		name = aName;
		socialType = aSocialType;
		socialReward = aSocialReward;
		languageType = aLanguageType;
		tutorialStatus = aTutorialStatus;
		tutorialProgressStatus = aTutorialProgressStatus;
	}

	// Account
	//------------------------------------------------------------------------------------------------------
	public string getPlayerId(){
		return playerId;
	}

	public string getSocialId(){
		return socialId;
	}

	public string getPlayerName(){
		return name;
	}

	public LanguageType getLanguageType(){
		return languageType;
	}

	public int getZel(){
		return zel;
	}

	public int getShard(){
		return shard;
	}

	public int getMana(){
		return mana;
	}

	public int getMedal(){
		return medal;
	}

	public string getLastManaUpdateTime(){
		return lastManaUpdateTime;
	}

	public void setZel(int aValue){
		zel = aValue;
	}

	public void setShard(int aValue){
		shard = aValue;
	}

	public void setMana(int aValue){
		mana = aValue;
	}

	public void setMedal(int aValue){
		medal = aValue;
	}

	public void setLastManaUpdateTime(string aValue){
		lastManaUpdateTime = aValue;
	}

	// Tutorial
	//------------------------------------------------------------------------------------------------------
	public TutorialStatus getTutorialStatus(){
		return tutorialStatus;
	}

	public TutorialProgressStatus getTutorialProgressStatus(){
		return tutorialProgressStatus;
	}

	public void setTutorialStatus(TutorialStatus aValue){
		tutorialStatus = aValue;
	}

	public void setTutorialProgressStatus(TutorialProgressStatus aValue){
		tutorialProgressStatus = aValue;
	}

	//the triggered tutorials as the server keeps them: "$"-joined, "0" until shown
	public string getTriggeredTutorial(){
		return string.Join("$", triggeredTutorial);
	}

	/// <summary>
	/// Changes one entry and returns the full joined string after the change, which the five public
	/// setters pass back to their callers.
	/// </summary>
	private string setTriggeredTutorial(TriggeredTutorialType aType, string aValue){
		triggeredTutorial[(int)aType] = aValue;
		return getTriggeredTutorial();
	}

	public string getBlindTutorial(){
		return triggeredTutorial[(int)TriggeredTutorialType.TutorialBlind];
	}

	public string getBurnTutorial(){
		return triggeredTutorial[(int)TriggeredTutorialType.TutorialBurn];
	}

	public string getDisableTutorial(){
		return triggeredTutorial[(int)TriggeredTutorialType.TutorialDisable];
	}

	public string getFrozenTutorial(){
		return triggeredTutorial[(int)TriggeredTutorialType.TutorialFrozen];
	}

	public string getVineTutorial(){
		return triggeredTutorial[(int)TriggeredTutorialType.TutorialVine];
	}

	public string setBlindTutorial(string aValue){
		return setTriggeredTutorial(TriggeredTutorialType.TutorialBlind, aValue);
	}

	public string setBurnTutorial(string aValue){
		return setTriggeredTutorial(TriggeredTutorialType.TutorialBurn, aValue);
	}

	public string setDisableTutorial(string aValue){
		return setTriggeredTutorial(TriggeredTutorialType.TutorialDisable, aValue);
	}

	public string setFrozenTutorial(string aValue){
		return setTriggeredTutorial(TriggeredTutorialType.TutorialFrozen, aValue);
	}

	public string setVineTutorial(string aValue){
		return setTriggeredTutorial(TriggeredTutorialType.TutorialVine, aValue);
	}

	// Mystery box
	//------------------------------------------------------------------------------------------------------
	//the player's box of that type; a type never held starts at 0, so quantities set on it are kept
	public MysteryBox getMysteryBoxByType(BoxType aBoxType){
		foreach(MysteryBox box in mysteryBoxArray){
			if(box.getBoxType() == aBoxType) return box;
		}
		MysteryBox newBox = new MysteryBox(string.Empty, 0, CommonAPI.getBoxTypeString(aBoxType), aBoxType);
		mysteryBoxArray.Add(newBox);
		return newBox;
	}

	/// <summary>
	/// When a box of aBoxType is already held, only its quantity is replaced and its id and type
	/// string stay; otherwise a new box is added with all four values.
	/// </summary>
	public void setMysteryBox(string aMysteryBoxId, int aQuantity, string aBoxTypeStr, BoxType aBoxType){
		foreach(MysteryBox box in mysteryBoxArray){
			if(box.getBoxType() == aBoxType){
				box.setQuantity(aQuantity);
				return;
			}
		}
		mysteryBoxArray.Add(new MysteryBox(aMysteryBoxId, aQuantity, aBoxTypeStr, aBoxType));
	}

	/// <summary>
	/// Sums quantities over all held box types, so a type fetched with getMysteryBoxByType but
	/// never filled adds 0.
	/// </summary>
	public int getTotalMysteryBox(){
		int total = 0;
		foreach(MysteryBox box in mysteryBoxArray){
			total += box.getQuantity();
		}
		return total;
	}

	// Equipment
	//------------------------------------------------------------------------------------------------------
	public List<Spirit> getSpiritArray(){
		return spiritArray;
	}

	//one spirit an element: the new one takes the element's slot
	public void equipSpirit(Spirit aSpirit, GemType aGemType){
		Spirit oldSpirit = getSpiritByElement(aGemType);
		if(oldSpirit != null) spiritArray.Remove(oldSpirit);
		spiritArray.Add(aSpirit);
	}

	public Spirit getSpiritByElement(GemType aGemType){
		foreach(Spirit spirit in spiritArray){
			if(spirit.getGemType() == aGemType) return spirit;
		}
		return null;
	}

	public void clearSpirit(){
		spiritArray.Clear();
	}

	//spirits start a battle without charge
	public void resetSpirit(){
		foreach(Spirit spirit in spiritArray){
			spirit.setCurrentCharge(0);
		}
	}

	public List<PowerUp> getPowerUpArray(){
		return powerUpArray;
	}

	/// <summary>
	/// aIndex must not be negative: only the upper bound is checked, so an index at or past Count
	/// gives null, but a negative one reaches the List indexer and throws
	/// ArgumentOutOfRangeException.
	/// </summary>
	public PowerUp getPowerUp(int aIndex){
		if(aIndex < powerUpArray.Count) return powerUpArray[aIndex];
		return null;
	}

	public void addPowerUpByObject(PowerUp aPowerUp){
		// A power-up added when MAX_POWERUPS are already held is dropped without notice.
		if(powerUpArray.Count < Constants.MAX_POWERUPS) powerUpArray.Add(aPowerUp);
	}

	public void removePowerUp(int aIndex){
		// Removing shifts later power-ups down one index, so indices kept from before the call may
		// point at a different power-up.
		if(aIndex < powerUpArray.Count) powerUpArray.RemoveAt(aIndex);
	}

	public void clearPowerUp(){
		powerUpArray.Clear();
	}

	public Suit getSuit(){
		return suit;
	}

	public void addSuitByObject(Suit aSuit){
		suit = aSuit;
	}

	public Mount getMount(){
		return mount;
	}

	public void addMountByObject(Mount aMount){
		mount = aMount;
	}

	public Pet getPet(){
		return pet;
	}

	public void addPetByObject(Pet aPet){
		pet = aPet;
	}

	/// <summary>
	/// The empty pet slot is a Pet of kPetTypeBlank with a blank skill rather than null, so getPet
	/// still returns an object after this.
	/// </summary>
	public void removePet(){
		pet = new Pet(string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, 0, 0.0f, 0, 0, 0, 0, false,
					  CostType.kCostTypeBlank, PetSkillType.kPetSkillTypeBlank, RarityType.kRarityTypeNormal, PetType.kPetTypeBlank);
	}

	public int getCharSelectedindex(){
		return charSelectedIndex;
	}

	// Stage selection
	//------------------------------------------------------------------------------------------------------
	public int getSelectedRegionIndex(){
		return selectedRegionIndex;
	}

	public int getSelectedAreaIndex(){
		return selectedAreaIndex;
	}

	public int getSelectedQuestIndex(){
		return selectedQuestIndex;
	}

	public void setSelectedRegionIndex(int aValue){
		selectedRegionIndex = aValue;
	}

	public void setSelectedAreaIndex(int aValue){
		selectedAreaIndex = aValue;
	}

	public void setSelectedQuestIndex(int aValue){
		selectedQuestIndex = aValue;
	}

	//the selected area: its code is "region-area", both counted from 1
	public Area getArea(){
		// Looks up the scene object named Game on every call, so one with a Game component must be
		// loaded; the indices are 0-based, so region 0 and area 2 ask for area code "1-3".
		GameData gameData = GameObject.Find("Game").GetComponent<Game>().getGameData();
		return gameData.getAreaByCode((selectedRegionIndex + 1) + "-" + (selectedAreaIndex + 1));
	}

	public AreaQuest getAreaQuest(){
		// Relies on getArea, so the same Game object is needed; selectedQuestIndex goes to
		// getQuest unchanged.
		return getArea().getQuest(selectedQuestIndex);
	}

	//retries of the quest just lost
	public int getRetry(){
		return retry;
	}

	public void increaseRetry(){
		retry++;
	}

	public void resetRetry(){
		retry = 0;
	}

	//defeats in a row at the quest
	public int getDefeated(){
		return defeated;
	}

	public void increaseDefeated(){
		defeated++;
	}

	public void resetDefeated(){
		defeated = 0;
	}

	// Battle
	//------------------------------------------------------------------------------------------------------
	public void resetBattle(){
		// stageEnemyNum, maxHp, maxCharge, retry, defeated and the spirits' own charge are not
		// touched here; setStageEnemyNum and resetSpirit handle the enemy count and the spirits.
		currentHp = maxHp;
		startCountDown = START_COUNT_DOWN;
		clickResetCountDown = Constants.CLICK_RESET_TIME;
		combo = 0;
		maxCombo = 0;
		clickCount = 0;
		missCount = 0;
		gemDestroyed = 0;
		puzzleDamage = 0;
		playerDamage = 0;
		playerTempPuzzleDamage = 0;
		currentCharge = 0;
		chargePower = 0;
		actionScore = 0;
		bonusScore = 0;
		defeatedEnemy = 0;
		defeatedBonusEnemy = 0;
		battleZel = 0;
		battleMysteryBoxType.Clear();
		actionBuffList.Clear();
		battleStartTime = 0f;
		battleTime = 0f;
	}

	public void startBattleTime(){
		// Time.time is Unity's scaled game time in seconds, so time spent with timeScale at 0 does
		// not add to battleTime.
		battleStartTime = Time.time;
	}

	public void endBattleTime(){
		battleTime = Time.time - battleStartTime;
	}

	public int getCurrentHp(){
		return currentHp;
	}

	public int getMaxHp(){
		return maxHp;
	}

	//3, 2, 1, go, then the puzzle starts
	public int getStartCountDown(){
		return startCountDown;
	}

	public void resetStartCountDown(){
		startCountDown = START_COUNT_DOWN;
	}

	public void decreaseStartCountDown(){
		// No lower limit: further calls keep counting below 0.
		startCountDown--;
	}

	//a second without a gem click; the combo ends when the count down runs out
	public void decreaseClickResetCountDown(){
		// Each call takes one off the count, and increaseCombo sets it back to CLICK_RESET_TIME,
		// so the combo only ends after CLICK_RESET_TIME calls in a row with no increaseCombo
		// between them.
		clickResetCountDown--;
		if(clickResetCountDown <= 0){
			combo = 0;
			clickResetCountDown = Constants.CLICK_RESET_TIME;
		}
	}

	public int getClickResetCountDown(){
		return clickResetCountDown;
	}

	public int getCombo(){
		return combo;
	}

	public int getMaxCombo(){
		return maxCombo;
	}

	public void increaseCombo(){
		// maxCombo records the highest combo of the battle and only resetBattle puts it back to 0,
		// while increaseMissCount and the click count down reset combo alone.
		combo++;
		if(combo > maxCombo) maxCombo = combo;
		clickResetCountDown = Constants.CLICK_RESET_TIME;
	}

	//a click that broke gems
	public void increaseClickCount(){
		clickCount++;
	}

	//a click on a gem that does not break: the combo ends
	public void increaseMissCount(){
		missCount++;
		combo = 0;
	}

	//percentage of clicks that broke gems
	public float getClickAccuracy(){
		// Guards a battle with no clicks yet; otherwise 8 hits and 2 misses give 8 * 100 / 10 =
		// 80.
		if(clickCount + missCount == 0) return 0f;
		return clickCount * 100f / (clickCount + missCount);
	}

	public void addGemDestroyed(int aValue){
		gemDestroyed += aValue;
	}

	//damage made by the gems in the puzzle phase
	public void addPlayerDamage(int aValue){
		puzzleDamage += aValue;
	}

	//the damage meter: filled in the puzzle phase, spent on the enemies in the action phase
	public int getPlayerDamage(){
		return playerDamage;
	}

	public void increasePlayerDamage(int aValue){
		playerDamage += aValue;
	}

	public void decreasePlayerDamage(int aValue){
		// The meter never goes below 0: spending 50 from a meter of 30 leaves 0, and the extra 20
		// is lost.
		playerDamage = Mathf.Max(0, playerDamage - aValue);
	}

	//keeps the meter as the puzzle phase left it, for the result
	public void setPlayerTempPuzzleDamage(){
		playerTempPuzzleDamage = playerDamage;
	}

	public int getPlayerTempPuzzleDamage(){
		return playerTempPuzzleDamage;
	}

	public int getCurrentCharge(){
		return currentCharge;
	}

	public int getMaxCharge(){
		return maxCharge;
	}

	public void increaseCharge(int aValue){
		// Capped at maxCharge: if maxCharge were 10, a charge of 8 plus 5 becomes 10 and the rest
		// is lost.
		currentCharge = Mathf.Min(currentCharge + aValue, maxCharge);
	}

	//the charge the puzzle phase ended with
	public int getChargePower(){
		return chargePower;
	}

	public void setChargePower(int aValue){
		// Stored as given, with no cap; getMaxChargePower reports maxCharge, the same value as
		// getMaxCharge.
		chargePower = aValue;
	}

	public int getMaxChargePower(){
		return maxCharge;
	}

	//score of the enemies that count for the stage, or (aAffectKills false) bonus score
	public void increaseActionScore(int aScore, bool aAffectKills){
		if(aAffectKills){
			actionScore += aScore;
		}else{
			bonusScore += aScore;
		}
	}

	public int getActionScore(){
		return actionScore;
	}

	public int getBonusScore(){
		return bonusScore;
	}

	//the score shown during the battle
	public int getStageScore(){
		return actionScore + bonusScore;
	}

	public int getStageEnemyNum(){
		return stageEnemyNum;
	}

	public void setStageEnemyNum(int aValue){
		stageEnemyNum = aValue;
	}

	public int getDefeatedEnemy(){
		return defeatedEnemy;
	}

	/// <summary>
	/// getDefeatedPercentage subtracts defeatedBonusEnemy from this count, so bonus enemies are
	/// expected to be counted here as well.
	/// </summary>
	public void increaseDefeatedEnemy(int aValue){
		defeatedEnemy += aValue;
	}

	public int getDefeatedBonusEnemy(){
		return defeatedBonusEnemy;
	}

	public void increaseDefeatedBonusEnemy(int aValue){
		defeatedBonusEnemy += aValue;
	}

	//share of the stage's enemies defeated, 1 = all
	public float getDefeatedPercentage(){
		// With no stage enemy count set the share is 0; otherwise bonus kills are taken out and
		// the result is capped, so 12 defeated with 3 bonus out of 10 gives 0.9, and 13 with 1
		// bonus gives 1.
		if(stageEnemyNum == 0) return 0f;
		return Mathf.Min(1f, (float)(defeatedEnemy - defeatedBonusEnemy) / stageEnemyNum);
	}

	public int getBattleZel(){
		return battleZel;
	}

	public void increaseBattleZel(int aValue){
		battleZel += aValue;
	}

	public List<string> getBattleMysteryBoxType(){
		return battleMysteryBoxType;
	}

	public void addBattleMysteryBoxType(string aBoxType){
		battleMysteryBoxType.Add(aBoxType);
	}

	// Action buffs
	//------------------------------------------------------------------------------------------------------
	//a buff from a spirit special: aBuffDuration is the action phase time it ends at (0 = no end time),
	//aNthEnemyIdx the hits it lasts (0 = no hit limit)
	public void addActionBuff(ActionBuff aBuffType, float aBuffValue, int aBuffAmount, float aBuffDuration, int aNthEnemyIdx){
		// The values are boxed as float and int, and getUpdatedActionBuffList unboxes buffDuration
		// as float and hitsLeft as int, so storing any other type under those keys throws
		// InvalidCastException.
		Hashtable buff = new Hashtable();
		buff["buffType"] = aBuffType.ToString();
		buff["buffPercent"] = aBuffValue;
		buff["dmgNum"] = aBuffAmount;
		buff["buffDuration"] = aBuffDuration;
		buff["hitsLeft"] = aNthEnemyIdx;
		actionBuffList.Add(buff);
	}

	//the buffs in force at aActionPhaseTimer; ended ones are dropped, and aIsHit uses up one hit of the counted ones
	public List<Hashtable> getUpdatedActionBuffList(float aActionPhaseTimer, bool aIsHit){
		// Both lists are rebuilt on each call: activeList is returned and keptList replaces
		// actionBuffList. A buff past its end time lands in neither, and a buff whose last hit is
		// used here is still returned this once but not kept.
		List<Hashtable> activeList = new List<Hashtable>();
		List<Hashtable> keptList = new List<Hashtable>();
		foreach(Hashtable buff in actionBuffList){
			float endTime = (float)buff["buffDuration"];
			// A buff is still active at its exact end time, because the test is strict.
			if(endTime > 0 && aActionPhaseTimer > endTime) continue;
			activeList.Add(buff);

			// Example: a buff with end time 5 and 2 hits, hit at 3 and at 4, is returned both
			// times and gone after the second; the same buff checked at time 6 is dropped without
			// being returned. A buff with 0 and 0 stays for good.
			int hitsLeft = (int)buff["hitsLeft"];
			if(aIsHit && hitsLeft > 0){
				hitsLeft--;
				buff["hitsLeft"] = hitsLeft;
				if(hitsLeft == 0) continue;
			}
			keptList.Add(buff);
		}
		// The returned Hashtables are the same objects as the kept ones, so changes a caller makes
		// to them carry into later calls.
		actionBuffList = keptList;
		return activeList;
	}
}
