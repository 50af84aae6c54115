// A suit the player owns (dynamic data)
public class ServerDynSuit
{
	public string avatarSuitID;
	public string avatarSuitRefID;
	public string level;
	public string equipStatus;
}
