/*
 * Describes one possible reward of a mystery box, linked to its box by mysteryBoxId, with a
 * quantity range and a probability value. The values are only stored here; no roll or probability
 * check happens in this class.
 */
using System;

/// <summary>
/// MysteryBoxRef class
/// </summary>

[Serializable]
public class MysteryBoxRef
{
	private string mysteryBoxId;
	private string mysteryBoxRefId;
	private string rewardRefId;
	private string rewardName;
	/// <summary>
	/// Both bounds are stored as given; nothing here checks that the minimum does not exceed the
	/// maximum.
	/// </summary>
	private int minQuantity;
	private int maxQuantity;
	private int probability;
	private MysteryType mysteryType;
	
	public MysteryBoxRef(string aMysteryBoxId, string aMysteryBoxRefId, string aRewardRefId, string aRewardName, int aMinQuantity, int aMaxQuantity, int aProbability, MysteryType aMysteryType){
		mysteryBoxId = aMysteryBoxId;
		mysteryBoxRefId = aMysteryBoxRefId;
		rewardRefId = aRewardRefId;
		rewardName = aRewardName;
		minQuantity = aMinQuantity;
		maxQuantity = aMaxQuantity;
		probability = aProbability;
		mysteryType = aMysteryType;
	}
	
	public string getMysteryBoxId(){
		return mysteryBoxId;
	}
	
	public string getMysteryBoxRefId(){
		return mysteryBoxRefId;
	}
	
	public string getRewardRefId(){
		return rewardRefId;
	}
	
	public string getRewardName(){
		return rewardName;
	}
	
	public int getMinQuantity(){
		return minQuantity;
	}
	
	public int getMaxQuantity(){
		return maxQuantity;
	}
	
	public int getProbability(){
		return probability;
	}
	
	public MysteryType getMysteryType(){
		return mysteryType;
	}
}
