using System;

/// <summary>
/// SuitSkill class: a skill of a suit, stronger with the suit's level
/// </summary>

[Serializable]
public class SuitSkill
{
	private string suitSkillId;
	private string suitSkillRefId;
	private string suitSkillName;
	private int baseUpgrade;
	private int increment;
	private float power;
	private SuitSkillType suitSkillType;
	private SuitSkillEffectType suitSkillEffectType;
	
	public SuitSkill(string aSuitSkillId, string aSuitSkillRefId, string aSuitSkillName, int aBaseUpgrade, int aIncrement, float aPower, SuitSkillType aSuitSkillType, SuitSkillEffectType aSuitSkillEffectType){
		suitSkillId = aSuitSkillId;
		suitSkillRefId = aSuitSkillRefId;
		suitSkillName = aSuitSkillName;
		baseUpgrade = aBaseUpgrade;
		increment = aIncrement;
		power = aPower;
		suitSkillType = aSuitSkillType;
		suitSkillEffectType = aSuitSkillEffectType;
	}
	
	public SuitSkillType getSuitSkillType(){
		return suitSkillType;
	}
	
	public SuitSkillEffectType getSuitSkillEffectType(){
		return suitSkillEffectType;
	}
	
	//share of the damage added at a suit level: (baseUpgrade + increment per level above 1) percent, times power
	public float getSkillAttack(int aLevel){
		return (baseUpgrade + increment * (aLevel - 1)) * power / 100f;
	}
}
