using UnityEngine;
using System;
using WyrmTale;

/// <summary>
/// SUBSCRIBER script.
/// The attached controls as an instance <see cref=”hubMall.cs”/> prototype
/// to show: mystery box
/// </summary>
public class mysteryBoxContentScript : MonoBehaviour {

	private GameObject mysteryBoxContentName;		// instance UI prefab GameObject
	private GameObject mysteryBoxContentPrice;		// instance UI prefab GameObject
	private GameObject mysteryBoxContentOpen;		// instance UI prefab GameObject
	private GameObject mysteryBoxContentOpenMultiple;		// instance UI prefab GameObject
	private GameObject mysteryBoxContentQty;		// instance UI prefab GameObject
	private GameObject mysteryBoxContentImgTop;		// instance UI prefab GameObject
	private GameObject mysteryBoxContentImgBottom; 	// instance UI prefab GameObject
	private GameObject mysteryBoxBuyButton;			// instance UI prefab GameObject
	private GameObject mysteryBoxOpenButton;		// instance UI prefab GameObject
	private GameObject mysteryBoxOpenMultipleButton;// instance UI prefab GameObject
	private GameObject mysteryBoxInfoButton;		// instance UI prefab GameObject
	private int openLimit;							// limit on size of mystery box quantity that can be open at once
	private GameObject content_bg;					// instance UI prefab GameObject

	private MallItem mysteryBoxMallRef;

	/// <summary>
	/// Initiate prefab GameObject reference and open limit before its data are set
	/// </summary>
	void setReference(){
		mysteryBoxContentName = transform.Find("mysteryBoxName").gameObject;
		mysteryBoxContentPrice = transform.Find("mysteryBoxBuyButton/mysteryBoxPrice").gameObject;
		mysteryBoxContentOpen = transform.Find("mysteryBoxOpenButton/mysteryBoxPrice").gameObject;
		mysteryBoxContentOpenMultiple = transform.Find("mysteryBoxOpenMultipleButton/mysteryBoxPrice").gameObject;
		mysteryBoxContentQty = transform.Find("mysteryBoxQty").gameObject;
		mysteryBoxContentImgTop = transform.Find("mysteryBoxImgTop").gameObject;
		mysteryBoxContentImgBottom = transform.Find("mysteryBoxImgBottom").gameObject;
		mysteryBoxBuyButton = transform.Find("mysteryBoxBuyButton").gameObject;
		mysteryBoxOpenButton = transform.Find("mysteryBoxOpenButton").gameObject;
		mysteryBoxOpenMultipleButton = transform.Find("mysteryBoxOpenMultipleButton").gameObject;
		mysteryBoxInfoButton = transform.Find("mysteryBoxInfoButton").gameObject;

		// openLimit caps the count shown on the open-multiple label. It is read only here, so
		// refreshButtons uses the value from the last setMysteryBoxContent call.
		openLimit = Convert.ToInt32(GameObject.Find("Game").GetComponent<Game>().getGameData().getConstant("BULK_MYSTERY_BOX"));

		content_bg = transform.Find("content_bg").gameObject;
	}

