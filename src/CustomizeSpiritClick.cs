/*
 * Maps a spirit button's name to a zero-based spirit slot for CustomizeController.spiritClick.
 */
using UnityEngine;

public class CustomizeSpiritClick : MonoBehaviour {
	
	void OnClick() 
	{
		CustomizeController customizeController = GameObject.Find("CustomizeController").GetComponent<CustomizeController>();
		int spirit = 0;
		// After a fifteen-character prefix, '1Button' through '4Button' give 0 through 3. Any
		// other suffix stays 0, the same as the first slot.
		string index = gameObject.name.Substring(15);
		switch(index)
		{
			case "1Button":
				spirit = 0;
				break;
			case "2Button":
				spirit = 1;
				break;
			case "3Button":
				spirit = 2;
				break;
			case "4Button":
				spirit = 3;
				break;
		}
		customizeController.spiritClick(spirit);
	}
}
