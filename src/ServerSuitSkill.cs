// A row of the reference data's RefSuitSkill table
public class ServerSuitSkill
{
	public string suitSkillRefID;
	public string suitSkillName;
	public string baseUpgrade;
	public string increment;
	public string power;
	public string element;
	public string type;
}
