// A row of the reference data's RefBossSkill table
public class ServerBossSkill
{
	public string bossSkillRefID;
	public string bossSkillName;
	public string bossSkillDescription;
	public string bossSkillLevel;
	public string bossSkillDamage;
	public string numberGemsAffected;
	public string effectDuration;
	public string effectSwipe;
	public string bossSkillEffect;
}
