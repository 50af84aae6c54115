// After the battle: the result screen (victory, defeat, retry, leave), quest rewards and unlock pop-ups,
// the story dialogues around a quest, and the first-run tutorial.
using Newtonsoft.Json.Linq;
using UnityEngine;
using Xunit;

public class ResultTests
{
	// a won battle of aArea's main quest, the story after it skipped, as the result screen starts
	private static void winBattle(Play aPlay, string aArea = "MissionArea0")
	{
		aPlay.startBattle(aArea);
		aPlay.win();
		aPlay.wait(2f);
		// The story after the battle is skipped only when it shows, so battles without one pass
		// through too.
		if (aPlay.shows("Panel_Dialogue"))
			aPlay.click("DialogueSkipButton");
	}

	// the first quest won, its result screen's pop-ups closed
	private static void winQuest(Play aPlay)
	{
		winBattle(aPlay);
		// Eight seconds bring up the quest reward pop-up; the four after its OK let any unlock
		// pop-up close itself.
		aPlay.wait(8f);
		aPlay.click("PopUpCompleteQuestOkButton");
		aPlay.wait(4f);
	}

	private static int bombs(Play aPlay) { return aPlay.data.getPowerUpByRefId("201").getQuantity(); }

	private static void clicks(Play aPlay, params string[] aNames)
	{
		foreach (string name in aNames)
			aPlay.click(name);
	}

	// taps every cell of the board in turn until the game moves on to a story dialogue
	private static void tapGemsUntilDialogue(Play aPlay)
	{
		// Gem0 to Gem49 are tapped in turn: at most 400 taps of 0.2 seconds, 80 seconds in all,
		// each cell tapped up to 8 times; missing cells are skipped.
		for (int i = 0; i < 400 && !aPlay.shows("Panel_Dialogue"); i++)
		{
			GameObject gem = GameObject.Find("Gem" + i % 50);
			if (gem != null)
				Engine.click(gem);
			Engine.run(0.2f);
		}
		aPlay.wait(1f);
	}

	[Fact]
	public void victoryShowsScoreStarAndLeaderboardThenContinueGoesBackToPreparation()
	{
		using (Play play = Play.pastTutorial())
		{
			play.click("button_play");
			winBattle(play);
			play.wait(2f);
			Assert.Equal("AREA 1-1", play.text("ResultAreaLbl"));
			// Continue takes no touch until the quest reward pop-up is closed.
			Assert.False(Engine.click(GameObject.Find("ResultContinueButton")));
			Assert.Equal("results_win_star", GameObject.Find("ResultProgressStarStar").GetComponent<UISprite>().spriteName);
			play.wait(6f);
			// The expected score comes from the same calculation the result screen uses, so the
			// test checks what is shown, not the formula.
			int score = CommonAPI.calculateStageScore(play.player.getPlayerTempPuzzleDamage(), play.player.getAreaQuest().getTotalCreatureHP(), play.player.getActionScore());
			Assert.Equal(score.ToString(), play.text("ResultScoreScoreLbl"));
			Assert.Equal("PLAYER1", play.text("ResultLeaderBoardItem0/LeaderBoardItemNameLbl"));
			Assert.Equal(score.ToString(), play.text("ResultLeaderBoardItem0/LeaderBoardItemScoreLbl"));
			Assert.Equal("1", play.text("ResultLeaderBoardItem0/LeaderBoardItemRankLbl"));
			Assert.Equal("LUNA", play.text("ResultLeaderBoardItem1/LeaderBoardItemNameLbl"));
			Assert.Equal("500", play.text("PopUpCompleteQuestQuantityLbl"));
			play.click("PopUpCompleteQuestOkButton");
			play.wait(1f);
			Assert.True(GameObject.Find("ResultContinueBg").GetComponent<UITexture>().enabled);
			play.click("ResultContinueButton");
			play.wait(1f);
			Assert.True(play.shows("Panel_CustomizeCategory"));
			Assert.False(play.shows("Panel_Result"));
			play.click("CustomizeNextButton");
			Assert.Equal("1/5", play.text("MissionStarYellowLbl"));
		}
	}

