/*
 * Sends a spirit click to BattleController, with the skill ID taken from the object's name.
 */
using UnityEngine;

public class BattleSpiritClick : MonoBehaviour {

	void OnClick() {
		BattleController battleController = GameObject.Find("BattleController").GetComponent<BattleController>();
		// The ID is the text before the first underscore, so 'x_3' gives 'x'. A name without an
		// underscore is passed whole.
		string skillID = name.Split('_')[0];
		battleController.spiritClick(skillID);
	}
}
