/*
 * Forwards the spirit selection info click to SpiritSelectController.infoClick.
 */
using UnityEngine;

public class SpiritSelectInfoClick : MonoBehaviour {
	void OnClick() {
		SpiritSelectController spiritSelectController = GameObject.Find("SpiritSelectController").GetComponent<SpiritSelectController>();
		spiritSelectController.infoClick();
	}
}
