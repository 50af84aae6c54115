using UnityEngine;
using System.Collections;

public class splashScreenScript : MonoBehaviour {
	// Use this for initialization
	void Start () {
		UITexture splash = gameObject.GetComponent<UITexture>();
		UIRoot root = NGUITools.FindInParents<UIRoot>(gameObject);
		// Screen.height times this ratio gives back activeHeight, so the splash size is in UI
		// units whatever the screen.
		float relativeHeight = (float)root.activeHeight/Screen.height; // how to calulate in multiple different screen sizes

		float bgRatio = 16.0f/10.0f;
		// For example, an activeHeight of 768 gives a height of 768 and a width of ceil(768 * 1.6)
		// = 1229.
		int newHeight = (int)Mathf.Ceil(Screen.height*relativeHeight);
		CommonAPI.debug (newHeight);
		int newWidth = (int)Mathf.Ceil(newHeight*bgRatio);
		splash.width = newWidth; // width for texture in NGUI
		splash.height = newHeight; // height

		StartCoroutine(loadAssetDownloadPage());
	}

	// load in background
	IEnumerator loadAssetDownloadPage(){
		// The splash stays for two seconds, then is destroyed before the asset download screen
		// starts.
		yield return new WaitForSeconds(2.0f);
		GameObject.Find("ViewController").GetComponent<ViewController>().destroySplashScreen();
		GameObject.Find("ViewController").GetComponent<ViewController>().startAssetDownloadScreen();
	}
}
