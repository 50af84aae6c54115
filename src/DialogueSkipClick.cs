/*
 * Forwards a skip click to DialogueController.skipClick.
 */
using UnityEngine;

public class DialogueSkipClick : MonoBehaviour
{
	
	void OnClick ()
	{
		DialogueController dialogueController = GameObject.Find ("DialogueController").GetComponent<DialogueController> ();
		dialogueController.skipClick ();
		
	}
}
