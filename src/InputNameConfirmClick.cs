/*
 * Forwards a click on the name-entry confirm button to confirmClick on the InputNameController
 * found in the scene.
 */
using UnityEngine;

public class InputNameConfirmClick : MonoBehaviour {
    void OnClick() {
        InputNameController inputNameController = GameObject.Find("InputNameController").GetComponent<InputNameController>();
        inputNameController.confirmClick();
    }
}
