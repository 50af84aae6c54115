/*
 * Shows the player's medal, zel, shard and mana counts in a stats bar, toggles the inbox and
 * mystery-box exclamation sprites, and routes the bar's button clicks to popups or back
 * navigation. Start caches scene objects found by name, fills the labels once, then asks the
 * NetworkController for a stats notification. Other code can call updateScreenPlayerStats and the
 * public exclamation-mark methods later to refresh the bar, but they all rely on the game
 * reference cached in Start. Labels and sprites are looked up by object name on every refresh, so
 * renaming one in the scene breaks that refresh.
 */
using UnityEngine;

public class StatsController : MonoBehaviour {

    private AudioController audioController;
    private Game game;
    private CommonScreenObject commonScreenObject;
    private ViewController viewController;

    // Use this for initialization
    void Start () 
    {
        // GameObject.Find returns null when no object has that name, and GetComponent on it then
        // throws, so each of these four objects must exist before this screen starts.
        audioController = GameObject.Find("AudioController").GetComponent<AudioController>();
        game = GameObject.Find("Game").GetComponent<Game>();
        commonScreenObject = GameObject.Find("CommonScreenObject").GetComponent<CommonScreenObject>();
        viewController = GameObject.Find("ViewController").GetComponent<ViewController>();
        // The labels are filled before the notification request goes out, so they show the current
        // local values at once.
        updateScreenPlayerStats();
        // The NetworkController is only needed here, so it is looked up and used without being
        // cached.
        GameObject.Find("NetworkController").GetComponent<NetworkController>().sendPlayerStatsNotificationReq();
    }

    // Update is called once per frame
    void Update () {
    }

    public void updateScreenPlayerStats()
    {
        Player player = game.getPlayer();
        // A refresh always hides the inbox mark, while the mystery-box mark is recomputed from the
        // box count. A caller that wants the inbox mark shown must call
        // updateInboxExclaimationMark(true) after this.
        updateInboxExclaimation(false);
        updateMysteryBoxExclaimationMark();

        GameObject MedalGO = GameObject.Find("MedalLbl");
        UILabel MedalLB = (UILabel) MedalGO.GetComponent(typeof(UILabel));
        // Concatenating with an empty string turns the number into label text.
        MedalLB.text = "" + player.getMedal();

        GameObject ZelGO = GameObject.Find("ZelLbl");
        UILabel ZelLB = (UILabel) ZelGO.GetComponent(typeof(UILabel));
        ZelLB.text = "" + player.getZel();

        GameObject ShardGO = GameObject.Find("ShardLbl");
        UILabel ShardLB = (UILabel)ShardGO.GetComponent(typeof(UILabel));
        ShardLB.text = "" + player.getShard();

        GameObject ManaGO = GameObject.Find("ManaLbl");
        UILabel ManaLB = (UILabel)ManaGO.GetComponent(typeof(UILabel));
        // Mana is shown against the MANA_DEFAULT constant as its cap. For example, 7 mana with a
        // constant of 10 reads "7/10".
        ManaLB.text = "" + player.getMana() + "/" + game.getGameData().getConstant("MANA_DEFAULT");

        GameObject ManaRegenAndController = GameObject.Find("ManaRegenAndBackController");
        // The regen controller may be absent from the scene; its countdown is only reset when it
        // is found.
        if(ManaRegenAndController != null)
        {
            ManaRegenAndController.GetComponent<ManaRegenAndBackController>().resetCountDown();
        }

    }

    private void updateMysteryBoxExclaimation(bool aShow)
    {
        GameObject mysteryBoxGO = GameObject.Find("MysteryBoxExclaimation");
        UISprite mysteryBoxSprite = (UISprite)mysteryBoxGO.GetComponent(typeof(UISprite));
        // Setting alpha to 1 or 0 shows or hides the sprite while its object stays active, so Find
        // still locates it on later calls.
        if (aShow == true)
        {
            mysteryBoxSprite.alpha = 1f;
        }
        else
        {
            mysteryBoxSprite.alpha = 0f;
        }
    }

