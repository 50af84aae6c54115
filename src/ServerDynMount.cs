// A mount the player owns (dynamic data)
public class ServerDynMount
{
	public string mountID;
	public string mountRefID;
	public string equipStatus;
}
