/*
 * Forwards the customize screen's shop click to CustomizeController.shopClick.
 */
using UnityEngine;

public class CustomizeShopClick : MonoBehaviour {
	
	void OnClick() 
	{
		CustomizeController customizeController = GameObject.Find("CustomizeController").GetComponent<CustomizeController>();
		customizeController.shopClick();
		
	}
}
