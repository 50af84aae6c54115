// A row of the reference data's RefAvatarSuit table
public class ServerSuit
{
	public string avatarSuitRefID;
	public string avatarSuitName;
	public string avatarSuitDescription;
	public string maxLevel;
	public string baseUpgrade;
	public string increment;
	public string power;
	public string avatarSuitCost;
	public string avatarSuitOrder;
	public string isPurchasable;
	public string avatarSuitCostType;
	public string avatarSuitType;
	/// <summary>
	/// suitSkill1RefID and suitSkill2RefID each name a RefSuitSkill row by its suitSkillRefID,
	/// which gives a suit room for two suit skills.
	/// </summary>
	public string suitSkill1RefID;
	public string suitSkill2RefID;
}
