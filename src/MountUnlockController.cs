/*
 * Shows a mount unlock popup with a localized title, the mount's portrait and its upper-cased
 * name. Three seconds after updateScreenMount runs, it calls ViewController.startUnlockPopUp.
 */
using UnityEngine;
using WyrmTale;

public class MountUnlockController : MonoBehaviour {

	private Game game;
	private AudioController audioController;
	private CommonScreenObject commonScreenObject;

	void Awake () {
		game = GameObject.Find("Game").GetComponent<Game>();
		audioController = GameObject.Find("AudioController").GetComponent<AudioController>();
		commonScreenObject = GameObject.Find("CommonScreenObject").GetComponent<CommonScreenObject>();
	}
	
	// Use this for initialization
	void Start () {
		updateScreenText();
	}

	void Update () {

	}
	
	private void updateScreenText() {
		GameData gameData = game.getGameData();
		
		GameObject titleLabelGo = GameObject.Find("PopUpUnlockMountTitleLbl");
		UILabel titleLabelLabel = titleLabelGo.GetComponent<UILabel>();
		titleLabelLabel.text = gameData.getTextByRefId("UIText149");
	}

	/// <summary>
	/// Loads the portrait from Texture/MountPortrait/ using the mount's reference id, then
	/// schedules destroyScreen.
	/// </summary>
	public void updateScreenMount(Mount aMount) {
		
		GameObject mountImageGo = GameObject.Find("PopUpUnlockMountImage");
		UITexture mountImageTexture = mountImageGo.GetComponent<UITexture>();
		mountImageTexture.mainTexture = commonScreenObject.loadTexture("Texture/MountPortrait/" + aMount.getMountRefId());
		
		GameObject mountNameGo = GameObject.Find("PopUpUnlockMountNameLbl");
		UILabel mountNameLabel = mountNameGo.GetComponent<UILabel>();
		mountNameLabel.text = aMount.getMountName().ToUpper();
		
		Invoke("destroyScreen",3.0f);
	}
	
	/// <summary>
	/// Does not destroy this object itself; ViewController.startUnlockPopUp is called instead.
	/// </summary>
	private void destroyScreen() {
		ViewController viewController = GameObject.Find("ViewController").GetComponent<ViewController>();
		viewController.startUnlockPopUp();
	}
}
