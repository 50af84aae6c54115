using System;

/// <summary>
/// SpiritLevelUp class: what reaching a spirit level costs (its id is the level)
/// </summary>

[Serializable]
public class SpiritLevelUp
{
	private string levelUpId;
	private int quantityRequired;
	private int zelRequired;
	
	public SpiritLevelUp(string aLevelUpId, int aQuantityRequired, int aZelRequired){
		levelUpId = aLevelUpId;
		quantityRequired = aQuantityRequired;
		zelRequired = aZelRequired;
	}
	
	public int getQuantityRequired(){
		return quantityRequired;
	}
	
	public int getZelRequired(){
		return zelRequired;
	}
}
