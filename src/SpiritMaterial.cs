/*
 * Holds a material's reference values together with how many of it are held. The count starts at 0
 * whatever the reference data says. After that it changes only through setQuantity,
 * increaseQuantity, which adds any amount, and decreaseQuantity, which takes away exactly one per
 * call.
 */
using System;

/// <summary>
/// SpiritMaterial class: a material that levels up the spirits of its element
/// </summary>

[Serializable]
public class SpiritMaterial
{
	private string materialId;
	private string materialRefId;
	private string materialName;
	private string materialImage;
	private string materialDescription;
	private GemType gemType;
	private MaterialType materialType;
	private int quantity;
	
	public SpiritMaterial(string aMaterialId, string aMaterialRefId, string aMaterialName, string aMaterialImage, string aMaterialDescription, GemType aGemType, MaterialType aMaterialType){
		materialId = aMaterialId;
		materialRefId = aMaterialRefId;
		materialName = aMaterialName;
		materialImage = aMaterialImage;
		materialDescription = aMaterialDescription;
		gemType = aGemType;
		materialType = aMaterialType;
		quantity = 0;
	}
	
	public string getMaterialRefId(){
		return materialRefId;
	}
	
	public string getMaterialName(){
		return materialName;
	}
	
	public GemType getGemType(){
		return gemType;
	}
	
	public int getQuantity(){
		return quantity;
	}
	
	public void setQuantity(int aValue){
		quantity = aValue;
	}
	
	public void increaseQuantity(int aValue){
		quantity += aValue;
	}
	
	public void decreaseQuantity(){
		quantity--;
	}
}
