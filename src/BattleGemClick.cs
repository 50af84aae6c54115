/*
 * Reads a gem index from the clicked object's name and passes it to BattleController.gemClick as a
 * non-tutorial click.
 */
using UnityEngine;

public class BattleGemClick : MonoBehaviour {

	void OnClick() 
	{
		BattleController battleController = GameObject.Find("BattleController").GetComponent<BattleController>();
		string firstChar = name.Substring(0,1);
		string clickIndex = string.Empty;
		// Names that start with 't' have a four-character prefix and also move the tutorial
		// dialogue forward. Other names have a three-character prefix, so 'abc7' and 'tabc7' both
		// give 7.
		if(firstChar == "t")
		{
			clickIndex = name.Substring(4);
			TutorialController tutController = GameObject.Find ("TutorialController").GetComponent<TutorialController>();
			tutController.showNextDialogue();
		}
		else
		{
			clickIndex = name.Substring(3);
		}
		// Throws FormatException if the rest of the name is not an integer.
		int index = int.Parse(clickIndex);
		
		battleController.gemClick(index, false);
	}
}
