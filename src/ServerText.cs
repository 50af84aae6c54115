// A row of the reference data's RefText table
public class ServerText
{
	public string textRefID;
	public string reference;
	public string text;
}
