using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// WaveBonus class: the bonus creatures after a stage is cleared; each one is stronger and drops more zel
/// </summary>

[Serializable]
public class WaveBonus
{
	private string waveBonusId;
	private string waveBonusRefId;
	private int baseHp;
	private float powerHp;
	private float multiplier1Hp;
	private float multiplier2Hp;
	private int baseZel;
	private float powerZel;
	private float multiplier1Zel;
	private float multiplier2Zel;
	private int mysteryBoxCount;
	private int mysteryBoxFrequency;
	private List<string> imageArray;
	private List<string> mysteryBoxTypeArray;
	private List<int> probabilityArray;
	
	public WaveBonus(string aWaveBonusId, string aWaveBonusRefId, int aBaseHp, float aPowerHp, float aMultiplier1Hp, float aMultiplier2Hp, int aBaseZel, float aPowerZel, float aMultiplier1Zel, float aMultiplier2Zel, int aMysteryBoxCount, int aMysteryBoxFrequency){
		waveBonusId = aWaveBonusId;
		waveBonusRefId = aWaveBonusRefId;
		baseHp = aBaseHp;
		powerHp = aPowerHp;
		multiplier1Hp = aMultiplier1Hp;
		multiplier2Hp = aMultiplier2Hp;
		baseZel = aBaseZel;
		powerZel = aPowerZel;
		multiplier1Zel = aMultiplier1Zel;
		multiplier2Zel = aMultiplier2Zel;
		mysteryBoxCount = aMysteryBoxCount;
		mysteryBoxFrequency = aMysteryBoxFrequency;
		imageArray = new List<string>();
		mysteryBoxTypeArray = new List<string>();
		probabilityArray = new List<int>();
	}
	
	public string getWaveBonusRefId(){
		return waveBonusRefId;
	}
	
	//value for the nth bonus creature: base + multiplier1 * n^power + multiplier2 * n
	private int getValue(int aBase, float aPower, float aMultiplier1, float aMultiplier2, int aEnemyCount){
		return (int)(aBase + aMultiplier1 * Mathf.Pow(aEnemyCount, aPower) + aMultiplier2 * aEnemyCount);
	}
	
	public int getHp(int aEnemyCount){
		return getValue(baseHp, powerHp, multiplier1Hp, multiplier2Hp, aEnemyCount);
	}
	
	public int getZel(int aEnemyCount){
		return getValue(baseZel, powerZel, multiplier1Zel, multiplier2Zel, aEnemyCount);
	}
	
	//at most this many boxes drop
	public int getMysteryBoxCount(){
		return mysteryBoxCount;
	}
	
	//a box may drop at every this many defeated bonus creatures
	public int getMysteryBoxFrequency(){
		return mysteryBoxFrequency;
	}
	
	public void addImage(string aImage){
		imageArray.Add(aImage);
	}
	
	public List<string> getImageArray(){
		return imageArray;
	}
	
	public string getImage(int aIndex){
		if(aIndex < imageArray.Count) return imageArray[aIndex];
		return string.Empty;
	}
	
	//a box type with its chance in percent
	public void addProbability(string aMysteryBoxType, int aProbability){
		mysteryBoxTypeArray.Add(aMysteryBoxType);
		probabilityArray.Add(aProbability);
	}
	
	//draws the box that drops; empty when none does (the chances add up to at most 100)
	public string randomMysteryBoxType(){
		int roll = UnityEngine.Random.Range(0, 100);
		int total = 0;
		for(int i = 0; i < mysteryBoxTypeArray.Count; i++){
			total += probabilityArray[i];
			if(roll < total) return mysteryBoxTypeArray[i];
		}
		return string.Empty;
	}
}
