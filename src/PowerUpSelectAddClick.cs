/*
 * Adds to one power-up, taking its index from the parent object's name rather than this button's
 * name.
 */
using UnityEngine;

public class PowerUpSelectAddClick : MonoBehaviour {
	void OnClick() {
		PowerUpSelectController powerUpSelectController = GameObject.Find("PowerUpSelectController").GetComponent<PowerUpSelectController>();
		int powerIndex = 0;
		// The index is whatever number follows the parent name's first 11 characters; for example,
		// a trailing 2 calls addClick(2). int.Parse throws if that text is not a number.
		string powerName = gameObject.transform.parent.name.Substring(11);
		powerIndex = int.Parse(powerName);
		powerUpSelectController.addClick(powerIndex);
	}
}
