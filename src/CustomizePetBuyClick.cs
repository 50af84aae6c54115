/*
 * Reads a pet index from the parent object's name and sends a buy click for it to
 * CustomizeController.
 */
using UnityEngine;

public class CustomizePetBuyClick : MonoBehaviour {
	
	void OnClick() 
	{
		CustomizeController customizeController = GameObject.Find("CustomizeController").GetComponent<CustomizeController>();
		// Drops a twelve-character prefix. int.Parse throws if the remainder is not an integer.
		string petString = transform.parent.gameObject.name.Substring(12);
		int petIndex = int.Parse(petString);
		customizeController.petBuyClick(petIndex);
	}
}
