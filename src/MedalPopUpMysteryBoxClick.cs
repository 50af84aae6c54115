/*
 * Forwards a click on the medal popup's mystery box button to
 * MedalPopUpController.mysteryBoxClick.
 */
using UnityEngine;

public class MedalPopUpMysteryBoxClick : MonoBehaviour {
	void OnClick() {
		MedalPopUpController medalPopUpController = GameObject.Find("MedalPopUpController").GetComponent<MedalPopUpController>();
		medalPopUpController.mysteryBoxClick();
	}
}
