/*
 * Fills the medal popup's six labels with localized text once its references are found, and
 * handles its two buttons. Both buttons play the button sound and destroy the popup through
 * ViewController. The mystery box button then also opens the item mall on its mystery box content.
 */
using UnityEngine;

public class MedalPopUpController : MonoBehaviour {

	private AudioController audioController;
	private Game game;
	private CommonScreenObject commonScreenObject;
	
	// Use this for initialization
	void Start () {
		audioController = GameObject.Find("AudioController").GetComponent<AudioController>();
		game = GameObject.Find("Game").GetComponent<Game>();
		commonScreenObject = GameObject.Find("CommonScreenObject").GetComponent<CommonScreenObject>();
		// Runs in Start, after game is assigned, because the texts come from its game data.
		updateScreenText();
	}

	void Update () {

	}
	
	/// <summary>
	/// Each label is found by its scene object name, so renaming an object in the scene breaks the
	/// lookup here.
	/// </summary>
	private void updateScreenText() {
		GameData gameData = game.getGameData();
		
		GameObject titleLabelGo = GameObject.Find("MedalPopUpTitleLbl");
		UILabel titleLabelLabel = titleLabelGo.GetComponent<UILabel>();
		titleLabelLabel.text = gameData.getTextByRefId("UIText161");
		
		GameObject title2LabelGo = GameObject.Find("MedalPopUpContentTitleLbl");
		UILabel title2LabelLabel = title2LabelGo.GetComponent<UILabel>();
		title2LabelLabel.text = gameData.getTextByRefId("UIText162");

		GameObject contentPhraseLabelGo = GameObject.Find("MedalPopUpContentPhraseLbl");
		UILabel contentPhraseLabelLabel = contentPhraseLabelGo.GetComponent<UILabel>();
		contentPhraseLabelLabel.text = gameData.getTextByRefId("UIText163");

		GameObject contentEventLabelGo = GameObject.Find("MedalPopUpContentEventLbl");
		UILabel contentEventLabelLabel = contentEventLabelGo.GetComponent<UILabel>();
		contentEventLabelLabel.text = gameData.getTextByRefId("UIText164");

		GameObject contentPhrase2LabelGo = GameObject.Find("MedalPopUpContentPhrase2Lbl");
		UILabel contentPhrase2LabelLabel = contentPhrase2LabelGo.GetComponent<UILabel>();
		contentPhrase2LabelLabel.text = gameData.getTextByRefId("UIText165");
		
		GameObject contentMysteryBoxLabelGo = GameObject.Find("MedalPopUpContentMysteryBoxLbl");
		UILabel contentMysteryBoxLabelLabel = contentMysteryBoxLabelGo.GetComponent<UILabel>();
		contentMysteryBoxLabelLabel.text = gameData.getTextByRefId("UIText166");
	}
	
	public void mysteryBoxClick() {
		CommonAPI.debug("mystery box click");
		audioController.playButtonAudio();

		ViewController viewController = GameObject.Find("ViewController").GetComponent<ViewController>();
		// The popup is destroyed before the mall opens, so the two are not shown together.
		viewController.destroyMedalPopUp();
		viewController.showItemMallPopup(MallContentType.MallContentTypeMysteryBox);
	}
	
	public void closeClick() {
		CommonAPI.debug("close click");
		audioController.playButtonAudio();

		ViewController viewController = GameObject.Find("ViewController").GetComponent<ViewController>();
		viewController.destroyMedalPopUp();
	}
}
