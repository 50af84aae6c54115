/*
 * Describes one pet: catalog data such as names, animation, skill level and multiplier, boost
 * quantity, gem count and cost, plus an equip status that is the only record of ownership. The
 * constructor always starts the status at blank, so a new pet reads as not owned until
 * setEquipStatus is called.
 */
using System;

/// <summary>
/// Pet class
/// </summary>

[Serializable]
public class Pet
{
	private string petId;
	private string petRefId;
	private string petName;
	private string skillName;
	private string petAnimation;
	private int skillLevel;
	/// <summary>
	/// Stored as a float and returned unchanged; this class applies it to nothing.
	/// </summary>
	private float skillMultiplier;
	private int boostQuantity;
	/// <summary>
	/// Only stored; this class does not link it to Gem objects.
	/// </summary>
	private int gemCount;
	private int cost;
	private int displayOrder;
	/// <summary>
	/// isPurchasable is kept separate from ownership, which comes only from equipStatus.
	/// </summary>
	private bool isPurchasable;
	private CostType costType;
	private PetSkillType petSkillType;
	private RarityType rarityType;
	private PetType petType;
	private EquipStatus equipStatus;
	
	public Pet(string aPetId, string aPetRefId, string aPetName, string aSkillName, string aPetAnimation, int aSkillLevel, float aSkillMultiplier, int aBoostQuantity, int aGemCount, int aCost, int aDisplayOrder, bool aIsPurchasable, CostType aCostType, PetSkillType aPetSkillType, RarityType aRarityType, PetType aPetType){
		petId = aPetId;
		petRefId = aPetRefId;
		petName = aPetName;
		skillName = aSkillName;
		petAnimation = aPetAnimation;
		skillLevel = aSkillLevel;
		skillMultiplier = aSkillMultiplier;
		boostQuantity = aBoostQuantity;
		gemCount = aGemCount;
		cost = aCost;
		displayOrder = aDisplayOrder;
		isPurchasable = aIsPurchasable;
		costType = aCostType;
		petSkillType = aPetSkillType;
		rarityType = aRarityType;
		petType = aPetType;
		equipStatus = EquipStatus.kEquipStatusBlank;
	}
	
	public string getPetId(){
		return petId;
	}
	
	public string getPetRefId(){
		return petRefId;
	}
	
	public string getPetName(){
		return petName;
	}
	
	public string getSkillName(){
		return skillName;
	}
	
	public string getPetAnimation(){
		return petAnimation;
	}
	
	public int getSkillLevel(){
		return skillLevel;
	}
	
	public float getSkillMultiplier(){
		return skillMultiplier;
	}
	
	public int getBoostQuantity(){
		return boostQuantity;
	}
	
	public int getGemCount(){
		return gemCount;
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
	
	public PetSkillType getPetSkillType(){
		return petSkillType;
	}
	
	public RarityType getRarityType(){
		return rarityType;
	}
	
	public PetType getPetType(){
		return petType;
	}
	
	/// <summary>
	/// Every status other than blank counts as owned, whichever other value it holds.
	/// </summary>
	public bool getIsOwned(){
		if(equipStatus == EquipStatus.kEquipStatusBlank) return false;
		return true;
	}
	
	public EquipStatus getEquipStatus(){
		return equipStatus;
	}
	
	/// <summary>
	/// The ID and pet type can be replaced after construction; the other catalog fields cannot.
	/// </summary>
	public void setPetId(string aValue){
		petId = aValue;
	}
	
	public void setPetType(PetType aValue){
		petType = aValue;
	}
	
	public void setEquipStatus(EquipStatus aValue){
		equipStatus = aValue;
	}
}
