/*
 * Forwards the power-up selection close click to PowerUpSelectController.closeClick.
 */
using UnityEngine;

public class PowerUpSelectCloseClick : MonoBehaviour {
	void OnClick() {
		PowerUpSelectController powerUpSelectController = GameObject.Find("PowerUpSelectController").GetComponent<PowerUpSelectController>();
		powerUpSelectController.closeClick();
	}
}
