/*
 * Forwards a buy click on the suit popup to CustomizeController.suitPopupBuyClick. It needs no
 * index.
 */
using UnityEngine;

public class CustomizeSuitPopUpBuyClick : MonoBehaviour {
	
	void OnClick() 
	{
		CustomizeController customizeController = GameObject.Find("CustomizeController").GetComponent<CustomizeController>();
		customizeController.suitPopupBuyClick();
	}
}
