// A row of the reference data's RefPet table
public class ServerPet
{
	public string petRefID;
	public string petName;
	public string petSkillName;
	public string petAnimation;
	public string petSkillLevel;
	public string petSkillMultiplier;
	public string boostQty;
	public string gemCount;
	public string petCost;
	public string petOrder;
	public string isPurchasable;
	public string petCostType;
	/// <summary>
	/// skillType and petRarity arrive as strings, while a Pet takes the PetSkillType and RarityType
	/// enums, so both need converting.
	/// </summary>
	public string skillType;
	public string petRarity;
}
