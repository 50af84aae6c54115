/*
 * Runs the in-battle pause flow. A top-right pause button opens a pause menu that halts the battle
 * and the vines, and that menu can open a confirmation popup for restarting or leaving to area
 * selection. Fields carry state between steps: pauseEnabled follows the pause button and decides
 * whether the menu may open or close, and popupState records which confirmation is showing so the
 * shared yes and no handlers know what to do. UI objects are found by name in the scene, so each
 * prefab must exist before the methods that look it up run. The menu's music and sound toggles are
 * saved to PlayerPrefs.
 */
using System.Collections.Generic;
using UnityEngine;

public class BattlePauseController: MonoBehaviour
{
    private Game game;
    private CommonScreenObject commonScreenObject;
    private ViewController viewController;
    /// <summary>
    /// Gate for enabling the pause button: while it is false, setPauseButtonState can turn the
    /// button off but never on.
    /// </summary>
    private bool pauseAllowed;
    /// <summary>
    /// Follows the button's enabled state as setPauseButtonState sets it; pauseButtonClick acts
    /// only while it is true and dismissPauseMenu only while it is false.
    /// </summary>
    private bool pauseEnabled;
    /// <summary>
    /// Looked up lazily by name in setPauseButtonState, because the button lives inside the prefab
    /// created in Start.
    /// </summary>
    private UIButton pauseButton;
    /// <summary>
    /// Holds "RESTART" or "AREA_SELECT" while a confirmation popup is up and is empty before the
    /// first one; closing a popup does not clear it.
    /// </summary>
    private string popupState;
    private AudioController audioController;
    private GameObject musicOnButton;
    private GameObject musicOffButton;
    private GameObject soundOnButton;
    private GameObject soundOffButton;
    /// <summary>
    /// Saved preferences: any value below 1 counts as off, and turnMusic and turnSound write 1 or
    /// -1.
    /// </summary>
    private int  musicOnOff;
    private int soundOnOff;

    private void Start() {
        game = GameObject.Find("Game").GetComponent<Game>();
        commonScreenObject = GameObject.Find("CommonScreenObject").GetComponent<CommonScreenObject>();
        viewController = GameObject.Find("ViewController").GetComponent<ViewController>();
        audioController = GameObject.Find("AudioController").GetComponent<AudioController>();
        // The created object is kept only in this local; the UIButton field is found later by its
        // child's name.
        GameObject pauseButton = commonScreenObject.createPrefab(GameObject.Find("Anchor_topRight"), "Panel_BattlePauseButton", "Prefab/Battle/Panel_BattlePauseButton", Vector3.zero, Vector3.one);
        // Turning off goes through even though pauseAllowed is still false, so the button starts
        // greyed out until setPauseButtonAllowEnable(true) and a later setPauseButtonState(true).
        setPauseButtonState(false);
        popupState = string.Empty;
    }

    public void destroyAllPrefab() {
        commonScreenObject.destroyPrefabImmediate(GameObject.Find("Panel_BattlePauseButton"));
    }

    /// <summary>
    /// Blocking first forces the button off and then stores the flag. Allowing only stores the flag
    /// and leaves the button as it is, so a caller must then call setPauseButtonState(true) to make
    /// it clickable.
    /// </summary>
    public void setPauseButtonAllowEnable(bool isAllowed) {
        if (!isAllowed) {
            setPauseButtonState(false);
        }
        pauseAllowed = isAllowed;
    }

    /// <summary>
    /// Changes the button only when the requested state differs from its current enabled flag.
    /// Turning off always goes through, but turning on needs pauseAllowed: with pauseAllowed false,
    /// a call with true changes nothing and pauseEnabled stays false. If the button can't be found
    /// yet, nothing changes at all.
    /// </summary>
    public void setPauseButtonState(bool state) {
        if (pauseButton == null) {
            GameObject buttonObj = GameObject.Find("button_battlePause");
            if (buttonObj != null) {
                pauseButton = buttonObj.GetComponent<UIButton>();
            }
        }
        if (pauseButton != null && pauseButton.enabled != state) {
            if (pauseAllowed || !state) {
                pauseEnabled = state;
                pauseButton.enabled = pauseEnabled;
                pauseButton.UpdateColor(pauseEnabled, true);
            }
        }
    }
    
