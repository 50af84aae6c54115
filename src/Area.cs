/*
 * Holds one area's fixed settings and its ordered list of quests. The caller builds it through the
 * constructor and then fills the quests with addQuest calls. Each quest added is given this area's
 * ref id as its parent, so quests can be traced back to the area. Lookups by index or ref id never
 * return null; a miss yields a fresh blank quest, so callers must check its fields rather than
 * test for null. Only the id and the status can change after construction.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

[Serializable]
public class Area {
	
	private string areaId;
	private string areaRefId;
	private string areaName;
	private string areaIdentifierId;
	private string beforeAreaRefId;
	private string afterAreaRefId;
	private string areaCode;
	private string areaImage;
	private int blueStarRequired;
	private int yellowStarRequired;
	private int displayOrder;
	private bool isDisplay;
	private AreaStatus areaStatus;
	private AreaType areaType;
	private List<AreaQuest> questArray;
	
	public Area(string aAreaId, string aAreaRefId, string aAreaName, string aAreaIdentifierId, string aBeforeAreaRefId, 
				string aAfterAreaRefId, string aAreaCode, string aAreaImage, int aBlueStarRequired, int aYellowStarRequired,
				int aDisplayOrder, bool aIsDisplay, AreaType aAreaType) {
		
		this.areaId = aAreaId;
		this.areaRefId = aAreaRefId;
		this.areaName = aAreaName;
		this.areaIdentifierId = aAreaIdentifierId;
		this.beforeAreaRefId = aBeforeAreaRefId;
		this.afterAreaRefId = aAfterAreaRefId;
		this.areaCode = aAreaCode;
		this.areaImage = aAreaImage;
		this.blueStarRequired = aBlueStarRequired;
		this.yellowStarRequired = aYellowStarRequired;
		this.isDisplay = aIsDisplay;
		this.displayOrder = aDisplayOrder;
		// Status is not a constructor argument; it starts blank and is set later through
		// setAreaStatus.
		this.areaStatus = AreaStatus.kAreaStatusBlank;
		this.areaType = aAreaType;
		
		// The quest list starts empty and is filled by addQuest; getQuestArray hands out this same
		// list, so changes made through it are seen here.
		this.questArray = new List<AreaQuest>();
		
	}
	
	public void clearQuest() {
		this.questArray.Clear();
	}
	
	public void addQuest(string aAreaQuestId, string aAreaQuestRefId, string aQuestName, string aQuestNameDescripition, string aSpiritRefId,
						 string aUnlockAreaQuestRefId, string aUnlockAreaRefId, string aNextAreaQuestRefId, string aDialogueBeforeSetId, string aDialogueAfterSetId,
						 string aRewardRefId, string aWaveBonusRefId, float aHpMultiplier, int aRequiredQuantity, float aRequiredPercent, int rewardQuantity, int aDuration, int aDisplayOrder, 
						 UnlockSpiritType aUnlockSpiritType, RewardType aRewardType, QuestCategoryType aQuestCategoryType, QuestType aQuestType) {
		// The area's own ref id is passed as the quest's first argument, so every quest created
		// here carries its parent area's ref id.
		this.questArray.Add(new AreaQuest(this.areaRefId, aAreaQuestId, aAreaQuestRefId, aQuestName, aQuestNameDescripition, aSpiritRefId,
		                                  aUnlockAreaQuestRefId, aUnlockAreaRefId, aNextAreaQuestRefId, aDialogueBeforeSetId, aDialogueAfterSetId, aRewardRefId, aWaveBonusRefId,
		                                  aHpMultiplier, aRequiredQuantity, aRequiredPercent, rewardQuantity, aDuration, aDisplayOrder,
										  aUnlockSpiritType, aRewardType, aQuestCategoryType, aQuestType));
	}
	
	public List<AreaQuest> getQuestArray() {
		return this.questArray;
	}
	
	public AreaQuest getQuest(int aIndex) {
		// Both bounds are checked, so a negative or too-large index falls through to the blank
		// quest instead of throwing.
		if(aIndex >= 0 && aIndex < this.questArray.Count) {
			return this.questArray[aIndex];
		}
		// The fallback is a new object on each call, with empty strings, zeros and blank enum
		// values; changes made to it are not stored in this area.
		return new AreaQuest("", "", "", "", "", "", "", "", "", "", "", "", "", 0.0f, 0, 0.0f, 0, 0, 0, UnlockSpiritType.kUnlockSpiritTypeBlank, RewardType.kRewardTypeBlank, QuestCategoryType.kQuestCategoryTypeBlank, QuestType.kQuestTypeBlank);
	}
	
	public AreaQuest getQuestByRefId(string aRefId) {
		foreach(AreaQuest quest in this.questArray) {
			// Ref ids are compared with string equality, and the first quest in list order that
			// matches wins, so with duplicate ref ids the later ones are never returned.
			if(quest.getAreaQuestRefId() == aRefId)
				return quest;
		}
		return new AreaQuest("", "", "", "", "", "", "", "", "", "", "", "", "", 0.0f, 0, 0.0f, 0, 0, 0, UnlockSpiritType.kUnlockSpiritTypeBlank, RewardType.kRewardTypeBlank, QuestCategoryType.kQuestCategoryTypeBlank, QuestType.kQuestTypeBlank);
	}
	
	public string getAreaId() {
		return this.areaId;
	}
	
	public string getAreaRefId() {
		return this.areaRefId;
	}
	
	public string getAreaName() {
		return this.areaName;
	}
	
	public string getAreaIdentifierId() {
		return this.areaIdentifierId;
	}
	
	public string getBeforeAreaRefId() {
		return this.beforeAreaRefId;
	}
	
	public string getAfterAreaRefId() {
		return this.afterAreaRefId;
	}
	
	public string getAreaCode() {
		return this.areaCode;
	}
	
	public string getAreaImage() {
		return this.areaImage;
	}
	
	public int getBlueStarRequired() {
		return this.blueStarRequired;
	}
	
	public int getYellowStarRequired() {
		return this.yellowStarRequired;
	}
	
	public int getDisplayOrder() {
		return this.displayOrder;
	}
	
	public bool getIsDisplay() {
		return this.isDisplay;
	}
	
	public AreaStatus getAreaStatus() {
		return this.areaStatus;
	}
	
	public AreaType getAreaType() {
		return this.areaType;
	}
	
	public void setAreaId(string aValue) {
		this.areaId = aValue;
	}
	
	public void setAreaStatus(AreaStatus aValue) {
		this.areaStatus = aValue;
	}
}
