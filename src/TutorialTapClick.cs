/*
 * Forwards a tap on the tutorial to the tutorial controller's tapClick handler.
 */
using UnityEngine;

public class TutorialTapClick : MonoBehaviour {

    private void OnClick()
    {
        TutorialController TUTControler = GameObject.Find("TutorialController").GetComponent<TutorialController>();
        TUTControler.tapClick();
    }
}
