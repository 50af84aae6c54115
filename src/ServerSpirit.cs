// A row of the reference data's RefSpirit table
public class ServerSpirit
{
	/// <summary>
	/// Field names must match the RefSpirit keys, since LitJson fills fields by name.
	/// </summary>
	public string spiritRefID;
	public string spiritName;
	public string skillName;
	public string attackDescription;
	public string backgroundStory;
	public string materialRefID;
	public string areaRefID;
	public string spiritParticles;
	public string spiritImage;
	public string spiritSound;
	public string spiritMaxLevel;
	/// <summary>
	/// Skill stats pair a base column with a growth column for damage, percentage, effect duration,
	/// radius and enemies hit; chargeMax and chargeGrowth do the same for charge.
	/// </summary>
	public string baseSkillDamage;
	public string growthSkillDamage;
	public string baseSkillPercentage;
	public string growthSkillPercentage;
	public string effectDuration;
	public string growthSkillEffectDuration;
	public string radius;
	public string growthSkillRadius;
	public string enemiesHit;
	public string growthSkillEnemiesHit;
	public string targetLocation;
	public string chargeMax;
	public string chargeGrowth;
	public string orderRef;
	public string projectileType;
	public string effect;
	public string spiritType;
}