    private void updateInboxExclaimation(bool aShow)
    {
        GameObject inboxGO = GameObject.Find("InboxExclaimation");
        UISprite inboxSprite = (UISprite)inboxGO.GetComponent(typeof(UISprite));
        if (aShow == true)
        {
            inboxSprite.alpha = 1f;
        }
        else
        {
            inboxSprite.alpha = 0f;
        }
    }


    private void moveCustomizeInLeft()
    {
        viewController.moveCustomizeIntoScreenLeft();
        viewController.moveStageSelectOffScreen();
    }

    private void moveCustomizeInRight()
    {
        viewController.moveCustomizeIntoScreenRight();
        viewController.moveSpiritSelectOffScreen();
    }

    public void backClick()
    {
        // The three screen checks are independent ifs, not else-ifs, so every matching controller
        // present in the scene triggers its own branch.
        CommonAPI.debug("back click");
        audioController.playButtonAudio();

        GameObject customizeGO = GameObject.Find("CustomizeController");
        if (customizeGO != null)
        {
            viewController.destroyCustomize();
            viewController.destroyStats();
            viewController.startHomeScreen();
        }
        GameObject spiritSelectGO = GameObject.Find("SpiritSelectController");
        if (spiritSelectGO != null)
        {
            // Spirit select leads back to customize started with 1, which slides in from the
            // right. Stage select uses 0 and slides in from the left.
            viewController.startCustomize(1);
            // The 0.01 second Invoke moves the slide to a later frame, after startCustomize. The
            // method is named by string, so renaming moveCustomizeInRight silently breaks it.
            this.Invoke("moveCustomizeInRight", 0.01f);

        }
        GameObject stageSelectGO = GameObject.Find("StageSelectController");
        if (stageSelectGO != null)
        {
            viewController.startCustomize(0);
            this.Invoke("moveCustomizeInLeft", 0.01f);
        }
    }

    public void inboxClick()
    {
        CommonAPI.debug("inbox click");
        audioController.playButtonAudio();
        // This local shadows the cached viewController field and looks the ViewController up again
        // by name.
        ViewController viewController = GameObject.Find("ViewController").GetComponent<ViewController>();
        viewController.showInboxPopup();
    }
    public void mysteryBoxClick()
    {
        CommonAPI.debug("mystery box click");
        audioController.playButtonAudio();
        ViewController viewController = GameObject.Find("ViewController").GetComponent<ViewController>();
        viewController.showItemMallPopup(MallContentType.MallContentTypeMysteryBox);
    }
    public void medalClick()
    {
        CommonAPI.debug("medal click");
        audioController.playButtonAudio();
        ViewController viewController = GameObject.Find("ViewController").GetComponent<ViewController>();
        viewController.startMedalPopUp();
    }
    public void zelClick()
    {
        CommonAPI.debug("zel click");
        audioController.playButtonAudio();
        ViewController viewController = GameObject.Find("ViewController").GetComponent<ViewController>();
        viewController.showItemMallPopup(MallContentType.MallContentTypeZel);
    }
    public void shardClick()
    {
        CommonAPI.debug("shard click");
        audioController.playButtonAudio();
        ViewController viewController = GameObject.Find("ViewController").GetComponent<ViewController>();
        viewController.showItemMallPopup(MallContentType.MallContentTypeShard);
    }
    public void manaClick()
    {
        CommonAPI.debug("mana click");
        audioController.playButtonAudio();
        ViewController viewController = GameObject.Find("ViewController").GetComponent<ViewController>();
        viewController.showItemMallPopup(MallContentType.MallContentTypeMana);
    }


    public void updateMysteryBoxExclaimationMark()
    {
        // The mark shows when the player holds at least one mystery box. A count of 0 hides it and
        // 3 shows it.
        if(game.getPlayer().getTotalMysteryBox()>0)
        {
            updateMysteryBoxExclaimation(true);
        }
        else
        {
            updateMysteryBoxExclaimation(false);
        }
        
    }
    /// <summary>
    /// This overload sets the mark directly from aShow and ignores the box count.
    /// </summary>
    public void updateMysteryBoxExclaimationMark(bool aShow)
    {
        updateMysteryBoxExclaimation(aShow);

    }
    public void updateInboxExclaimationMark(bool aShow)
    {
        updateInboxExclaimation(aShow);

    }
}
