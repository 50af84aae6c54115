/*
 * Describes one mount: catalog data such as names, attack range, speed and cost, plus an equip
 * status that is the only record of ownership. A new mount starts with a blank status, so it reads
 * as not owned until setEquipStatus changes it. Damage per hit is drawn from the stored attack
 * range using Unity's random generator.
 */
using System;
using UnityEngine;

/// <summary>
/// Mount class
/// </summary>

[Serializable]
public class Mount
{
	private string mountId;
	private string mountRefId;
	private string mountName;
	private string skillName;
	private int minAttack;
	private int maxAttack;
	private int attackSpeed;
	private int cost;
	private int displayOrder;
	private bool isPurchasable;
	private CostType costType;
	private MountSkillType mountSkillType;
	private RarityType rarityType;
	private MountType mountType;
	private EquipStatus equipStatus;
	
	public Mount(string aMountId, string aMountRefId, string aMountName, string aSkillName, int aMinAttack, int aMaxAttack, int aAttackSpeed, int aCost, int aDisplayOrder, bool aIsPurchasable, CostType aCostType, MountSkillType aMountSkillType, RarityType aRarityType, MountType aMountType){
		mountId = aMountId;
		mountRefId = aMountRefId;
		mountName = aMountName;
		skillName = aSkillName;
		minAttack = aMinAttack;
		maxAttack = aMaxAttack;
		attackSpeed = aAttackSpeed;
		cost = aCost;
		displayOrder = aDisplayOrder;
		isPurchasable = aIsPurchasable;
		costType = aCostType;
		mountSkillType = aMountSkillType;
		rarityType = aRarityType;
		mountType = aMountType;
		equipStatus = EquipStatus.kEquipStatusBlank;
	}
	
	public string getMountId(){
		return mountId;
	}
	
	public string getMountRefId(){
		return mountRefId;
	}
	
	public string getMountName(){
		return mountName;
	}
	
	public string getSkillName(){
		return skillName;
	}
	
	public int getMinAttack(){
		return minAttack;
	}
	
	public int getMaxAttack(){
		return maxAttack;
	}
	
	public int getAttackSpeed(){
		return attackSpeed;
	}
	
	public int getCost(){
		return cost;
	}
	
	public int getDisplayOrder(){
		return displayOrder;
	}
	
	public bool getIsPurchasable(){
		return isPurchasable;
	}
	
	public CostType getCostType(){
		return costType;
	}
	
	public MountSkillType getMountSkillType(){
		return mountSkillType;
	}
	
	public RarityType getRarityType(){
		return rarityType;
	}
	
	public MountType getMountType(){
		return mountType;
	}
	
	/// <summary>
	/// Any status other than blank counts as owned, so callers need no list of the owned statuses.
	/// </summary>
	public bool getIsOwned(){
		if(equipStatus == EquipStatus.kEquipStatusBlank) return false;
		return true;
	}
	
	public EquipStatus getEquipStatus(){
		return equipStatus;
	}
	
	/// <summary>
	/// The ID and type can be replaced after construction, unlike the other catalog fields.
	/// </summary>
	public void setMountId(string aValue){
		mountId = aValue;
	}
	
	public void setMountType(MountType aValue){
		mountType = aValue;
	}
	
	public void setEquipStatus(EquipStatus aValue){
		equipStatus = aValue;
	}
	
	/// <summary>
	/// Formats the range for display; for example, 3 and 7 give "3 - 7".
	/// </summary>
	public string getMinMaxDamage(){
		return ""+minAttack+" - "+maxAttack;
	}
	
	/// <summary>
	/// UnityEngine.Random.Range with integers excludes its upper bound, so adding one makes
	/// maxAttack reachable. With 3 and 7 the result is 3 to 7 inclusive.
	/// </summary>
	public int getHitDamage(){
		return UnityEngine.Random.Range(minAttack, maxAttack + 1);
	}
}
