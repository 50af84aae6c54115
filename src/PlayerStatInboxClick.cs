/*
 * Forwards the player stats inbox click to StatsController.inboxClick.
 */
using UnityEngine;

public class PlayerStatInboxClick : MonoBehaviour {
	void OnClick() {
		StatsController statsController = GameObject.Find("StatsController").GetComponent<StatsController>();
		statsController.inboxClick();
	}
}
