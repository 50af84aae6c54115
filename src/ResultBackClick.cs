/*
 * Forwards the result screen's back click to ResultController.backClick.
 */
using UnityEngine;

public class ResultBackClick : MonoBehaviour {
	void OnClick() {
		ResultController resultController = GameObject.Find("ResultController").GetComponent<ResultController>();
		resultController.backClick();
	}
}