    /// <summary>
    /// Syncs the menu's toggle buttons to the saved preferences, with a default of 1 (on) when
    /// nothing is saved. The buttons are found by name, so this must run after the pause menu
    /// exists. Music is applied with buttonPressed false, so opening the menu neither starts nor
    /// stops the background track.
    /// </summary>
    private void setInitialSoundState() {
        musicOnOff = PlayerPrefs.GetInt("musicOnOff", 1);
        musicOnButton = GameObject.Find("musicOnButton");
        musicOffButton = GameObject.Find("musicOffButton");
        
        soundOnOff = PlayerPrefs.GetInt("soundOnOff", 1);
        soundOnButton = GameObject.Find("soundOnButton");
        soundOffButton = GameObject.Find("soundOffButton");

        if (musicOnOff < 1) {
            turnMusic(false, false);
        } else if (musicOnOff >= 1) {
            turnMusic(true, false);
        }
        if (soundOnOff < 1) {
            turnSound(false);
        } else if (soundOnOff >= 1) {
            turnSound(true);
        }
    }
    
    /// <summary>
    /// Each pair works as a radio toggle. The button for the current state is disabled and its
    /// label greyed, and the opposite button is enabled so it can be pressed. The choice is saved
    /// as 1 or -1, and background music is started or stopped only when buttonPressed is true, that
    /// is, from a click.
    /// </summary>
    private void turnMusic(bool isOn, bool buttonPressed = true) {
        musicOnButton.GetComponent<UIButton>().isEnabled = !isOn;
        musicOnButton.GetComponent<UIButton>().UpdateColor(!isOn, true);
        musicOffButton.GetComponent<UIButton>().isEnabled = isOn;
        musicOffButton.GetComponent<UIButton>().UpdateColor(isOn, true);
        if (isOn) {
            PlayerPrefs.SetInt("musicOnOff", 1);
            musicOnButton.GetComponentInChildren<UILabel>().color = Color.grey;
            musicOffButton.GetComponentInChildren<UILabel>().color = Color.white;
            if (buttonPressed) { 
                audioController.playBGMAudio();
            }
        } else {
            PlayerPrefs.SetInt("musicOnOff", -1);
            musicOnButton.GetComponentInChildren<UILabel>().color = Color.white;
            musicOffButton.GetComponentInChildren<UILabel>().color = Color.grey;
            if (buttonPressed) {
                audioController.stopBGMAudio();
            }
        }
    }
    
    /// <summary>
    /// Same toggle and saving as turnMusic, but it plays or stops no audio; the saved value is the
    /// only record of the setting here.
    /// </summary>
    private void turnSound(bool isOn) {
        soundOnButton.GetComponent<UIButton>().isEnabled = !isOn;
        soundOnButton.GetComponent<UIButton>().UpdateColor(!isOn, true);
        soundOffButton.GetComponent<UIButton>().isEnabled = isOn;
        soundOffButton.GetComponent<UIButton>().UpdateColor(isOn, true);
        if (isOn) {
            PlayerPrefs.SetInt("soundOnOff", 1);
            soundOnButton.GetComponentInChildren<UILabel>().color = Color.grey;
            soundOffButton.GetComponentInChildren<UILabel>().color = Color.white;  
        } else {
            PlayerPrefs.SetInt("soundOnOff", -1);
            soundOnButton.GetComponentInChildren<UILabel>().color = Color.white;
            soundOffButton.GetComponentInChildren<UILabel>().color = Color.grey; 
        }
    }
    
    public void musicOffClick() {
        audioController.playButtonAudio();
        turnMusic(false);
    }
    
