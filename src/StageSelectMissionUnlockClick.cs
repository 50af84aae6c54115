/*
 * Passes a click on the unlock button straight to the stage select controller.
 */
using UnityEngine;

public class StageSelectMissionUnlockClick : MonoBehaviour {

    private void OnClick()
    {
        StageSelectController StageSelectContro = GameObject.Find("StageSelectController").GetComponent<StageSelectController>();
        StageSelectContro.unlockClick();
    }
}
