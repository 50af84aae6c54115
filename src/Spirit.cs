/*
 * Holds one spirit's reference values and the state it is in: equip status, level and gem charge.
 * Every skill value grows linearly from its base, so level 1 gives the base values. The level also
 * fixes maxCharge, the number of gems one special needs. The charge methods then spend the
 * gathered gems in whole multiples of that number. The constructor starts every spirit unowned,
 * uncharged and at level 1.
 */
using System;
using UnityEngine;

/// <summary>
/// Spirit class: skill values grow with the level from a base (b) and a growth per level (g)
/// </summary>

[Serializable]
public class Spirit
{
	private string spiritId;
	private string spiritRefId;
	private string spiritName;
	private string skillName;
	private string skillDescription;
	private string backgroundStory;
	private string materialRefId;
	private string areaRefId;
	private string spiritParticles;
	private string spiritImage;
	private string spiritSound;
	private int maxLevel;
	private float bSkillDamage;
	private float gSkillDamage;
	private float bSkillPercentage;
	private float gSkillPercentage;
	private float bEffectDuration;
	private float gEffectDuration;
	private int bRadius;
	private int gRadius;
	private float bEnemyHit;
	private float gEnemyHit;
	private int targetLocation;
	private float chargeMax;
	private float chargeGrowth;
	private int displayOrder;
	private SpiritProjectileType projectileType;
	private SpiritDamageType damageType;
	private GemType gemType;
	private SpiritType spiritType;
	private EquipStatus equipStatus;
	private int level;
	private int currentCharge;
	/// <summary>
	/// Derived from the level by setLevel; setMaxCharge can overwrite it, but only until the next
	/// setLevel call.
	/// </summary>
	private int maxCharge;

	public Spirit(string aSpiritId, string aSpiritRefId, string aSpiritName, string aSkillName, string aSkillDescription,
				  string aBackgroundStory, string aMaterialRefId, string aAreaRefId, string aSpiritParticles, string aSpiritImage,
				  string aSpiritSound, int aMaxLevel, float aBSkillDamage, float aGSkillDamage, float aBSkillPercentage,
				  float aGSkillPercentage, float aBEffectDuration, float aGEffectDuration, int aBRadius, int aGRadius,
				  float aBEnemyHit, float aGEnemyHit, int aTargetLocation, float aChargeMax, float aChargeGrowth,
				  int aDisplayOrder, SpiritProjectileType aProjectileType, SpiritDamageType aDamageType, GemType aGemType,
				  SpiritType aSpiritType){
		spiritId = aSpiritId;
		spiritRefId = aSpiritRefId;
		spiritName = aSpiritName;
		skillName = aSkillName;
		skillDescription = aSkillDescription;
		backgroundStory = aBackgroundStory;
		materialRefId = aMaterialRefId;
		areaRefId = aAreaRefId;
		spiritParticles = aSpiritParticles;
		spiritImage = aSpiritImage;
		spiritSound = aSpiritSound;
		maxLevel = aMaxLevel;
		bSkillDamage = aBSkillDamage;
		gSkillDamage = aGSkillDamage;
		bSkillPercentage = aBSkillPercentage;
		gSkillPercentage = aGSkillPercentage;
		bEffectDuration = aBEffectDuration;
		gEffectDuration = aGEffectDuration;
		bRadius = aBRadius;
		gRadius = aGRadius;
		bEnemyHit = aBEnemyHit;
		gEnemyHit = aGEnemyHit;
		targetLocation = aTargetLocation;
		chargeMax = aChargeMax;
		chargeGrowth = aChargeGrowth;
		displayOrder = aDisplayOrder;
		projectileType = aProjectileType;
		damageType = aDamageType;
		gemType = aGemType;
		spiritType = aSpiritType;
		// Blank is what getIsOwned reads as not owned, so every new spirit starts unowned until
		// another status is set.
		equipStatus = EquipStatus.kEquipStatusBlank;
		currentCharge = 0;
		// setLevel must run after chargeMax and chargeGrowth are assigned, because it reads them
		// to work out maxCharge; run earlier, it would see zeros and get a maxCharge of 1.
		setLevel(1);
	}

	public string getSpiritId(){
		return spiritId;
	}

	public string getSpiritRefId(){
		return spiritRefId;
	}

	public string getSpiritName(){
		return spiritName;
	}

	public string getSkillName(){
		return skillName;
	}

	public string getBackgroundStory(){
		return backgroundStory;
	}

	public string getMaterialRefId(){
		return materialRefId;
	}

	public string getAreaRefId(){
		return areaRefId;
	}

	public string getSpiritParticles(){
		return spiritParticles;
	}

	public string getSpiritImage(){
		return spiritImage;
	}

	public string getSpiritSound(){
		return spiritSound;
	}