    public void musicOnClick() {
        audioController.playButtonAudio();
        turnMusic(true);
    }
       
    public void soundOffClick() {
        turnSound(false);
    }
    
    public void soundOnClick() {
        audioController.playButtonAudio();
        turnSound(true);
    }

    /// <summary>
    /// Opens the restart confirmation. The popup is created off-screen at y 800 and slides to y 0
    /// over 0.4 seconds. Its clicks stay off until the tween calls allowPausePopupClick on this
    /// object, so it can't be tapped mid-slide. At z -300 it sits in front of the pause menu at z
    /// -200, whose clicks are switched off so only the popup responds.
    /// </summary>
    public void restartBattleClick() {
        audioController.playButtonAudio();

        GameObject pausePopup = commonScreenObject.createPrefab(GameObject.Find("Anchor_centre"),
                                                                    "Panel_PausePopup",
                                                                    "Prefab/Battle/Panel_PausePopup",
                                                                    new Vector3(0,800,-300), Vector3.one);
        commonScreenObject.tweenPosition(pausePopup.GetComponent<TweenPosition>(), new Vector3(0,800,-300), new Vector3(0,0,-300), 0.4f, gameObject, "allowPausePopupClick");
        commonScreenObject.enableClick(pausePopup, false);
		UILabel[] childLabels = pausePopup.GetComponentsInChildren<UILabel>();	
		// Fills the popup's text by label name; labels with other names keep their prefab text.
		foreach(UILabel lbl in childLabels){	
            switch (lbl.gameObject.name) {
                case "pausePopupText":
                    lbl.text = game.getGameData().getTextByRefId("inGameTextPopup03");
                    break;
                case "pauseLabel_no":
                    lbl.text = game.getGameData().getTextByRefId("UIText121");
                    break;
                case "pauseLabel_yes":
                    lbl.text = game.getGameData().getTextByRefId("UIText122");
                    break;                
            }
		}
        // Tells popupClickYes and popupClickNo which action this popup confirms.
        popupState = "RESTART";
        commonScreenObject.enableClick(GameObject.Find("Panel_BattlePauseMenu"), false);
    }
    
    /// <summary>
    /// Same popup as restartBattleClick with the area-select wording. It does nothing until the
    /// tutorial is complete; pauseButtonClick also disables this button during the tutorial.
    /// </summary>
    public void areaSelectClick() {
        if (game.getPlayer().getTutorialStatus() != TutorialStatus.kTutorialStatusComplete) {
            return;
        }
        audioController.playButtonAudio();
        GameObject pausePopup = commonScreenObject.createPrefab(GameObject.Find("Anchor_centre"),
                                                                    "Panel_PausePopup",
                                                                    "Prefab/Battle/Panel_PausePopup",
                                                                    new Vector3(0,800,-300), Vector3.one);
        commonScreenObject.tweenPosition(pausePopup.GetComponent<TweenPosition>(), new Vector3(0,800,-300), new Vector3(0,0,-300), 0.4f, gameObject, "allowPausePopupClick");
        commonScreenObject.enableClick(pausePopup, false);
		UILabel[] childLabels = pausePopup.GetComponentsInChildren<UILabel>();	
		foreach(UILabel lbl in childLabels){	
            switch (lbl.gameObject.name) {
                case "pausePopupText":
                    lbl.text = game.getGameData().getTextByRefId("inGameTextPopup02");
                    break;
                case "pauseLabel_no":
                    lbl.text = game.getGameData().getTextByRefId("UIText121");
                    break;
                case "pauseLabel_yes":
                    lbl.text = game.getGameData().getTextByRefId("UIText122");
                    break;                
            }
		}
        popupState = "AREA_SELECT";
        commonScreenObject.enableClick(GameObject.Find("Panel_BattlePauseMenu"), false);
    }
    
