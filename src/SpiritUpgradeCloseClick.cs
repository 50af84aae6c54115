/*
 * Forwards the spirit upgrade close click to SpiritUpgradeController.closeClick.
 */
using UnityEngine;

public class SpiritUpgradeCloseClick : MonoBehaviour {
	void OnClick() {
		SpiritUpgradeController spiritUpgradeController = GameObject.Find("SpiritUpgradeController").GetComponent<SpiritUpgradeController>();
		spiritUpgradeController.closeClick();
	}
}
