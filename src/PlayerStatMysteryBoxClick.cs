/*
 * Forwards the player stats mystery box click to StatsController.mysteryBoxClick.
 */
using UnityEngine;

public class PlayerStatMysteryBoxClick : MonoBehaviour {
	void OnClick() {
		StatsController statsController = GameObject.Find("StatsController").GetComponent<StatsController>();
		statsController.mysteryBoxClick();
	}
}
