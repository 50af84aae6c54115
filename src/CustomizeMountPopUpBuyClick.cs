/*
 * Forwards a buy click on the mount popup to CustomizeController.mountPopupBuyClick. It needs no
 * index.
 */
using UnityEngine;

public class CustomizeMountPopUpBuyClick : MonoBehaviour {
	
	void OnClick() 
	{
		CustomizeController customizeController = GameObject.Find("CustomizeController").GetComponent<CustomizeController>();
		customizeController.mountPopupBuyClick();
	}
}
