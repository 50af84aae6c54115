/*
 * Forwards a region click, with its number and local position, to the stage select controller.
 */
using UnityEngine;

public class StageSelectMissionRegionClick : MonoBehaviour {

    private void OnClick()
    {
        StageSelectController StageSelectContro = GameObject.Find("StageSelectController").GetComponent<StageSelectController>();
        // The region number is whatever follows the first 13 characters of the object's name, so
        // the name must end in digits.
        int missionRegionSelectNumber = int.Parse(this.gameObject.name.Substring(13));
        StageSelectContro.regionClick(missionRegionSelectNumber,this.gameObject.transform.localPosition);
    }
}
