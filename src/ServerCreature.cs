// A row of the reference data's RefCreature table
public class ServerCreature
{
	/// <summary>
	/// Every column, the HP, zel drops and animation sizes included, is a string; renaming a field
	/// stops LitJson from filling it from its key.
	/// </summary>
	public string creatureRefID;
	public string creatureName;
	public string zelDropMin;
	public string zelDropMax;
	public string creatureHP;
	public string animImage;
	public string animScale;
	public string animHeight;
	public string bossSkillInterval;
	public string bossSkillWeights;
	public string element;
	public string creatureType;
	public string bossSkillRefID;
}
