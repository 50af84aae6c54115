using UnityEngine;
using System;
using WyrmTale;

/// <summary>
/// SUBSCRIBER script.
/// The attached controls as an instance <see cref="hubMall.cs"> prototype
/// to show: zel reference
/// </summary>
public class zelContentScript : MonoBehaviour {

	private GameObject zelContentName; 				// instance UI prefab GameObject
	private GameObject zelContentPrice; 			// instance UI prefab GameObject
	private GameObject zelContentQty; 				// instance UI prefab GameObject
	private GameObject zelContentBonus; 			// instance UI prefab GameObject
	private GameObject zelContentQtyBonus; 			// instance UI prefab GameObject
	private GameObject zelContentImg; 				// instance UI prefab GameObject
	private GameObject content_bg; 					// instance UI prefab GameObject
	private GameObject zelContentButton; 			// instance UI prefab GameObject

	/// <summary>
	/// Initiate prefab GameObject reference
	/// </summary>
	private void setReference(){
		zelContentName = transform.Find("zelButton/zelName").gameObject;
		zelContentPrice = transform.Find("zelButton/zelPrice").gameObject;
		zelContentQty = transform.Find("zelAmountTag/zelQty").gameObject;
		zelContentBonus = transform.Find("zelBonus").gameObject;
		zelContentQtyBonus = transform.Find("zelBonus/zelQtyBonus").gameObject;
		zelContentImg = transform.Find("zelImg").gameObject;
		content_bg = transform.Find("content_bg").gameObject;
		zelContentButton = transform.Find("zelButton").gameObject;
	}

	/// <summary>
	/// SUBSCRIBER method
	/// Set prefab data for prefab GameObject that has been set by the publisher <see cref=”hubMall.cs”> 
	/// and the index that show the order in which this prefab is displayed in list
	/// </summary>
	/// <param name="zelContentRef"> a mall item reference of zel wrapper <see cref="MallItem"/></param>
	/// <param name="count"></param>
	public void setZelContent(MallItem zelContentRef, int count){
		// Child lookups are redone on every call, so this method does not depend on Awake or Start
		// having run.
		setReference();
		// Rows with an even index (0, 2, 4...) get a transparent background, which gives
		// alternating row shading.
		if (count % 2 == 0) {
			// turn off background for even numbers
            content_bg.GetComponent<UISprite>().alpha = 0.0f;
        }
		
		zelContentName.GetComponent<UILabel>().text = zelContentRef.getMallItemName();
		// Zel items are priced in shards, while shard items show a currency and price.
		zelContentPrice.GetComponent<UILabel>().text = zelContentRef.getPriceShard().ToString();
		zelContentQty.GetComponent<UILabel>().text = zelContentRef.getQuantity().ToString();
		zelContentImg.GetComponent<UISprite>().spriteName = zelContentRef.getMallItemImage();
		
		// The bonus tag shows only for a positive bonus. Zero or less hides the whole tag.
		if(zelContentRef.getBonusQuantity() > 0){
			zelContentBonus.SetActive(true);
			zelContentQtyBonus.GetComponent<UILabel>().text = "+"+zelContentRef.getBonusQuantity();
		} else {
			zelContentBonus.SetActive(false);
		}
		// The mall ref id goes through Convert.ToInt32, so it must convert to an int.
		zelContentButton.GetComponent<zelClickScript>().setItemMallRefID(Convert.ToInt32(zelContentRef.getMallItemRefId()), zelContentRef);
	}
}
