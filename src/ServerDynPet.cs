// A pet the player owns (dynamic data)
public class ServerDynPet
{
	public string petID;
	public string petRefID;
	public string equipStatus;
}
