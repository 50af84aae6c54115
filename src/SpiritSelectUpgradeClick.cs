/*
 * Forwards the spirit selection upgrade click to SpiritSelectController.upgradeClick.
 */
using UnityEngine;

public class SpiritSelectUpgradeClick : MonoBehaviour {
	void OnClick() {
		SpiritSelectController spiritSelectController = GameObject.Find("SpiritSelectController").GetComponent<SpiritSelectController>();
		spiritSelectController.upgradeClick();
	}
}
