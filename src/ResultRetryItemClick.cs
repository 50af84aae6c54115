/*
 * Forwards the result screen's retry-with-item click to ResultController.retryItemClick.
 */
using UnityEngine;

public class ResultRetryItemClick : MonoBehaviour {
	void OnClick() {
		ResultController resultController = GameObject.Find("ResultController").GetComponent<ResultController>();
		resultController.retryItemClick();
	}
}
