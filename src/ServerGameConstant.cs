// A row of the reference data's RefGameConstant table
public class ServerGameConstant
{
	public string lookUpKey;
	public string value;
}
