// A row of the reference data's RefWave table
public class ServerWave
{
	public string areaRefID;
	public string creatureRefID;
	public string spawnInterval;
	public string spawnCount;
	public string waveDelay;
	public string waveSet;
}
