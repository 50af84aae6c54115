// A row of the reference data's RefMount table
public class ServerMount
{
	public string mountRefID;
	public string mountName;
	public string mountSkillName;
	public string minAttack;
	public string maxAttack;
	public string attackSpeed;
	public string mountCost;
	public string mountOrder;
	public string isPurchasable;
	public string mountCostType;
	public string element;
	public string mountRarity;
}
