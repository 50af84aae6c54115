/*
 * Closes the mystery box popup on click, but only after MysteryBoxPopupController reports that its
 * animation has finished. Clicks before that are ignored.
 */
using UnityEngine;

public class MysteryBoxPopupClickScript : MonoBehaviour {

    AudioController audioController;

	// Use this for initialization
	void Start () {
        audioController = GameObject.Find("AudioController").GetComponent<AudioController>();
	}

    void OnClick() {
        if(GameObject.Find("MysteryBoxPopupController").GetComponent<MysteryBoxPopupController>().getFinishAnimating()) {
            GameObject.Find("MysteryBoxPopupController").GetComponent<MysteryBoxPopupController>().closeMysteryBox();
        }
    }
}
