/*
 * Holds one quest's fixed settings, its waves and wave bonuses, the creature queue for a battle,
 * and the player's result values for that quest. The caller fills waves and bonuses through the
 * add methods. The creature queue is handed in whole through setCreatureList, which also picks out
 * the boss and resets the cached HP total. Index lookups on waves and bonuses return a fresh blank
 * object on a miss past the end rather than null. Result fields and the status start at zero or
 * blank and are written later through setters.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

[Serializable]
public class AreaQuest {
	
	private string areaRefId;
	private string areaQuestId;
	private string areaQuestRefId;
	private string questName;
	private string questDescription;
	private string spiritRefId;
	private string unlockAreaQuestRefId;
	private string unlockAreaRefId;
	private string nextAreaQuestRefId;
	private string rewardRefId;
	private string waveBonusRefId;
	private string dialogueBeforeSetId;
	private string dialogueAfterSetId;
	private float hpMultiplier;
	private float requiredPercent;
	private int requiredQuantity;
	private int rewardQuantity;
	private int duration;
	private int displayOrder;
	private UnlockSpiritType unlockSpiritType;
	private RewardType rewardType;
	private QuestCategoryType questCategoryType;
	private QuestType questType;
	/// <summary>
	/// This and the three result fields below start at zero in the constructor and change only
	/// through their setters.
	/// </summary>
	private float accuracy;
	private int maxHpLeft;
	private int maxCombo;
	private int dashCompleted;
	private QuestStatus questStatus;
	private List<Wave> waveArray;
	private List<WaveBonus> bonusArray;
	private List<Creature> creatureQueue;
	private Creature waveBoss;
	/// <summary>
	/// Cached sum of the max HP of all creatures in the queue; zero means not yet computed.
	/// </summary>
	private int stageTotalHP;
	
	public AreaQuest(string aAreaRefId, string aAreaQuestId, string aAreaQuestRefId, string aQuestName, string aQuestNameDescripition, 
					 string aSpiritRefId, string aUnlockAreaQuestRefId, string aUnlockAreaRefId, string aNextAreaQuestRefId,
					 string aDialogueBeforeSetId, string aDialogueAfterSetId, string aRewardRefId, string aWaveBonusRefId, 
					 float aHpMultiplier, int aRequiredQuantity, float aRequiredPercent, int aRewardQuantity, int aDuration, int aDisplayOrder, 
					 UnlockSpiritType aUnlockSpiritType, RewardType aRewardType, QuestCategoryType aQuestCategoryType, QuestType aQuestType) {
						
		this.areaRefId = aAreaRefId;
		this.areaQuestId = aAreaQuestId;
		this.areaQuestRefId = aAreaQuestRefId;
		this.questName = aQuestName;
		this.questDescription = aQuestNameDescripition;
		this.spiritRefId = aSpiritRefId;
		this.unlockAreaQuestRefId = aUnlockAreaQuestRefId;
		this.unlockAreaRefId = aUnlockAreaRefId;
		this.nextAreaQuestRefId = aNextAreaQuestRefId;
		this.rewardRefId = aRewardRefId;
		this.waveBonusRefId = aWaveBonusRefId;
		this.dialogueBeforeSetId = aDialogueBeforeSetId;
		this.dialogueAfterSetId = aDialogueAfterSetId;
		this.hpMultiplier = aHpMultiplier;
		this.requiredQuantity = aRequiredQuantity;
		this.requiredPercent = aRequiredPercent;
		this.rewardQuantity = aRewardQuantity;
		this.duration = aDuration;
		this.displayOrder = aDisplayOrder;
		this.unlockSpiritType = aUnlockSpiritType;
		this.rewardType = aRewardType;
		this.questCategoryType = aQuestCategoryType;
		this.questType = aQuestType;
		// Results and status are not constructor inputs, so a fresh quest has no recorded results
		// until the setters are called.
		this.accuracy = 0.0f;
		this.maxHpLeft = 0;
		this.maxCombo = 0;
		this.dashCompleted = 0;
		this.questStatus = QuestStatus.kQuestStatusBlank;
		
		this.waveArray = new List<Wave>();
		this.bonusArray = new List<WaveBonus>();
		this.creatureQueue = new List<Creature>();
		// There is no boss until setCreatureList finds one in the queue it is given.
		this.waveBoss = null;
		this.stageTotalHP = 0;
	}
	
	/// <summary>
	/// Only the waves are cleared; bonuses and the creature queue are left as they are.
	/// </summary>
	public void clearWave() {
		this.waveArray.Clear();
	}
	
	public void addWave(string aWaveId, string aWaveRefId, string aCreatureRefId, float aSpawnInterval, int aSpawnCount, int aSpawnDelay, int aWaveSet) {
		this.waveArray.Add(new Wave(aWaveId, aWaveRefId, aCreatureRefId, aSpawnInterval, aSpawnCount, aSpawnDelay, aWaveSet));
	}
	
	public List<Wave> getWaveArray() {
		return this.waveArray;
	}
	
	public Wave getWave(int aIndex) {
		// An index at or past the end returns a new blank wave with empty strings and zeros rather
		// than null.
		if(aIndex < this.waveArray.Count) {
			return this.waveArray[aIndex];
		}
		return new Wave("", "", "", 0.0f, 0, 0, 0);
	}
	
	public int getTotalCreatureHP() {
		
		// The sum is computed on first use and then reused. Example: creatures with max HP 100,
		// 200 and 300 give 600, which is stored in stageTotalHP. Because zero also means not
		// computed, an empty queue is summed again on every call. Max HP changes made to creatures
		// after the first call are not reflected until setCreatureList resets the cache.
		if(this.stageTotalHP == 0) {
			foreach(Creature creature in this.creatureQueue) {
				this.stageTotalHP += creature.getCreatureMaxHp();
			}
		}
		
		return this.stageTotalHP;
	}
	
	public List<Creature> getCreatureList() {
		return this.creatureQueue;
	}
	
	/// <summary>
	/// The list is stored as given, not copied, so later edits the caller makes to that list change
	/// this quest's queue.
	/// </summary>
	public void setCreatureList(List<Creature> aQueue) {
		this.creatureQueue = aQueue;
		// Resetting the total makes getTotalCreatureHP sum the new queue on its next call.
		this.stageTotalHP = 0;
		// The boss is cleared first, so a queue without a boss leaves getWaveBoss returning null
		// rather than the previous queue's boss.
		this.waveBoss = null;
		
		foreach(Creature creature in this.creatureQueue) {
			// The first boss-type creature in queue order becomes the wave boss; the break means
			// any later bosses are ignored.
			if(creature.getCreatureType() == CreatureType.kCreatureTypeBoss) {
				this.waveBoss = creature;
				break;
			}
		}
	}
	
	public Creature getWaveBoss() {
		// Returns null when the current queue holds no boss creature or no queue has been set.
		return this.waveBoss;
	}
	
	public void clearWaveBonus() {
		// Clears only the bonus list; the waves stay.
		this.bonusArray.Clear();
	}
	
	public void addWaveBonus(string aWaveBonusId, string aWaveBonusRefId, int aBaseHp, float aPowerHp, float aMultiplier1Hp, float aMultiplier2Hp,
	                         int aBaseZel, float aPowerZel, float aMultiplier1Zel, float aMultiplier2Zel, int aMysteryBoxCount, int aMysteryBoxFrequency) {
		this.bonusArray.Add(new WaveBonus(aWaveBonusId, aWaveBonusRefId, aBaseHp, aPowerHp, aMultiplier1Hp, aMultiplier2Hp, 
		                                  aBaseZel, aPowerZel, aMultiplier1Zel, aMultiplier2Zel, aMysteryBoxCount, aMysteryBoxFrequency));
	}
	
	public List<WaveBonus> getWaveBonusArray() {
		return this.bonusArray;
	}
	
	public WaveBonus getWaveBonus(int aIndex) {
		if(aIndex < this.bonusArray.Count) {
			return this.bonusArray[aIndex];
		}
		// A miss past the end yields a new WaveBonus with empty ids and all numbers zero.
		return new WaveBonus("", "", 0, 0.0f, 0.0f, 0.0f, 0, 0.0f, 0.0f, 0.0f, 0, 0);
	}
	
	public string getAreaRefId() {
		return this.areaRefId;
	}
	
	public string getAreaQuestId() {
		return this.areaQuestId;
	}
	
	public string getAreaQuestRefId() {
		return this.areaQuestRefId;
	}
	
	public string getQuestName() {
		return this.questName;
	}
	
	public string getQuestDescription() {
		return this.questDescription;
	}
	
	public string getSpiritRefId() {
		return this.spiritRefId;
	}
	
	public string getUnlockAreaQuestRefId() {
		return this.unlockAreaQuestRefId;
	}
	
	public string getUnlockAreaRefId() {
		return this.unlockAreaRefId;
	}
	
	public string getNextAreaQuestRefId() {
		return this.nextAreaQuestRefId;
	}
	
	public string getDialogueBeforeSetId() {
		return this.dialogueBeforeSetId;
	}
	
	public string getDialogueAfterSetId() {
		return this.dialogueAfterSetId;
	}
	
	public string getRewardRefId() {
		return this.rewardRefId;
	}
	
	public string getWaveBonusRefId() {
		return this.waveBonusRefId;
	}
	
	public float getHpMultiplier() {
		return this.hpMultiplier;
	}
	
	public int getRequiredQuantity() {
		return this.requiredQuantity;
	}
	
	public float getRequiredPercent() {
		return this.requiredPercent;
	}
	
	public int getRewardQuantity() {
		return this.rewardQuantity;
	}
	
	public int getDuration() {
		return this.duration;
	}
	
	public int getDisplayOrder() {
		return this.displayOrder;
	}
	
	public UnlockSpiritType getUnlockSpiritType() {
		return this.unlockSpiritType;
	}
	
	public RewardType getRewardType() {
		return this.rewardType;
	}
	
	public QuestCategoryType getQuestCategoryType() {
		return this.questCategoryType;
	}
	
	public QuestType getQuestType() {
		return this.questType;
	}
	
	public float getAccuracy() {
		return this.accuracy;
	}
	
	public int getMaxHpLeft() {
		return this.maxHpLeft;
	}
	
	public int getMaxCombo() {
		return this.maxCombo;
	}
	
	public int getDashCompleted() {
		return this.dashCompleted;
	}
	
	public QuestStatus getQuestStatus() {
		return this.questStatus;
	}
	
	public void setAccuracy(float aValue) {
		this.accuracy = aValue;
	}
	
	public void setMaxHpLeft(int aValue) {
		this.maxHpLeft = aValue;
	}
	
	public void setMaxCombo(int aValue) {
		this.maxCombo = aValue;
	}
	
	public void setDashCompleted(int aValue) {
		this.dashCompleted = aValue;
	}
	
	public void setAreaQuestId(string aValue) {
		this.areaQuestId = aValue;
	}
	
	public void setQuestStatus(QuestStatus aValue) {
		this.questStatus = aValue;
	}
}
