/*
 * Forwards the player stats zel click to StatsController.zelClick.
 */
using UnityEngine;

public class PlayerStatZelClick : MonoBehaviour {
	void OnClick() {
		StatsController statsController = GameObject.Find("StatsController").GetComponent<StatsController>();
		statsController.zelClick();
	}
}
