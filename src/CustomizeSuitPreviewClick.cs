/*
 * Reads a suit index from the parent object's name and sends a preview click for it to
 * CustomizeController.
 */
using UnityEngine;

public class CustomizeSuitPreviewClick : MonoBehaviour {
	
	void OnClick() 
	{
		CustomizeController customizeController = GameObject.Find("CustomizeController").GetComponent<CustomizeController>();
		// The index is whatever follows the first thirteen characters of the parent's name. A
		// non-numeric remainder throws.
		string previewString = transform.parent.gameObject.name.Substring(13);
		int previewIndex = int.Parse(previewString);
		customizeController.suitPreviewClick(previewIndex);
	}
}
