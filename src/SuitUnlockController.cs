/*
 * Fills the suit-unlock popup. Awake caches the Game, audio and common screen objects, and Start
 * sets the localized title. updateScreenSuit loads the given suit's texture and upper-cased name,
 * then schedules destroyScreen, which asks the ViewController to start the unlock popup three
 * seconds later. Because Awake runs before Start, the cached references are ready for both.
 */
using UnityEngine;

public class SuitUnlockController : MonoBehaviour {

    private Game game;
    private AudioController audioController;
    private CommonScreenObject commonScreenObject;
	// Use this for initialization
	void Awake () 
    {        
        game = GameObject.Find("Game").GetComponent<Game>();
        audioController = GameObject.Find("AudioController").GetComponent<AudioController>();
        commonScreenObject = GameObject.Find("CommonScreenObject").GetComponent<CommonScreenObject>();
    }
    void Start()
    {
        updateScreenText();
    }

	// Update is called once per frame
	void Update () {
	
	}
    
    private void updateScreenText()
    {
        GameData gameData = game.getGameData();
        GameObject SuitTitleGO = GameObject.Find("PopUpUnlockSuitTitleLbl");
        UILabel SuitTitleLbl = (UILabel)SuitTitleGO.GetComponent(typeof(UILabel));
        // The title comes from localized game text by reference id, not from a fixed string.
        SuitTitleLbl.text = gameData.getTextByRefId("UIText149");
    }

    public void updateScreenSuit(Suit aSuit)
    {
        GameObject SuitImageGO = GameObject.Find("PopUpUnlockSuitImage");
        UITexture SuitImageTxr = (UITexture)SuitImageGO.GetComponent(typeof(UITexture));
        // The texture path is "Texture/Suit/" followed by the suit's ref id, so each suit needs a
        // texture under that name.
        SuitImageTxr.mainTexture = commonScreenObject.loadTexture("Texture/Suit/" + aSuit.getSuitRefId());

        GameObject SuitNameGO = GameObject.Find("PopUpUnlockSuitNameLbl");
        UILabel SuitNameLbl = (UILabel)SuitNameGO.GetComponent(typeof(UILabel));
        SuitNameLbl.text = aSuit.getSuitName().ToUpper();

        // Invoke names the method by string, and each call to updateScreenSuit schedules one more
        // call.
        this.Invoke("destroyScreen", 3f);
    }


    private void destroyScreen()
    {
        // The ViewController is found by name at call time, not cached.
        ViewController viewController = GameObject.Find("ViewController").GetComponent<ViewController>();
        viewController.startUnlockPopUp();
    }

    
}
