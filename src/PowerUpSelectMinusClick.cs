/*
 * Sends a minus click with a power index that starts at 0, read from this button's own name.
 */
using UnityEngine;

public class PowerUpSelectMinusClick : MonoBehaviour {
	void OnClick() {
		PowerUpSelectController powerUpSelectController = GameObject.Find("PowerUpSelectController").GetComponent<PowerUpSelectController>();
		int powerIndex = 0;
		// After the first 7 characters, 1MinusButton gives 0 and 2MinusButton gives 1. Any other
		// suffix leaves the index at 0.
		string powerName = gameObject.name.Substring(7);
		switch(powerName) {
			case "1MinusButton":
				powerIndex = 0;
				break;
			case "2MinusButton":
				powerIndex = 1;
				break;
		}
		powerUpSelectController.minusClick(powerIndex);
	}
}
