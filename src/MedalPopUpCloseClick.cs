/*
 * Forwards the medal popup's close click to MedalPopUpController.closeClick, found in the scene by
 * name.
 */
using UnityEngine;

public class MedalPopUpCloseClick : MonoBehaviour {
	void OnClick() {
		MedalPopUpController medalPopUpController = GameObject.Find("MedalPopUpController").GetComponent<MedalPopUpController>();
		medalPopUpController.closeClick();
	}
}
