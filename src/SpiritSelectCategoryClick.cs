/*
 * Turns a spirit category button's name into an index that starts at 0 and passes it to
 * SpiritSelectController.categoryClick.
 */
using UnityEngine;

public class SpiritSelectCategoryClick : MonoBehaviour {
	void OnClick() {
		SpiritSelectController spiritSelectController = GameObject.Find("SpiritSelectController").GetComponent<SpiritSelectController>();
		int spiritCategoryIndex = 0;
		// After the first 20 characters, the Fire, Earth, Water and Thunder buttons give 0 to 3 in
		// that order. Any other suffix leaves 0, the same as Fire.
		string spiritCategoryName = gameObject.name.Substring(20);
		switch(spiritCategoryName) {
			case "FireButton":
				spiritCategoryIndex = 0;
				break;
			case "EarthButton":
				spiritCategoryIndex = 1;
				break;
			case "WaterButton":
				spiritCategoryIndex = 2;
				break;
			case "ThunderButton":
				spiritCategoryIndex = 3;
				break;
		}
		spiritSelectController.categoryClick(spiritCategoryIndex);
	}
}
