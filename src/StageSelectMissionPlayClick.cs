/*
 * Forwards the mission play click to StageSelectController.playClick.
 */
using UnityEngine;

public class StageSelectMissionPlayClick : MonoBehaviour {
	void OnClick() {
		StageSelectController stageSelectController = GameObject.Find("StageSelectController").GetComponent<StageSelectController>();
		stageSelectController.playClick();
	}
}