	/// <summary>
	/// SUBSCRIBER method
	/// Set prefab data for prefab GameObject that has been set by the publisher <see cref=”hubMall.cs”> 
	/// and the index that show the order in which this prefab is displayed in list
	/// </summary>
	/// <param name="mysteryBoxContentRef"> a mall item reference of mystery box wrapper <see cref="MallItem"/></param>
	/// <param name="count"></param>
	public void setMysteryBoxContent(MallItem mysteryBoxContentRef, int count){
		Game aGameRef = GameObject.Find("Game").GetComponent<Game>();
		// setReference runs on every call, so this method does not depend on Awake or Start having
		// run.
		setReference();
		mysteryBoxMallRef = mysteryBoxContentRef;
		// The box type comes from the mall item's image name. The player's box of that type
		// supplies the quantity shown below.
		MysteryBox mysteryBoxRef = aGameRef.getPlayer().getMysteryBoxByType(CommonAPI.getBoxType(mysteryBoxContentRef.getMallItemImage()));
		
		if (count % 2 == 0) {
			// turn off background for even numbers
            content_bg.GetComponent<UISprite>().alpha = 0.0f;
        }
		
		mysteryBoxContentName.GetComponent<UILabel>().text = mysteryBoxContentRef.getMallItemName();
		mysteryBoxContentOpen.GetComponent<UILabel>().text = aGameRef.getGameData().getTextByRefId("inGameText130");
		// The label shows the smaller of quantity and openLimit. With a limit of 10, 25 boxes read
		// 10 and 4 boxes read 4.
		if(mysteryBoxRef.getQuantity() > openLimit){
			mysteryBoxContentOpenMultiple.GetComponent<UILabel>().text = aGameRef.getGameData().getTextByRefId("inGameText130")+" "+openLimit;
		} else {
			mysteryBoxContentOpenMultiple.GetComponent<UILabel>().text = aGameRef.getGameData().getTextByRefId("inGameText130")+" "+mysteryBoxRef.getQuantity();
		}
		// Mystery boxes are priced in shards.
		mysteryBoxContentPrice.GetComponent<UILabel>().text = mysteryBoxContentRef.getPriceShard().ToString();

		// Box types not listed here leave the prefab's default sprites.
		switch(CommonAPI.getBoxType(mysteryBoxContentRef.getMallItemImage())){
		case BoxType.kBoxTypeMysteryBoxLv1:
			mysteryBoxContentImgTop.GetComponent<UISprite>().spriteName = "box1_top";
			mysteryBoxContentImgBottom.GetComponent<UISprite>().spriteName = "box1_bottom";
			break;
		case BoxType.kBoxTypeMysteryBoxLv2:
			mysteryBoxContentImgTop.GetComponent<UISprite>().spriteName = "box2_top";
			mysteryBoxContentImgBottom.GetComponent<UISprite>().spriteName = "box2_bottom";
			break;
		case BoxType.kBoxTypeMysteryBoxLv3:
			mysteryBoxContentImgTop.GetComponent<UISprite>().spriteName = "box3_top";
			mysteryBoxContentImgBottom.GetComponent<UISprite>().spriteName = "box3_bottom";
			break;
		case BoxType.kBoxTypeMysteryBoxEvent:
			mysteryBoxContentImgTop.GetComponent<UISprite>().spriteName = "boxPremium_top";
			mysteryBoxContentImgBottom.GetComponent<UISprite>().spriteName = "boxPremium_bottom";
			break;
		}
		
		// All four buttons get the same ref id and item, so each click script acts on this row's
		// item.
		mysteryBoxOpenButton.GetComponent<mysteryBoxClickScript>().setItemMallRefID(Convert.ToInt32(mysteryBoxContentRef.getMallItemRefId()), mysteryBoxContentRef);
		mysteryBoxOpenMultipleButton.GetComponent<mysteryBoxClickScript>().setItemMallRefID(Convert.ToInt32(mysteryBoxContentRef.getMallItemRefId()), mysteryBoxContentRef);
		mysteryBoxBuyButton.GetComponent<mysteryBoxClickScript>().setItemMallRefID(Convert.ToInt32(mysteryBoxContentRef.getMallItemRefId()), mysteryBoxContentRef);
		mysteryBoxInfoButton.GetComponent<mysteryBoxClickScript>().setItemMallRefID(Convert.ToInt32(mysteryBoxContentRef.getMallItemRefId()), mysteryBoxContentRef);
        
		// With no boxes only the buy button shows. With one box, open and quantity show. With two
		// or more, open-multiple shows too.
		if(mysteryBoxRef.getQuantity() < 1){
			mysteryBoxBuyButton.SetActive(true);
			mysteryBoxOpenButton.SetActive(false);
			mysteryBoxContentQty.SetActive(false);
			mysteryBoxOpenMultipleButton.SetActive(false);
		} else {
			mysteryBoxBuyButton.SetActive(false);
			mysteryBoxOpenButton.SetActive(true);
			mysteryBoxContentQty.SetActive(true);
			mysteryBoxContentQty.GetComponentInChildren<UILabel>().text = mysteryBoxRef.getQuantity().ToString();

			if(mysteryBoxRef.getQuantity() >1){
				mysteryBoxOpenMultipleButton.SetActive(true);
			} else {
				mysteryBoxOpenMultipleButton.SetActive(false);
			}
		}
	}

	/// <summary>
	/// Start to refresh prefab button states 
	/// </summary>
	public void refreshButtons(){
		// This relies on setMysteryBoxContent having stored the mall item and looked up the
		// children first.
		MysteryBox mysteryBoxRef = GameObject.Find("Game").GetComponent<Game>().getPlayer().getMysteryBoxByType(CommonAPI.getBoxType(mysteryBoxMallRef.getMallItemImage()));
		
		if(mysteryBoxRef.getQuantity() < 1){
			mysteryBoxBuyButton.SetActive(true);
			mysteryBoxOpenButton.SetActive(false);
			mysteryBoxContentQty.SetActive(false);
		} else {
			mysteryBoxBuyButton.SetActive(false);
			mysteryBoxOpenButton.SetActive(true);
			mysteryBoxContentQty.SetActive(true);
			mysteryBoxContentQty.GetComponentInChildren<UILabel>().text = mysteryBoxRef.getQuantity().ToString();
		}
		// Open-multiple is shown only for two or more boxes, the same result as
		// setMysteryBoxContent gives.
		mysteryBoxOpenMultipleButton.SetActive(mysteryBoxRef.getQuantity() > 1);
		// Mathf.Min gives the same label as the if/else in setMysteryBoxContent.
		mysteryBoxContentOpenMultiple.GetComponent<UILabel>().text = GameObject.Find("Game").GetComponent<Game>().getGameData().getTextByRefId("inGameText130")+" "+Mathf.Min(mysteryBoxRef.getQuantity(), openLimit);
	}
}
