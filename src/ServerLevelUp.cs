// A row of the reference data's RefLevelUp table
public class ServerLevelUp
{
	public string levelRefID;
	public string quantityRequired;
	public string zelRequired;
}
