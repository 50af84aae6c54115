/*
 * Passes a quest index, chosen from this object's full name, to StageSelectController.questClick.
 */
using UnityEngine;

public class StageSelectMissionQuestClick : MonoBehaviour {
	void OnClick() {
		StageSelectController stageSelectController = GameObject.Find("StageSelectController").GetComponent<StageSelectController>();
		int missionQuestIndex = 0;
		// MissionQuestSub1 gives 1 and MissionQuestSub2 gives 2, counting from 1 unlike the other
		// index buttons. Any other name sends 0.
		switch(gameObject.name) {
			case "MissionQuestSub1":
				missionQuestIndex = 1;
				break;
			case "MissionQuestSub2":
				missionQuestIndex = 2;
				break;
		}
		stageSelectController.questClick(missionQuestIndex);
	}
}
