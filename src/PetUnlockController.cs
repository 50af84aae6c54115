/*
 * Fills the unlock-pet popup. Awake caches the scene's controllers, and Start sets the localized
 * title. updateScreenPet then shows a given pet's texture and upper-cased name, and three seconds
 * later passes control to ViewController.startUnlockPopUp.
 */
using System;
using UnityEngine;

public class PetUnlockController : MonoBehaviour
{
	Game game;
	AudioController audioController;
	CommonScreenObject commonScreenObject;
	
	// Use this for initialization
	void Awake ()
	{
		game 					= GameObject.Find("Game").GetComponent<Game>();
		
		audioController			= GameObject.Find("AudioController").GetComponent<AudioController>();
		commonScreenObject		= GameObject.Find("CommonScreenObject").GetComponent<CommonScreenObject>();
	}
		
	void Start()
	{
		updateScreenText();
	}
	
	// Update is called once per frame
	void Update ()
	{
		
	}
	
	void updateScreenText()
	{
		GameData gameData = game.getGameData();
		
		GameObject popUpUnlockPetTitleLblObj	= GameObject.Find("PopUpUnlockPetTitleLbl");
		UILabel	popUpUnlockPetTitleLbl			= popUpUnlockPetTitleLblObj.GetComponent<UILabel>();
		popUpUnlockPetTitleLbl.text				= gameData.getTextByRefId("UIText149");
	}
	
	public void updateScreenPet(Pet aPet)
	{
		GameObject popUpUnlockPetImageObj	= GameObject.Find("PopUpUnlockPetImage");
		UITexture popUpUnlockPetImage		= popUpUnlockPetImageObj.GetComponent<UITexture>();
		// The texture path is built from the pet's ref id; a ref id "P1" gives "Texture/Pet/P1".
		popUpUnlockPetImage.mainTexture		= commonScreenObject.loadTexture("Texture/Pet/" + aPet.getPetRefId());
		
		GameObject popUpUnlockPetNameLblObj	= GameObject.Find("PopUpUnlockPetNameLbl");
        UILabel	popUpUnlockPetNameLbl		= popUpUnlockPetNameLblObj.GetComponent<UILabel>();
        popUpUnlockPetNameLbl.text			= aPet.getPetName().ToUpper();
		
		// Invoke looks up the method by its name string, so renaming destroyScreen stops the timer
		// without a compile error; each call to updateScreenPet schedules one more callback.
		this.Invoke("destroyScreen", 3.0f);
	}
	
	private void destroyScreen()
	{
		ViewController viewController		= GameObject.Find("ViewController").GetComponent<ViewController>();
		// Removing or replacing the popup is left to ViewController; this method destroys nothing
		// itself.
		viewController.startUnlockPopUp();	
	}
}
