// A row of the reference data's RefMysteryBox table
public class ServerMysteryBox
{
	public string mysteryBoxRefID;
	public string refID;
	public string mysteryBoxRewardName;
	public string qtyMin;
	public string qtyMax;
	public string probability;
	public string type;
}