    /// <summary>
    /// Both known states close the popup and hand clicks back to the pause menu. With an empty or
    /// any other popupState, only the click sound plays.
    /// </summary>
    public void popupClickNo() {
        audioController.playButtonAudio();
        switch (popupState) {
            case "AREA_SELECT":
                dismissPausePopup(true);
                break;            
            case "RESTART":
                dismissPausePopup(true);
                break;
        }
    }
    
    /// <summary>
    /// Carries out the confirmed action. Area select clears the player's power-ups, closes the
    /// popup and starts the customize loading screen. Restart closes the popup and calls the
    /// network controller's useManaAndPowerUp with an empty power-up list.
    /// </summary>
    public void popupClickYes() {
        audioController.playButtonAudio();
        switch (popupState) {
            case "AREA_SELECT":
                game.getPlayer().clearPowerUp();
                dismissPausePopup(true);
                GameObject.Find("ViewController").GetComponent<ViewController>().startLoading(LoadingType.kLoadingTypeCustomize);
                break;            
            case "RESTART":
                dismissPausePopup(true);
                NetworkController networkController = GameObject.Find("NetworkController").GetComponent<NetworkController>();
                networkController.useManaAndPowerUp(new List<PowerUp>());
                break;
        }
    }
    
    /// <summary>
    /// Tween-finished callback named in restartBattleClick and areaSelectClick; the null check
    /// covers a popup that is gone by then.
    /// </summary>
    public void allowPausePopupClick() {
        GameObject pausePopup = GameObject.Find("Panel_PausePopup");
        if (pausePopup != null) {
            commonScreenObject.enableClick(pausePopup, true);
        }
    }
    
    /// <summary>
    /// Slides the popup from wherever it is back up to y 800 over 0.4 seconds, with no callback,
    /// and blocks its clicks. With returnToPause true, the pause menu takes clicks again.
    /// </summary>
    public void dismissPausePopup(bool returnToPause) {
        GameObject pausePopup = GameObject.Find("Panel_PausePopup");
        if(pausePopup != null) {
            commonScreenObject.tweenPosition(pausePopup.GetComponent<TweenPosition>(), pausePopup.transform.localPosition, new Vector3(0, 800, -300), 0.4f, null, string.Empty);
            commonScreenObject.enableClick(pausePopup, false);
        }
        
        if (returnToPause) {
            commonScreenObject.enableClick(GameObject.Find("Panel_BattlePauseMenu"), true);
        }
    }

