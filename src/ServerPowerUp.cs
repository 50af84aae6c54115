// A row of the reference data's RefPowerUp table
public class ServerPowerUp
{
	public string powerUpRefID;
	public string powerUpName;
	public string powerUpDescription;
	public string powerUpImage;
	public string powerUpCost;
	public string powerUpCooldown;
	public string powerUpEffect;
	public string currency;
	public string powerUpType;
}
