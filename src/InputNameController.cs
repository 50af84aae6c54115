/*
 * Runs the name-entry popup. Awake caches the scene's shared controllers, and Start fills the
 * popup's labels and hooks a validator that turns typed characters to upper case. confirmClick
 * reads the input label, removes newlines, and accepts the name only if it is non-empty and made
 * of A–Z and 0–9. An accepted name goes to NetworkController.sendCreateNoFB and the popup closes.
 * A rejected name shows the "nickname06" text, but only when an AssetDownloadCSVReader object is
 * in the scene.
 */
using System.Text.RegularExpressions;
using System;
using UnityEngine;

public class InputNameController : MonoBehaviour
{
	private AudioController audioController;
	private CommonScreenObject commonScreenObject;
	private Game game;

	public InputNameController ()
	{
	}

	/// <summary>
	/// Each Find assumes the named object exists; if it is missing, Find returns null and the
	/// chained GetComponent call throws.
	/// </summary>
	private void Awake() {
		audioController = GameObject.Find("AudioController").GetComponent<AudioController>();
		commonScreenObject = GameObject.Find("CommonScreenObject").GetComponent<CommonScreenObject>();
		game = GameObject.Find("Game").GetComponent<Game>();
	}

	private void Start () {
		updateScreenText();
		GameObject gameObj = GameObject.Find("InputNameInputLbl");
		UIInput ilLbl = gameObj.GetComponent<UIInput>();
		// From here on, every character typed into the input passes through onValidate before it
		// is added.
		ilLbl.onValidate += new UIInput.OnValidate(onValidate);
	}
	private void Update () {

	}

	/// <summary>
	/// Returns the added character in upper case, for example 'a' becomes 'A', while digits pass
	/// unchanged, so typed letters reach the pattern check in confirmClick as A–Z.
	/// </summary>
	private char onValidate(string text, int charIndex, char addedChar) {
		return addedChar.ToString().ToUpper().ToCharArray()[0];
	}

	private void updateScreenText() {
		GameData gameData = game.getGameData();
		GameObject csvObj = GameObject.Find("AssetDownloadCSVReader");
		// If the CSV reader is present, it rewrites the texts under Panel_InputName itself.
		// Otherwise each label is filled from GameData by its reference id.
		if (csvObj != null) {
			csvObj.GetComponent<AssetDownloadCSVReader>().replaceTextInChildren(GameObject.Find("Panel_InputName"));
		} else {
			GameObject titleObj = GameObject.Find("InputNameTitleLbl");
			UILabel titleLbl = titleObj.GetComponent<UILabel>();
			titleLbl.text = gameData.getTextByRefId("nickname01");
			GameObject inputLblObj = GameObject.Find("InputNameInputLbl");
			UILabel inputLbl = inputLblObj.GetComponent<UILabel>();
			// confirmClick reads this same label, so if nothing is typed, this preset text is the
			// name that gets checked.
			inputLbl.text = gameData.getTextByRefId("nickname05");
			GameObject wordUsageLblObj = GameObject.Find("InputNameUsageLbl");
			UILabel wordUsageLbl = wordUsageLblObj.GetComponent<UILabel>();
			wordUsageLbl.text = gameData.getTextByRefId("nickname02");
			GameObject confirmLblObj = GameObject.Find("InputNameConfirmLbl");
			UILabel confirmLbl = confirmLblObj.GetComponent<UILabel>();
			confirmLbl.text = gameData.getTextByRefId("nickname03");
			GameObject noteLblObj = GameObject.Find("InputNameNoteLbl");
			UILabel noteLbl = noteLblObj.GetComponent<UILabel>();
			noteLbl.text = gameData.getTextByRefId("nickname04");
		}
	}

	public void confirmClick () {
		CommonAPI.debug("confirm click");
		audioController.playButtonAudio();
		GameObject gameObj = GameObject.Find("InputNameInputLbl");
		UILabel ilLbl = gameObj.GetComponent<UILabel>();
		string newName = ilLbl.text;
		// Newlines are stripped before the emptiness test, so input made only of "\n" counts as
		// empty.
		newName = newName.Replace("\n",string.Empty);
		if (newName != string.Empty) {
			// The name must be only upper-case ASCII letters and digits: "HERO7" passes, while
			// "HERO 7" or "HERO-7" fails. The `*` would allow an empty string, but that case is
			// already handled by the outer branch.
			Regex regexObj = new Regex(@"^[A-Z0-9]*$");
			if (regexObj.IsMatch(newName)) {
				NetworkController networkController = GameObject.Find("NetworkController").GetComponent<NetworkController>();
				networkController.sendCreateNoFB(newName);
				ViewController viewController = GameObject.Find("ViewController").GetComponent<ViewController>();
				// The popup is destroyed right after the request is sent, without waiting for any
				// reply.
				viewController.destroyInputNamePopUp();
			} else {
				GameObject csvObj = GameObject.Find("AssetDownloadCSVReader");
				// Without the CSV reader, a rejected name shows no message and the popup stays
				// open.
				if (csvObj != null) {
					AssetDownloadCSVReader csvReader = csvObj.GetComponent<AssetDownloadCSVReader>();
					ViewController viewController = GameObject.Find("ViewController").GetComponent<ViewController>();
					viewController.showGeneralPopup(GeneralPopupType.GeneralPopupTypeGeneral, csvReader.getText("nickname06"), null, 0);
				}
			}
		} else {
			GameObject csvObj = GameObject.Find("AssetDownloadCSVReader");
			if (csvObj != null) {
				AssetDownloadCSVReader csvReader = csvObj.GetComponent<AssetDownloadCSVReader>();
				ViewController viewController = GameObject.Find("ViewController").GetComponent<ViewController>();
				viewController.showGeneralPopup(GeneralPopupType.GeneralPopupTypeGeneral, csvReader.getText("nickname06"), null, 0);
			}
		}
	}
}
