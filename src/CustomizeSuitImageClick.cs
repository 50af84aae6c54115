/*
 * Reads a suit index from the parent object's name and sends an image click for it to
 * CustomizeController.
 */
using UnityEngine;

public class CustomizeSuitImageClick : MonoBehaviour {
	
	void OnClick() 
	{
		CustomizeController customizeController = GameObject.Find("CustomizeController").GetComponent<CustomizeController>();
		// Drops a thirteen-character prefix. int.Parse throws if the remainder is not an integer.
		string suitString = transform.parent.gameObject.name.Substring(13);
		int suitIndex = int.Parse(suitString);
		customizeController.suitImageClick(suitIndex);
	}
}
