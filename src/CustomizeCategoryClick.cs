/*
 * Converts a customize-category button's name into a category number for
 * CustomizeController.categoryClick.
 */
using UnityEngine;

public class CustomizeCategoryClick : MonoBehaviour {
	
	void OnClick() 
	{
		CustomizeController customizeController = GameObject.Find("CustomizeController").GetComponent<CustomizeController>();
		int category = 0;
		// The first eight characters are dropped. After that prefix, a name ending 'MountButton'
		// gives 2.
		string buttonName = gameObject.name.Substring(8);
		switch(buttonName)
		{
			case "SuitButton":
				category = 0;
				break;
			case "SpiritButton":
				category = 1;
				break;
			case "MountButton":
				category = 2;
				break;
			case "PetButton":
				category = 3;
				break;
		}
		// An unmatched suffix leaves category at 0, the same as the suit button.
		customizeController.categoryClick(category);
	}
}
