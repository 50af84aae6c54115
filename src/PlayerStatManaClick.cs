/*
 * Forwards the player stats mana click to StatsController.manaClick.
 */
using UnityEngine;

public class PlayerStatManaClick : MonoBehaviour {
	void OnClick() {
		StatsController statsController = GameObject.Find("StatsController").GetComponent<StatsController>();
		statsController.manaClick();
	}
}
