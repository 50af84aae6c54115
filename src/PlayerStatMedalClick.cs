/*
 * Forwards the player stats medal click to StatsController.medalClick.
 */
using UnityEngine;

public class PlayerStatMedalClick : MonoBehaviour {
	void OnClick() {
		StatsController statsController = GameObject.Find("StatsController").GetComponent<StatsController>();
		statsController.medalClick();
	}
}
