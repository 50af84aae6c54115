// A row of the reference data's RefItemMall table
public class ServerMallItem
{
	/// <summary>
	/// Prices come in several columns (itemPrice, itemDiscountPrice, itemPriceShard, itemPriceZel),
	/// and each store has its own identifier column; all are strings that need parsing for
	/// arithmetic.
	/// </summary>
	public string itemMallRefID;
	public string itemType;
	public string itemName;
	public string itemImage;
	public string currency;
	public string itemPrice;
	public string itemDiscountPrice;
	public string itemPriceShard;
	public string itemPriceZel;
	public string appleIdentifier;
	public string androidIdentifier;
	public string mozatIdentifier;
	public string playPhoneIdentifier;
	public string itemQuantity;
	public string itemBonusQuantity;
	public string displayOrder;
}
