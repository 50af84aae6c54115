/*
 * Forwards an equip click on the suit popup to CustomizeController.suitPopupEquipClick. It needs
 * no index.
 */
using UnityEngine;

public class CustomizeSuitPopUpEquipClick : MonoBehaviour {
	
	void OnClick() 
	{
		CustomizeController customizeController = GameObject.Find("CustomizeController").GetComponent<CustomizeController>();
		customizeController.suitPopupEquipClick();
	}
}
