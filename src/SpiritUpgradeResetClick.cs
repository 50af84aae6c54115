/*
 * Forwards the spirit upgrade reset click to SpiritUpgradeController.resetClick.
 */
using UnityEngine;

public class SpiritUpgradeResetClick : MonoBehaviour {
	void OnClick() {
		SpiritUpgradeController spiritUpgradeController = GameObject.Find("SpiritUpgradeController").GetComponent<SpiritUpgradeController>();
		spiritUpgradeController.resetClick();
	}
}
