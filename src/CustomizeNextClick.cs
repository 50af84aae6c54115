/*
 * Forwards the customize screen's next click to CustomizeController.nextClick.
 */
using UnityEngine;

public class CustomizeNextClick : MonoBehaviour {
	void OnClick() 
	{
		CustomizeController customizeController = GameObject.Find("CustomizeController").GetComponent<CustomizeController>();
		customizeController.nextClick();
	}
}
