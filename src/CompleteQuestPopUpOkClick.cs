/*
 * Forwards an OK click on the quest-complete popup to CompleteQuestController.okClick.
 */
using UnityEngine;

public class CompleteQuestPopUpOkClick : MonoBehaviour {
	
	void OnClick() 
	{
		CompleteQuestController completeQuestController = GameObject.Find("CompleteQuestController").GetComponent<CompleteQuestController>();
		completeQuestController.okClick();
	}
}