    /// <summary>
    /// Opens the pause menu, but only while pauseEnabled is true. It builds the menu at z -200 and
    /// fills its labels. It then fades the backdrop from alpha 0 to 0.6 over 0.3 seconds and slides
    /// the menu to the anchor centre over 0.2 seconds. Finally it pauses the battle and the vines
    /// if those objects exist.
    /// </summary>
    public void pauseButtonClick() {
        if (pauseEnabled) {
            GameObject bc = GameObject.Find("BattleController");

            audioController.playButtonAudio();
            
            GameObject pauseMenu = commonScreenObject.createPrefab(GameObject.Find("Anchor_centre"),
                                                                                     "Panel_BattlePauseMenu",
                                                                                     "Prefab/Battle/Panel_BattlePauseMenu",
                                                                                     new Vector3(0,0,-200),
                                                                        Vector3.one);
            // The music and sound labels share the same on and off text ids; labels not listed
            // keep their prefab text.
            UILabel[] childLabels = pauseMenu.GetComponentsInChildren<UILabel>();   
            foreach(UILabel lbl in childLabels){    
                switch (lbl.gameObject.name) {
                    case "quest_description":
                        lbl.text = game.getPlayer().getAreaQuest().getQuestDescription();
                        break;                    
                    case "quest_header":
                        lbl.text = game.getGameData().getTextByRefId("inGameText154");
                        break;                    
                    
                    case "pauseMenu_titleLabel":
                        lbl.text = game.getGameData().getTextByRefId("UIText140");
                        break;                    
                    case "resume_label":
                        lbl.text = game.getGameData().getTextByRefId("inGameText155");
                        break;                    
                    case "restart_label":
                        lbl.text = game.getGameData().getTextByRefId("inGameText156");
                        break;                    
                    case "areaSelect_label":
                        lbl.text = game.getGameData().getTextByRefId("inGameText157");
                        break;                    
                        
                    case "music_on":
                        lbl.text = game.getGameData().getTextByRefId("UIText130");
                        break;                    
                    case "music_off":
                        lbl.text = game.getGameData().getTextByRefId("UIText131");
                        break;                    
                    case "sound_on":
                        lbl.text = game.getGameData().getTextByRefId("UIText130");
                        break;                    
                    case "sound_off":
                        lbl.text = game.getGameData().getTextByRefId("UIText131");
                        break;                    
                }
            }
    
            TweenAlpha seeThroughTA = pauseMenu.GetComponentInChildren<TweenAlpha>();
            commonScreenObject.tweenAlpha(seeThroughTA, 0.0f, 0.6f, 0.3f, null, string.Empty);
            TweenPosition slidingMenuTP = pauseMenu.GetComponentInChildren<TweenPosition>();
            commonScreenObject.tweenPosition(slidingMenuTP, slidingMenuTP.gameObject.transform.localPosition, Vector3.zero, 0.2f, null, string.Empty);

            if (bc != null) {
                bc.GetComponent<BattleController>().pauseBattle(true);
            }
            // tutorial disable area select
            if (game.getPlayer().getTutorialStatus() != TutorialStatus.kTutorialStatusComplete) {
                // Found by name, so it relies on the menu created above.
                UIButton areaSelectButton = GameObject.Find("pauseButton_areaSelect").GetComponent<UIButton>();
                areaSelectButton.enabled = false;
                areaSelectButton.UpdateColor(false, true);
            }
            
            GameObject battleVineController = GameObject.Find("BattleVineController");
            if (battleVineController != null) {
                battleVineController.GetComponent<BattleVineController>().pauseVines();
            }            
            
            // Turning the button off sets pauseEnabled to false, which blocks opening a second
            // menu and lets dismissPauseMenu run.
            setPauseButtonState(false);
            // Runs last because the toggle buttons it finds by name exist only once the menu has
            // been created.
            setInitialSoundState();
        }
    }
    
    /// <summary>
    /// Closes the menu, but only while pauseEnabled is false, mirroring pauseButtonClick. It
    /// reverses the tweens (alpha 0.6 to 0, slide up to y 1000) and resumes the battle and the
    /// vines. It then turns the pause button back on, which works only while pauseAllowed is true.
    /// </summary>
    public void dismissPauseMenu() {
        if (!pauseEnabled) {
            GameObject pauseMenu = GameObject.Find("Panel_BattlePauseMenu");

            TweenAlpha seeThroughTA = pauseMenu.GetComponentInChildren<TweenAlpha>();
            commonScreenObject.tweenAlpha(seeThroughTA, 0.6f, 0f, 0.3f, null, string.Empty);
            TweenPosition slidingMenuTP = pauseMenu.GetComponentInChildren<TweenPosition>();
            commonScreenObject.tweenPosition(slidingMenuTP, slidingMenuTP.gameObject.transform.localPosition, new Vector3(0,1000,0), 0.2f, null, string.Empty);
            
            GameObject battleController = GameObject.Find("BattleController");
            if (battleController != null) {
                battleController.GetComponent<BattleController>().unpauseBattle();
            }
            
            GameObject battleVineController = GameObject.Find("BattleVineController");
            if (battleVineController != null) {
                battleVineController.GetComponent<BattleVineController>().unpauseVines();
            }   
            
            setPauseButtonState(true);
            // Destroyed after 1 second, longer than the 0.3 and 0.2 second tweens, so the exit
            // animation finishes first.
            commonScreenObject.destroyPrefabDelay(pauseMenu, 1f);
        }
    }
}
