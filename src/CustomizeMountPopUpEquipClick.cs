/*
 * Forwards an equip click on the mount popup to CustomizeController.mountPopupEquipClick. It needs
 * no index.
 */
using UnityEngine;

public class CustomizeMountPopUpEquipClick : MonoBehaviour {
	
	void OnClick() 
	{
		CustomizeController customizeController = GameObject.Find("CustomizeController").GetComponent<CustomizeController>();
		customizeController.mountPopupEquipClick();
	}
}
