/*
 * Carries one shop entry's catalog data: identifiers, display name and image, prices, per-store
 * product identifiers, quantities and sort order. Every value is set once in the constructor and
 * read back through getters, with no setters or computation.
 */
using System;

/// <summary>
/// MallItem class
/// </summary>

[Serializable]
public class MallItem
{
	private string mallItemId;
	private string mallItemRefId;
	private string mallItemType;
	private string mallItemName;
	private string mallItemImage;
	private string currency;
	/// <summary>
	/// Price and discount are kept as strings, so no arithmetic is done on them here. The shard and
	/// zel prices below are plain integers.
	/// </summary>
	private string price;
	private string priceDiscount;
	private int priceShard;
	private int priceZel;
	/// <summary>
	/// One identifier field per store platform; all four are stored as given, and none is checked
	/// or chosen here.
	/// </summary>
	private string appleIdentifier;
	private string androidIdentifier;
	private string mozatIdentifier;
	private string playphoneIdentifier;
	/// <summary>
	/// bonusQuantity is stored separately from quantity, and this class does not add the two
	/// together.
	/// </summary>
	private int quantity;
	private int bonusQuantity;
	/// <summary>
	/// Sort key for display; nothing here sorts by it.
	/// </summary>
	private int displayOrder;
	
	public MallItem(string aMallItemId, string aMallItemRefId, string aMallItemType, string aMallItemName, string aMallItemImage, string aCurrency, string aPrice, string aPriceDiscount, int aPriceShard, int aPriceZel, string aAppleIdentifier, string aAndroidIdentifier, string aMozatIdentifier, string aPlayphoneIdentifier, int aQuantity, int aBonusQuantity, int aDisplayOrder){
		mallItemId = aMallItemId;
		mallItemRefId = aMallItemRefId;
		mallItemType = aMallItemType;
		mallItemName = aMallItemName;
		mallItemImage = aMallItemImage;
		currency = aCurrency;
		price = aPrice;
		priceDiscount = aPriceDiscount;
		priceShard = aPriceShard;
		priceZel = aPriceZel;
		appleIdentifier = aAppleIdentifier;
		androidIdentifier = aAndroidIdentifier;
		mozatIdentifier = aMozatIdentifier;
		playphoneIdentifier = aPlayphoneIdentifier;
		quantity = aQuantity;
		bonusQuantity = aBonusQuantity;
		displayOrder = aDisplayOrder;
	}
	
	public string getMallItemId(){
		return mallItemId;
	}
	
	public string getMallItemRefId(){
		return mallItemRefId;
	}
	
	public string getMallItemType(){
		return mallItemType;
	}
	
	public string getMallItemName(){
		return mallItemName;
	}
	
	public string getMallItemImage(){
		return mallItemImage;
	}
	
	public string getCurrency(){
		return currency;
	}
	
	public string getPrice(){
		return price;
	}
	
	public string getPriceDiscount(){
		return priceDiscount;
	}
	
	public int getPriceShard(){
		return priceShard;
	}
	
	public int getPriceZel(){
		return priceZel;
	}
	
	public string getAppleIdentifier(){
		return appleIdentifier;
	}
	
	public string getAndroidIdentifier(){
		return androidIdentifier;
	}
	
	public string getMozatIdentifier(){
		return mozatIdentifier;
	}
	
	public string getPlayphoneIdentifier(){
		return playphoneIdentifier;
	}
	
	public int getQuantity(){
		return quantity;
	}
	
	public int getBonusQuantity(){
		return bonusQuantity;
	}
	
	public int getDisplayOrder(){
		return displayOrder;
	}
}
