using UnityEngine;
using System.Collections;

/// <summary>
/// loading screen's text animation, see <see cref="LoadingScreen.prefab"/> attach notification
/// </summary>
public class assetTextScript : MonoBehaviour {
	private int dotAmount = 0;
	private string dotText = string.Empty;
	bool changing = false;

	// Use this for initialization
	void Start () {
		dotAmount = 0;
		changing = false;
	}
	
	// Update is called once per frame
	void Update () {
		// changing keeps only one coroutine running at a time, so one dot is added per second.
		if(!changing){
			changing = true;
			StartCoroutine(addText());
		}
	}
	
	/// <summary>
	/// Handle animation for the text
	/// </summary>
	IEnumerator addText(){
		if(dotAmount == 3){
			this.dotAmount = 0;
			dotText = string.Empty;
			// After three dots the label is cut at its first period, so the base text must not
			// contain a period of its own.
			this.GetComponent<UILabel>().text = this.GetComponent<UILabel>().text.Substring(0,GetComponent<UILabel>().text.IndexOf("."));
		}
		this.dotText += ".";
		this.dotAmount ++;
		this.GetComponent<UILabel>().text += ".";
		yield return new WaitForSeconds(1.0f);
		changing = false;
	}
}
