// A row of the reference data's RefWaveBonus table
public class ServerWaveBonus
{
	public string waveBonusRefID;
	/// <summary>
	/// HP and zel are each given by a base, a power and two multiplier columns, all strings that
	/// need parsing before any arithmetic.
	/// </summary>
	public string baseHP;
	public string powerHP;
	public string multiplier1HP;
	public string multiplier2HP;
	public string baseZel;
	public string powerZel;
	public string multiplier1Zel;
	public string multiplier2Zel;
	public string mysteryBoxCount;
	public string mysteryBoxFreq;
	public string creatureImage;
	public string mysteryBoxType;
	public string probability;
}
