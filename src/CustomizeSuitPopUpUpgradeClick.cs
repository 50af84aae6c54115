/*
 * Forwards an upgrade click on the suit popup to CustomizeController.suitPopupUpgradeClick. It
 * needs no index.
 */
using UnityEngine;

public class CustomizeSuitPopUpUpgradeClick : MonoBehaviour {
	
	void OnClick() 
	{
		CustomizeController customizeController = GameObject.Find("CustomizeController").GetComponent<CustomizeController>();
		customizeController.suitPopupUpgradeClick();
	}
}
