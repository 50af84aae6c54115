// A row of the reference data's RefTip table
public class ServerTip
{
	public string tipRefID;
	public string tipText;
}
