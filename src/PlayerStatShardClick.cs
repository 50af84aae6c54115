/*
 * Forwards the player stats shard click to StatsController.shardClick.
 */
using UnityEngine;

public class PlayerStatShardClick : MonoBehaviour {
	void OnClick() {
		StatsController statsController = GameObject.Find("StatsController").GetComponent<StatsController>();
		statsController.shardClick();
	}
}
