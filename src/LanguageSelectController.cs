using UnityEngine;

/// <summary>
/// Controller of the language choice shown on the first launch (Panel_LanguageSelect): the chosen
/// language becomes the game's language, then the player enters a nickname.
/// </summary>

public class LanguageSelectController : MonoBehaviour {

	public void changeLanguage(LanguageType aLanguageType){
		Constants.LANGUAGE = aLanguageType;
		ViewController viewController = GameObject.Find("ViewController").GetComponent<ViewController>();
		viewController.destroyLanguageSelectPopUp();
		viewController.startInputNamePopUp();
	}
}
