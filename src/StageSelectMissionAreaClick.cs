/*
 * Selects a mission area whose index is the number after the first 11 characters of this object's
 * name. int.Parse throws if that text is not a number.
 */
using UnityEngine;

public class StageSelectMissionAreaClick : MonoBehaviour {
	void OnClick() {
		StageSelectController stageSelectController = GameObject.Find("StageSelectController").GetComponent<StageSelectController>();
		int missionAreaIndex = int.Parse(gameObject.name.Substring(11));
		stageSelectController.areaClick(missionAreaIndex);
	}
}