	// J18: the first clear of Sharp Eye, the accuracy quest of 1-1, gives a promo code; the second does not
	[Fact]
	public void promoCodeQuestShowsTheServersCodeToMailAndItsSite()
	{
		// Quest 1001003 is unlocked on the server so its sub-quest can be chosen from the stage
		// select.
		using (Play play = Play.pastTutorial(p => { foreach (JObject quest in p["quests"]) if ((string)quest["refID"] == "1001003") quest["status"] = "UNLOCK"; }))
		{
			play.click("button_play");
			clicks(play, "CustomizeNextButton", "MissionArea0", "MissionQuestSub2", "MissionDetailPlayBg");
			play.wait(7f);
			play.win();
			play.wait(10f);
			play.click("PopUpCompleteQuestOkButton");
			play.wait(2f);
			// Substring throws if the label is shorter than its "Code: " prefix.
			string code = play.text("CardnoLabel").Substring("Code: ".Length);
			Assert.StartsWith("SH", code);
			Assert.Matches("^PIN: [0-9]{4}$", play.text("PINnoLabel"));
			play.click("button_sendEmail");
			// The last opened URL is the one the button just opened.
			Assert.Contains(code, Engine.openedUrls[Engine.openedUrls.Count - 1]);
			Assert.StartsWith("mailto:", Engine.openedUrls[Engine.openedUrls.Count - 1]);
			play.click("button_websiteLink");
			Assert.Equal(play.data.getConstant("THAI_PROMO_WEB_URL"), Engine.openedUrls[Engine.openedUrls.Count - 1]);
			play.click("button_dismiss");
			Assert.False(play.shows("Panel_PromoCodePopup"));
			play.click("ResultContinueButton");
			clicks(play, "CustomizeNextButton", "MissionArea0", "MissionQuestSub2", "MissionDetailPlayBg");
			play.wait(7f);
			play.win();
			// The second clear of the same quest must bring no promo pop-up.
			play.wait(12f);
			Assert.False(play.shows("Panel_PromoCodePopup"));
		}
	}

	[Fact]
	public void lostStageRetriesWithBombsThenWithManaAndIsRefusedWithoutEither()
	{
		using (Play play = Play.pastTutorial())
		{
			play.click("button_play");
			play.startBattle();
			Assert.True(play.shows("BattleController"));
			Assert.Equal(4, play.player.getMana());
			play.lose();
			Assert.Equal("DEFEATED", play.text("ResultLoseLbl"));
			// One bomb is needed for the first retry; it takes the bomb and leaves the 4 mana
			// alone.
			Assert.Equal("1", play.text("ResultLoseRetryBombCounterLbl"));
			play.click("ResultLoseRetryBombButton");
			play.wait(2f);
			Assert.True(play.shows("BattleController"));
			Assert.Equal(0, bombs(play));
			Assert.Equal(4, play.player.getMana());

			play.lose();
			// The second retry asks for 2 bombs and there are none, so it is refused.
			Assert.Equal("2", play.text("ResultLoseRetryBombCounterLbl"));
			play.click("ResultLoseRetryBombButton");
			Assert.Equal("You do not have enough power-ups.", play.text("textGeneral"));
			play.click("button_ok");
			// Each mana retry costs one: 4 mana allows four retries, down to 0.
			for (int mana = 3; mana >= 0; mana--)
			{
				play.click("ResultLoseRetryManaButton");
				play.wait(2f);
				Assert.Equal(mana, play.player.getMana());
				play.lose();
			}
			// With 0 mana the retry is refused and the lose screen stays.
			play.click("ResultLoseRetryManaButton");
			Assert.Equal("You do not have enough mana.", play.text("textGeneral"));
			Assert.True(play.shows("Panel_ResultLose"));
		}
	}

