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
		GameObject childObject = GameObject.Find("PopUpUnlockSuitImage");
		UITexture childLabel = childObject.GetComponent<UITexture>();
		childLabel.mainTexture = commonScreenObject.loadTexture("Texture/Suit/" + aSuit.getSuitRefId());	

		GameObject childObject2 = GameObject.Find("PopUpUnlockSuitNameLbl");
		UILabel childLabel2 = childObject2.GetComponent<UILabel>();
		childLabel2.text = aSuit.getSuitName().ToUpper();	
		
		Invoke("destroyScreen", 5.0f);
	}
	
	private void destroyScreen()
	{
		ViewController viewController = GameObject.Find("ViewController").GetComponent<ViewController>();		
		viewController.startUnlockPopUp();
	}
}
