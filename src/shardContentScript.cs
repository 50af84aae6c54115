using UnityEngine;
using System;
using WyrmTale;

/// <summary>
/// SUBSCRIBER script.
/// The attached controls as an instance <see cref="hubMall.cs"> prototype
/// to show: shard reference
/// </summary>
public class shardContentScript : MonoBehaviour {

	private GameObject shardContentName;			// instance UI prefab GameObject
	private GameObject shardContentPrice; 			// instance UI prefab GameObject
	private GameObject shardContentQty; 				// instance UI prefab GameObject
	private GameObject shardContentBonus; 			// instance UI prefab GameObject
	private GameObject shardContentQtyBonus; 		// instance UI prefab GameObject
	private GameObject shardContentImg; 			// instance UI prefab GameObject
	private GameObject content_bg; 					// instance UI prefab GameObject
	private GameObject shardContentButton;			// instance UI prefab GameObject

	/// <summary>
	/// Initiate prefab GameObject reference
	/// </summary>
	private void setReference(){
		shardContentName = transform.Find("shardButton/shardName").gameObject;
		shardContentPrice = transform.Find("shardButton/shardPrice").gameObject;
		shardContentQty = transform.Find("shardAmountTag/shardQty").gameObject;
		shardContentBonus = transform.Find("shardBonus").gameObject;
		shardContentQtyBonus = transform.Find("shardBonus/shardQtyBonus").gameObject;
		shardContentImg = transform.Find("shardImg").gameObject;
		content_bg = transform.Find("content_bg").gameObject;
		shardContentButton = transform.Find("shardButton").gameObject;
	}

	/// <summary>
	/// SUBSCRIBER method
	/// Set prefab data for prefab GameObject that has been set by the publisher <see cref=”hubMall.cs”> 
	/// and the index that show the order in which this prefab is displayed in list
	/// </summary>
	/// <param name="shardContentRef"> a mall item reference of shard wrapper <see cref="MallItem"/></param>
	/// <param name="count"></param>
	public void setShardContent(MallItem shardContentRef, int count){
		// Child lookups are redone on every call, so this method does not depend on Awake or Start
		// having run.
		setReference();
		// Rows with an even index (0, 2, 4...) get a transparent background, which gives
		// alternating row shading.
		if (count % 2 == 0) {
			// turn off background for even numbers
            content_bg.GetComponent<UISprite>().alpha = 0.0f;
        }

		shardContentName.GetComponent<UILabel>().text = shardContentRef.getMallItemName();
		// Currency and price are joined with no space between them.
		shardContentPrice.GetComponent<UILabel>().text = shardContentRef.getCurrency() + shardContentRef.getPrice();
		shardContentQty.GetComponent<UILabel>().text = shardContentRef.getQuantity().ToString();
		shardContentImg.GetComponent<UISprite>().spriteName = shardContentRef.getMallItemImage();
		
		// The bonus tag shows only for a positive bonus. Zero or less hides the whole tag.
		if(shardContentRef.getBonusQuantity() > 0){
			shardContentBonus.SetActive(true);
			shardContentQtyBonus.GetComponent<UILabel>().text = "+"+shardContentRef.getBonusQuantity();
		} else {
			shardContentBonus.SetActive(false);
		}
		// The mall ref id goes through Convert.ToInt32, so it must convert to an int.
		shardContentButton.GetComponent<shardClickScript>().setItemMallRefID(Convert.ToInt32(shardContentRef.getMallItemRefId()), shardContentRef);
	}
}
