/*
 * Holds one power-up's reference values, fixed at construction, plus two values that change in
 * play. One is the quantity held, which starts at 0 and is set from outside. The other is the
 * seconds counted toward the cooldown, which also start at 0, so even the first checkCooldown
 * needs the full cooldown before it returns true.
 */
using System;

/// <summary>
/// PowerUp class
/// </summary>

[Serializable]
public class PowerUp
{
	private string powerUpId;
	private string powerUpRefId;
	private string powerUpName;
	private string powerUpDescription;
	private string powerUpImage;
	private int cost;
	private int cooldown;
	private float effect;
	private CostType costType;
	private PowerUpType powerUpType;
	private int quantity;
	private int cooldownCount;
	
	public PowerUp(string aPowerUpId, string aPowerUpRefId, string aPowerUpName, string aPowerUpDescription, string aPowerUpImage, int aCost, int aCooldown, float aEffect, CostType aCostType, PowerUpType aPowerUpType){
		powerUpId = aPowerUpId;
		powerUpRefId = aPowerUpRefId;
		powerUpName = aPowerUpName;
		powerUpDescription = aPowerUpDescription;
		powerUpImage = aPowerUpImage;
		cost = aCost;
		cooldown = aCooldown;
		effect = aEffect;
		costType = aCostType;
		powerUpType = aPowerUpType;
		quantity = 0;
		cooldownCount = 0;
	}
	
	public string getPowerUpRefId(){
		return powerUpRefId;
	}
	
	public string getPowerUpName(){
		return powerUpName;
	}
	
	public string getPowerUpDescription(){
		return powerUpDescription;
	}
	
	public int getCost(){
		return cost;
	}
	
	//seconds between two uses in the puzzle phase
	public int getCooldown(){
		return cooldown;
	}
	
	public float getEffect(){
		return effect;
	}
	
	public CostType getCostType(){
		return costType;
	}
	
	public PowerUpType getPowerUpType(){
		return powerUpType;
	}
	
	public int getQuantity(){
		return quantity;
	}
	
	public void setQuantity(int aValue){
		quantity = aValue;
	}
	
	//counts aElapsed seconds; true when the cooldown is over, which starts the next one
	public bool checkCooldown(int aElapsed){
		cooldownCount += aElapsed;
		if(cooldownCount < cooldown) return false;
		cooldownCount = 0;
		return true;
	}
}