	[Fact]
	public void leavingALostStageGoesBackToPreparation()
	{
		using (Play play = Play.pastTutorial())
		{
			play.click("button_play");
			play.startBattle();
			play.lose();
			play.click("ResultLoseBackButton");
			play.wait(1f);
			Assert.True(play.shows("Panel_CustomizeCategory"));
			Assert.False(play.shows("Panel_Result"));
			// Leaving a lost stage counts no defeat.
			Assert.Equal(0, play.player.getDefeated());
		}
	}

	[Fact]
	public void questRewardAndEachUnlockShowInTurn()
	{
		using (Play play = Play.pastTutorial())
		{
			play.click("button_play");
			winQuest(play);
			play.click("ResultContinueButton");
			play.wait(1f);
			winBattle(play, "MissionArea1");
			play.wait(8f);
			Assert.Equal("Defeat every creature in the woods.", play.text("PopUpCompleteQuestObjectiveLbl"));
			// The second area's quest gives 10, and its spirit unlock waits until the reward
			// pop-up is closed.
			Assert.Equal("10", play.text("PopUpCompleteQuestQuantityLbl"));
			Assert.False(play.shows("Panel_PopUpUnlockSpirit"));
			play.click("PopUpCompleteQuestOkButton");
			play.wait(1f);
			Assert.Contains("BLAZE", play.text("PopUpUnlockSpiritAcquiredLbl").ToUpper());
			// Continue stays disabled while the unlock pop-up is shown and comes back once it
			// closes itself.
			Assert.False(GameObject.Find("ResultContinueBg").GetComponent<UITexture>().enabled);
			play.wait(4f);
			Assert.False(play.shows("Panel_PopUpUnlockSpirit"));
			Assert.True(GameObject.Find("ResultContinueBg").GetComponent<UITexture>().enabled);
			Assert.NotEqual("", play.data.getSpiritByRefId("1002").getSpiritId());
		}
	}

	[Fact]
	public void aQuestRewardComesWithTheFirstClearOnly()
	{
		using (Play play = Play.pastTutorial())
		{
			play.click("button_play");
			winQuest(play);
			int zel = play.player.getZel();
			play.click("ResultContinueButton");
			play.wait(1f);
			winBattle(play);
			play.wait(10f);
			Assert.False(play.shows("Panel_PopUpCompleteQuest"));
			Assert.True(GameObject.Find("ResultContinueBg").GetComponent<UITexture>().enabled);
			// A second clear adds only the battle's zel: no quest reward.
			Assert.Equal(zel + play.player.getBattleZel(), play.player.getZel());
			play.click("ResultContinueButton");
			play.wait(1f);
			play.click("CustomizeNextButton");
			Assert.Equal("1/5", play.text("MissionStarYellowLbl"));
		}
	}

	[Fact]
	public void storyDialoguesBeforeAndAfterAQuestAreTappedThroughOrSkipped()
	{
		using (Play play = Play.pastTutorial())
		{
			play.click("button_play");
			play.startBattle("MissionArea0", false);
			Assert.Equal("The shore is full of imps today.", play.text("DialogueTextBoxDialogueLbl"));
			play.click("DialogueTap");
			Assert.Equal("Wickham", play.text("DialogueTextBoxNameLbl"));
			Assert.Equal("Clear them out and the path inland will open.", play.text("DialogueTextBoxDialogueLbl"));
			play.click("DialogueTap");
			play.wait(3f);
			Assert.False(play.shows("Panel_Dialogue"));
			Assert.True(play.shows("BattleController"));
			play.win();
			play.wait(3f);
			Assert.Equal("The shore is safe again!", play.text("DialogueTextBoxDialogueLbl"));
			// The story after the battle comes before the result screen.
			Assert.False(play.shows("Panel_Result"));
			play.click("DialogueSkipButton");
			play.wait(2f);
			Assert.False(play.shows("Panel_Dialogue"));
			Assert.True(play.shows("Panel_Result"));
		}
	}

