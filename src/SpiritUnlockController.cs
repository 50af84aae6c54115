/*
 * Fills a spirit-unlock popup and closes it after a delay. Awake finds the shared objects, and
 * Start sets the congratulation text. updateScreenSpirit, called from outside with the unlocked
 * spirit, shows its image and a localized acquired message, then schedules a call to the view
 * controller three seconds later.
 */
using UnityEngine;

public class SpiritUnlockController : MonoBehaviour {
    //class member
    private Game game = null;
    private AudioController audioController = null;
    private CommonScreenObject commonScreenObject = null;

    //class method
    void Awake() {
        //init game object
        game = GameObject.Find("Game").GetComponent<Game>();
        audioController = GameObject.Find("AudioController").GetComponent<AudioController>();
        commonScreenObject = GameObject.Find("CommonScreenObject").GetComponent<CommonScreenObject>();

    }

    void Start() {
        // Runs after Awake, so game is already set when the text is read.
        updateScreenText();

    }

    void Update() {
    }

    private void updateScreenText() {
        GameData gameData = game.getGameData();

        //render the congratulation
        GameObject congratsLblObj = GameObject.Find("PopUpUnlockSpiritCongratulationLbl");
        UILabel congratsLbl = congratsLblObj.GetComponent<UILabel>();
        congratsLbl.text = gameData.getTextByRefId("inGameText109");
    }

    public void updateScreenSpirit(Spirit aSpirit) {
        GameData gameData = game.getGameData();

        //render the spirit image
        GameObject spriteObj = GameObject.Find("PopUpUnlockSpiritImage");
        UITexture texture = spriteObj.GetComponent<UITexture>();
        // Uses the full "Texture/Spirit/" image for the spirit, not the portrait set shown in the
        // selection grid.
        texture.mainTexture = commonScreenObject.loadTexture("Texture/Spirit/" + aSpirit.getSpiritRefId());

        //render the spirit unlocked name
        GameObject spiritUnlockedObj = GameObject.Find("PopUpUnlockSpiritAcquiredLbl");
        UILabel spiritUnlockedLabel = spiritUnlockedObj.GetComponent<UILabel>();

        string localText = gameData.getTextByRefId("inGameText151");

        localText = localText.Replace("[spiritName]", aSpirit.getSpiritName());

        // Any type outside the four keeps the literal "FIRE", which is not looked up as localized
        // text.
        string spiritType = "FIRE";
        switch (aSpirit.getGemType()) {
            case GemType.kGemTypeRed: spiritType = gameData.getTextByRefId("FIRE"); break;
            case GemType.kGemTypeGreen: spiritType = gameData.getTextByRefId("EARTH"); break;
            case GemType.kGemTypeBlue: spiritType = gameData.getTextByRefId("WATER"); break;
            case GemType.kGemTypeYellow: spiritType = gameData.getTextByRefId("WIND"); break;
            default: break;
        }

        // The element name is passed through encodeGemText with the gem type before it replaces
        // the [spiritType] placeholder.
        localText = localText.Replace("[spiritType]",
                        CommonAPI.encodeGemText(spiritType, aSpirit.getGemType()));
        spiritUnlockedLabel.text = localText;

        //invoke a function to remove the screen after 3 seconds
        Invoke("destroyScreen", 3f);
    }

    /// <summary>
    /// Called only by name through Invoke, so renaming it means the delayed call never finds it.
    /// </summary>
    private void destroyScreen() {
        ViewController viewController = GameObject.Find("ViewController").
                                            GetComponent<ViewController>();
        viewController.startUnlockPopUp();
    }
}
