/*
 * Maps a preview add button's name to slot 0 or 1 and calls CustomizeController.addClick.
 */
using UnityEngine;

public class CustomizePreviewAddClick : MonoBehaviour {
	
	void OnClick() 
	{
		CustomizeController customizeController = GameObject.Find("CustomizeController").GetComponent<CustomizeController>();
		int addButton = 0;
		// After a 23-character prefix, '1Button' gives 0 and '2Button' gives 1. Any other suffix
		// also leaves 0.
		string index = gameObject.name.Substring(23);
		switch(index)
		{
		case "1Button":
			addButton = 0;
			break;
		case "2Button":
			addButton = 1;
			break;
		}
		customizeController.addClick(addButton);
	}
}
