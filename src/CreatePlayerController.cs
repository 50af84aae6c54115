/*
 * Sizes the background texture to fill the screen in UIRoot units. The scale is activeHeight over
 * screen height, so a 2048 by 1536 screen with activeHeight 768 gives 1024 by 768.
 */
using UnityEngine;

public class CreatePlayerController: MonoBehaviour
{
	void Start(){

	    GameObject iZecBackground = GameObject.Find("IzecBackground");		
		UIRoot root = NGUITools.FindInParents<UIRoot>(gameObject);
		float scaleFactor = (float)root.activeHeight / Screen.height;
		int bgWidth = (int)Mathf.Ceil(Screen.width * scaleFactor);
		int bgHeight = (int)Mathf.Ceil(Screen.height * scaleFactor);
		iZecBackground.GetComponent<UITexture>().width = bgWidth;
		iZecBackground.GetComponent<UITexture>().height = bgHeight;
	}
	
	void Update(){		
	}	
}
