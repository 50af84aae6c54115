/*
 * Forwards the result screen's retry-with-mana click to ResultController.retryManaClick.
 */
using UnityEngine;

public class ResultRetryManaClick : MonoBehaviour {
	void OnClick() {
		ResultController resultController = GameObject.Find("ResultController").GetComponent<ResultController>();
		resultController.retryManaClick();
	}
}
