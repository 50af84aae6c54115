/*
 * Reads a mount index from the parent object's name and sends an equip click for it to
 * CustomizeController.
 */
using UnityEngine;

public class CustomizeMountEquipClick : MonoBehaviour {
	
	void OnClick() 
	{
		CustomizeController customizeController = GameObject.Find("CustomizeController").GetComponent<CustomizeController>();
		// The index is whatever follows the first fourteen characters of the parent's name. A
		// non-numeric remainder throws.
		string mountString = transform.parent.gameObject.name.Substring(14);
		int mountIndex = int.Parse(mountString);
		customizeController.mountEquipClick(mountIndex);
	}
}