	public int getMaxLevel(){
		return maxLevel;
	}

	public int getTargetLocation(){
		return targetLocation;
	}

	public int getDisplayOrder(){
		return displayOrder;
	}

	public SpiritProjectileType getSpiritProjectileType(){
		return projectileType;
	}

	public SpiritDamageType getSpiritDamageType(){
		return damageType;
	}

	public GemType getGemType(){
		return gemType;
	}

	public SpiritType getSpiritType(){
		return spiritType;
	}

	public bool getIsOwned(){
		// Any status other than Blank counts as owned, whether the spirit is equipped or not.
		if(equipStatus == EquipStatus.kEquipStatusBlank) return false;
		return true;
	}

	public EquipStatus getEquipStatus(){
		return equipStatus;
	}

	public void setSpiritId(string aValue){
		spiritId = aValue;
	}

	public void setEquipStatus(EquipStatus aValue){
		equipStatus = aValue;
	}

	public int getLevel(){
		return level;
	}

	//a new level also sets the gems a charge needs
	public void setLevel(int aValue){
		level = aValue;
		maxCharge = getMaxChargeByLevel(level);
	}

	// Values by level
	//------------------------------------------------------------------------------------------------------
	public float getSkillDamageByLevel(int aLevel){
		// Growth is counted from level 1: with base 100 and growth 10, level 5 gives 100 + 10 × 4
		// = 140. The other ByLevel methods use the same formula with their own pair of values.
		return bSkillDamage + gSkillDamage * (aLevel - 1);
	}

	public float getSkillPercentageByLevel(int aLevel){
		return bSkillPercentage + gSkillPercentage * (aLevel - 1);
	}

	public float getEffectDurationByLevel(int aLevel){
		return bEffectDuration + gEffectDuration * (aLevel - 1);
	}

	public int getRadiusByLevel(int aLevel){
		// Integer arithmetic, so the radius stays a whole number at every level.
		return bRadius + gRadius * (aLevel - 1);
	}

	public float getEnemyHitByLevel(int aLevel){
		return bEnemyHit + gEnemyHit * (aLevel - 1);
	}

	//gems a charge needs; at least one
	public int getMaxChargeByLevel(int aLevel){
		// The float is truncated toward zero before the floor of 1 applies. With chargeMax 5 and
		// growth -0.5, level 4 gives 3.5, which becomes 3. Level 12 gives -0.5, which becomes 0
		// and is then raised to 1.
		return Mathf.Max(1, (int)(chargeMax + chargeGrowth * (aLevel - 1)));
	}

	//the skill description with the values of a level: [damage], [percent], [duration], [radius], [hit]
	private string getSkillDescriptionByLevel(int aLevel){
		// Every occurrence of each tag is replaced. Damage and hit are cut to whole numbers, while
		// percent and duration keep their fraction and use the current culture's number format. A
		// null skillDescription throws here.
		return skillDescription.Replace("[damage]", ((int)getSkillDamageByLevel(aLevel)).ToString())
							   .Replace("[percent]", getSkillPercentageByLevel(aLevel).ToString())
							   .Replace("[duration]", getEffectDurationByLevel(aLevel).ToString())
							   .Replace("[radius]", getRadiusByLevel(aLevel).ToString())
							   .Replace("[hit]", ((int)getEnemyHitByLevel(aLevel)).ToString());
	}

	public string getSkillDescriptionLevelCurrent(){
		return getSkillDescriptionByLevel(level);
	}

	public string getSkillDescriptionLevelPrevious(){
		// At level 1 this formats level 0, which is each base value less one growth step.
		return getSkillDescriptionByLevel(level - 1);
	}

	// Charge
	//------------------------------------------------------------------------------------------------------
	//charges pile up: every maxCharge gems is one special
	public int getCurrentCharge(){
		return currentCharge;
	}

	public void setCurrentCharge(int aValue){
		currentCharge = aValue;
	}

	public int getMaxCharge(){
		return maxCharge;
	}

	public void setMaxCharge(int aValue){
		maxCharge = aValue;
	}

	public void increaseCharge(int aValue){
		currentCharge += aValue;
	}

	public bool checkCharge(int aCharges){
		// Each charge costs a full maxCharge of gems. With maxCharge 4 and currentCharge 9, two
		// charges need 8 and pass, while three need 12 and fail. Asking for zero charges always
		// passes.
		return currentCharge >= aCharges * maxCharge;
	}

	public bool useCharge(int aCharges){
		// A failed check takes nothing, so a refused call leaves currentCharge unchanged. In the
		// example above, useCharge(2) leaves 1.
		if(!checkCharge(aCharges)) return false;
		currentCharge -= aCharges * maxCharge;
		return true;
	}
}
