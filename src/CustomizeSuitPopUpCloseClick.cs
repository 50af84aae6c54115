/*
 * Forwards a close click on the suit popup to CustomizeController.suitPopupCloseClick. It needs no
 * index.
 */
using UnityEngine;

public class CustomizeSuitPopUpCloseClick : MonoBehaviour {
	
	void OnClick() 
	{
		CustomizeController customizeController = GameObject.Find("CustomizeController").GetComponent<CustomizeController>();
		customizeController.suitPopupCloseClick();
	}
}
