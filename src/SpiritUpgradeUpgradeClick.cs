/*
 * Forwards the spirit upgrade confirm click to SpiritUpgradeController.upgradeClick.
 */
using UnityEngine;

public class SpiritUpgradeUpgradeClick : MonoBehaviour {
	void OnClick() {
		SpiritUpgradeController spiritUpgradeController = GameObject.Find("SpiritUpgradeController").GetComponent<SpiritUpgradeController>();
		spiritUpgradeController.upgradeClick();
	}
}
