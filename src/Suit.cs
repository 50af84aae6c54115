/*
 * Holds a suit's reference values, its skills, and the level and equip status it is at. A new suit
 * starts unowned, at level 1 and with an empty skill list. addSuitSkill builds each SuitSkill from
 * its parts and appends it. getSuitSkillArray returns that same list object, so any change made to
 * the returned list changes the suit itself.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// Suit class
/// </summary>

[Serializable]
public class Suit
{
	private string suitId;
	private string suitRefId;
	private string suitName;
	private string suitDescription;
	private int maxLevel;
	private int baseUpgrade;
	private int increment;
	private float power;
	private int cost;
	private int displayOrder;
	private bool isPurchasable;
	private CostType costType;
	private RarityType rarityType;
	private SuitType suitType;
	private EquipStatus equipStatus;
	private int level;
	private List<SuitSkill> suitSkillArray;
	
	public Suit(string aSuitId, string aSuitRefId, string aSuitName, string aSuitDescription, int aMaxLevel, int aBaseUpgrade, int aIncrement, float aPower, int aCost, int aDisplayOrder, bool aIsPurchasable, CostType aCostType, RarityType aRarityType, SuitType aSuitType){
		suitId = aSuitId;
		suitRefId = aSuitRefId;
		suitName = aSuitName;
		suitDescription = aSuitDescription;
		maxLevel = aMaxLevel;
		baseUpgrade = aBaseUpgrade;
		increment = aIncrement;
		power = aPower;
		cost = aCost;
		displayOrder = aDisplayOrder;
		isPurchasable = aIsPurchasable;
		costType = aCostType;
		rarityType = aRarityType;
		suitType = aSuitType;
		equipStatus = EquipStatus.kEquipStatusBlank;
		// The level is stored as given here and by setLevel, with no check against maxLevel, and
		// nothing else is derived from it.
		level = 1;
		suitSkillArray = new List<SuitSkill>();
	}
	
	public void addSuitSkill(string aSuitSkillId, string aSuitSkillRefId, string aSuitSkillName, int aBaseUpgrade, int aIncrement, float aPower, SuitSkillType aSuitSkillType, SuitSkillEffectType aSuitSkillEffectType){
		// Skills keep the order in which they are added, and a skill with the same id is simply
		// added again.
		suitSkillArray.Add(new SuitSkill(aSuitSkillId, aSuitSkillRefId, aSuitSkillName, aBaseUpgrade, aIncrement, aPower, aSuitSkillType, aSuitSkillEffectType));
	}
	
	public List<SuitSkill> getSuitSkillArray(){
		return suitSkillArray;
	}
	
	public string getSuitId(){
		return suitId;
	}
	
	public string getSuitRefId(){
		return suitRefId;
	}
	
	public string getSuitName(){
		return suitName;
	}
	
	public string getSuitDesc(){
		return suitDescription;
	}
	
	public int getMaxLevel(){
		return maxLevel;
	}
	
	public int getBaseUpgrade(){
		return baseUpgrade;
	}
	
	public int getIncrement(){
		return increment;
	}
	
	public int getCost(){
		return cost;
	}
	
	public int getDisplayOrder(){
		return displayOrder;
	}
	
	public bool getIsPurchasable(){
		return isPurchasable;
	}
	
	public CostType getCostType(){
		return costType;
	}
	
	public RarityType getRarityType(){
		return rarityType;
	}
	
	public bool getIsOwned(){
		// Any status other than Blank counts as owned, whether the suit is equipped or not.
		if(equipStatus == EquipStatus.kEquipStatusBlank) return false;
		return true;
	}
	
	public EquipStatus getEquipStatus(){
		return equipStatus;
	}
	
	public int getLevel(){
		return level;
	}
	
	public void setSuitId(string aValue){
		suitId = aValue;
	}
	
	public void setEquipStatus(EquipStatus aValue){
		equipStatus = aValue;
	}
	
	public void setLevel(int aValue){
		level = aValue;
	}
}
