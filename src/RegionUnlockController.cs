/*
 * Drives a suit-unlock popup. Awake resolves its scene objects and sets the title label from the
 * text table; updateScreenSuit then shows the suit's image and upper-cased name and hands control
 * back to ViewController after five seconds.
 */
using System;
using UnityEngine;

public class RegionUnlockController : MonoBehaviour {
	private Game game;
	private AudioController audioController;
    private CommonScreenObject commonScreenObject;
	
	public RegionUnlockController()
	{
		
	}
	
	// Use this for initialization
	void Awake ()
	{
		game = GameObject.Find("Game").GetComponent<Game>();
		audioController = GameObject.Find("AudioController").GetComponent<AudioController>();
        commonScreenObject = GameObject.Find("CommonScreenObject").GetComponent<CommonScreenObject>();
		updateScreenText();
	}
	
	// Update is called once per frame
	void Update ()
	{
	}
	
	private void updateScreenText()
	{
		GameData gameData = game.getGameData();

		GameObject childObject = GameObject.Find("PopUpUnlockSuitTitleLbl");
		UILabel childLabel = childObject.GetComponent<UILabel>();
		childLabel.text = gameData.getTextByRefId("UIText149");
	}
	
	public void updateScreenSuit(Suit aSuit)
	{
		GameObject imageObject = GameObject.Find("PopUpUnlockSuitImage");
		UITexture imageTexture = imageObject.GetComponent<UITexture>();
		// The texture path is "Texture/Suit/" followed by the suit's ref id.
		imageTexture.mainTexture = commonScreenObject.loadTexture("Texture/Suit/" + aSuit.getSuitRefId());	

		GameObject nameObject = GameObject.Find("PopUpUnlockSuitNameLbl");
		UILabel nameLabel = nameObject.GetComponent<UILabel>();
		nameLabel.text = aSuit.getSuitName().ToUpper();	
		
		// Invoke calls the method by name, so renaming destroyScreen breaks this without a compile
		// error.
		Invoke("destroyScreen", 5.0f);
	}
	
	private void destroyScreen()
	{
		ViewController viewController = GameObject.Find("ViewController").GetComponent<ViewController>();		
		viewController.startUnlockPopUp();
	}
}
