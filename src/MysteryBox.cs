/*
 * Records how many mystery boxes of one type the player holds, keeping the type both as text and
 * as an enum value.
 */
using System;

/// <summary>
/// MysteryBox class
/// </summary>

[Serializable]
public class MysteryBox
{
	private string mysteryBoxId;
	private int quantity;
	private string boxTypeStr;
	private BoxType boxType;
	
	public MysteryBox(string aMysteryBoxId, int aQuantity, string aBoxTypeStr, BoxType aBoxType){
		mysteryBoxId = aMysteryBoxId;
		quantity = aQuantity;
		boxTypeStr = aBoxTypeStr;
		boxType = aBoxType;
	}
	
	public string getMysteryBoxId(){
		return mysteryBoxId;
	}
	
	public int getQuantity(){
		return quantity;
	}
	
	public string getBoxTypeStr(){
		return boxTypeStr;
	}
	
	public BoxType getBoxType(){
		return boxType;
	}
	
	public void setQuantity(int aValue){
		quantity = aValue;	
	}
	
	/// <summary>
	/// Adds to the current count with no bounds check, so a negative value lowers it.
	/// </summary>
	public void increaseQuantity(int aValue){
		quantity += aValue;	
	}
}
