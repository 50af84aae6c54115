/*
 * Forwards the spirit selection equip click to SpiritSelectController.equipClick.
 */
using UnityEngine;

public class SpiritSelectEquipClick : MonoBehaviour {
	void OnClick() {
		SpiritSelectController spiritSelectController = GameObject.Find("SpiritSelectController").GetComponent<SpiritSelectController>();
		spiritSelectController.equipClick();
	}
}
