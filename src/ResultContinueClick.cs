/*
 * Forwards the result screen's continue click to ResultController.continueClick.
 */
using UnityEngine;

public class ResultContinueClick : MonoBehaviour {
	void OnClick() {
		ResultController resultController = GameObject.Find("ResultController").GetComponent<ResultController>();
		resultController.continueClick();
	}
}
