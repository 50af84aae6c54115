/*
 * Forwards a close click on the mount popup to CustomizeController.mountPopupCloseClick. It needs
 * no index.
 */
using UnityEngine;

public class CustomizeMountPopUpCloseClick : MonoBehaviour {
	
	void OnClick() 
	{
		CustomizeController customizeController = GameObject.Find("CustomizeController").GetComponent<CustomizeController>();
		customizeController.mountPopupCloseClick();
	}
}