	[Fact]
	public void firstPlayRunsTheTutorialToHomeAndASecondLaunchDoesNotRepeatIt()
	{
		using (Play play = Play.home())
		{
			play.click("button_play");
			play.wait(2f);
			Assert.Equal("The mist is rising over the shore again...", play.text("DialogueTextBoxDialogueLbl"));
			clicks(play, "DialogueTap", "DialogueTap", "DialogueTap");
			play.wait(6f);
			Assert.Equal("Tap a group of three or more gems of the same colour!", play.text("TutorialBubbleLbl"));
			clicks(play, "tGem10", "TutorialBubbleDialogue", "DialogueTap", "DialogueTap", "TutorialBubbleDialogue");
			tapGemsUntilDialogue(play);
			clicks(play, "DialogueTap", "DialogueTap", "TutorialBubbleDialogue", "tutorialFire_button");
			foreach (string element in new string[] { "fire", "earth", "water", "wind" })
			{
				play.wait(1f);
				play.click(element + "_button");
			}
			play.wait(20f);
			Assert.Equal("A mist beast! It is too strong for the gems alone.", play.text("DialogueTextBoxDialogueLbl"));
			clicks(play, "DialogueTap", "DialogueTap", "tutorialFire_button", "tutorialEarth_button", "tutorialWater_button", "tutorialWind_button");
			play.wait(3f);
			clicks(play, "DialogueTap", "DialogueTap");
			play.wait(8f);
			// the story's mist beast cannot fall, so the story battle is lost: back plays the quest again
			Assert.Equal("DEFEATED", play.text("ResultLoseLbl"));
			clicks(play, "ResultLoseBackButton");
			play.wait(3f);
			play.win();
			play.wait(10f);
			clicks(play, "PopUpCompleteQuestOkButton", "ResultContinueButton");
			// Clearing the first quest moves the tutorial on to the spirit step.
			Assert.Equal(TutorialStatus.kTutorialStatusSpirit, play.player.getTutorialStatus());

			clicks(play, "TutorialBubbleDialogue", "TutorialCustomizeSpirit1Button", "TutorialSpiritSelectDetailUpgradeButton",
				"TutorialBubbleDialogue", "TutorialBubbleDialogue", "TutorialBubbleDialogue", "TutorialSpiritUpgradeMaterial1Button");
			play.wait(1f);
			play.click("TutorialSpiritUpgradeButton");
			play.wait(5f);
			// The tutorial's upgrade really raises the spirit to level 2 before the mystery box
			// step.
			Assert.Equal(2, play.data.getSpiritByRefId("1001").getLevel());
			Assert.Equal(TutorialStatus.kTutorialStatusMysteryBox, play.player.getTutorialStatus());

			clicks(play, "TutorialBubbleDialogue", "TutorialMysteryBoxButton", "TutorialMysteryBoxOpenButton");
			play.wait(7f);
			Assert.True(play.shows("Panel_MysteryBoxPopup"));
			clicks(play, "mysteryPopupFrame", "TutorialBubbleDialogue", "TutorialBubbleDialogue");
			Assert.Equal("You are ready. Good luck, spirit master!", play.text("TutorialBubbleLbl"));
			play.click("TutorialBubbleDialogue");
			Assert.True(play.shows("Panel_HomePage"));
			Assert.True(play.shows("Panel_SocialPopup"));
			Assert.False(play.shows("Panel_Tutorial"));

			// A new launch on the same folder reads the stored player: the tutorial is complete
			// and play goes straight to preparation.
			Scene.start(play.folder);
			play.wait(3f);
			Assert.Equal(TutorialStatus.kTutorialStatusComplete, play.player.getTutorialStatus());
			play.click("button_play");
			Assert.True(play.shows("Panel_CustomizeCategory"));
			Assert.False(play.shows("Panel_Dialogue"));
		}
	}
}
