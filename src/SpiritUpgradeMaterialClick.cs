/*
 * Maps a material slot button to a slot index that starts at 0, for
 * SpiritUpgradeController.materialClick.
 */
using UnityEngine;

public class SpiritUpgradeMaterialClick : MonoBehaviour {
	void OnClick() {
		SpiritUpgradeController spiritUpgradeController = GameObject.Find("SpiritUpgradeController").GetComponent<SpiritUpgradeController>();
		int materialSpiritSlotIndex = 0;
		// The suffix after the first 21 characters is 1Button, 2Button or 3Button, giving slots 0,
		// 1 and 2. Anything else falls back to slot 0.
		string materialSlot = gameObject.name.Substring(21);
		switch(materialSlot) {
			case "1Button":
				materialSpiritSlotIndex = 0;
				break;
			case "2Button":
				materialSpiritSlotIndex = 1;
				break;
			case "3Button":
				materialSpiritSlotIndex = 2;
				break;
		}
		spiritUpgradeController.materialClick(materialSpiritSlotIndex);
	}
}
