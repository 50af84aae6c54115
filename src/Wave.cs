/*
 * Holds one wave's reference values, of which only the creature refID and the three spawn values
 * can be read back. spawnDelay is kept as an int, and getSpawnDelay widens it to a float, so it
 * always comes back as a whole number.
 */
using System;

/// <summary>
/// Wave class: creatures of one kind sent at a quest
/// </summary>

[Serializable]
public class Wave
{
	private string waveId;
	private string waveRefId;
	private string creatureRefId;
	private float spawnInterval;
	private int spawnCount;
	private int spawnDelay;
	private int waveSet;
	
	public Wave(string aWaveId, string aWaveRefId, string aCreatureRefId, float aSpawnInterval, int aSpawnCount, int aSpawnDelay, int aWaveSet){
		waveId = aWaveId;
		waveRefId = aWaveRefId;
		creatureRefId = aCreatureRefId;
		spawnInterval = aSpawnInterval;
		spawnCount = aSpawnCount;
		spawnDelay = aSpawnDelay;
		waveSet = aWaveSet;
	}
	
	public string getCreatureRefId(){
		return creatureRefId;
	}
	
	public float getSpawnInterval(){
		return spawnInterval;
	}
	
	public int getSpawnCount(){
		return spawnCount;
	}
	
	public float getSpawnDelay(){
		return spawnDelay;
	}
}
