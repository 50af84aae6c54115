/*
 * Forwards a tap on the dialogue to DialogueController.tapClick.
 */
using UnityEngine;

public class DialogueTapClick : MonoBehaviour
{
	void OnClick ()
	{
		DialogueController dialogueController = GameObject.Find ("DialogueController").GetComponent<DialogueController> ();
		dialogueController.tapClick ();
	}
}
