/*
 * Forwards the player stats back button's click to StatsController.backClick.
 */
using UnityEngine;

public class PlayerStatBackClick : MonoBehaviour {
	void OnClick() {
		StatsController statsController = GameObject.Find("StatsController").GetComponent<StatsController>();
		statsController.backClick();
	}
}
