// Stage select and battle: picking a stage, unlocking a region, a battle won and lost, pause, restart,
// leave, the hint overlays; then the gem rules the battle rests on.
using System.Collections.Generic;
using Newtonsoft.Json.Linq;
using UnityEngine;
using Xunit;

public class BattleTests
{
	// from the home screen through the preparation screen to the stage select
	private static void stageSelect(Play aPlay)
	{
		aPlay.click("button_play");
		aPlay.click("CustomizeNextButton");
	}

	// from the home screen into the first quest's battle, its story skipped
	private static void startBattle(Play aPlay)
	{
		aPlay.click("button_play");
		aPlay.startBattle();
	}

	// sets the status of the server player's areas and quests of these refIDs
	private static void status(JObject aPlayer, string aStatus, params string[] aRefIds)
	{
		foreach (string table in new string[] { "areas", "quests" })
			foreach (JObject row in aPlayer[table])
				if (System.Array.IndexOf(aRefIds, (string)row["refID"]) >= 0)
					row["status"] = aStatus;
	}

	// J45
	[Fact]
	public void regionAreaAndQuestPickTheMission()
	{
		using (Play play = Play.pastTutorial(p => { status(p, "CLAIM", "1001001"); status(p, "UNLOCK", "1001002", "1002", "1002001"); }))
		{
			stageSelect(play);
			Assert.Equal("Reach a 10 hit combo.", play.text("MissionDetailDesc"));
			// Nothing in region 1 is unlocked here, so picking it shows the lock title instead of
			// a mission.
			play.click("MissionRegion1");
			Assert.Equal("SKY HARBOR", play.text("MissionTitleLbl"));
			Assert.Equal("LOCKED REGION", play.text("MissionLockTitleLbl"));
			play.click("MissionRegion0");
			play.click("MissionArea1");
			Assert.Equal("EMBER WOODS", play.text("MissionTitleLbl"));
			Assert.Equal("Defeat every creature in the woods.", play.text("MissionDetailDesc"));
			play.click("MissionArea0");
			play.click("MissionQuestMain");
			Assert.Equal("Defeat every creature on the shore.", play.text("MissionDetailDesc"));
			Assert.Equal("CLAIMED", play.text("MissionDetailClaimedLbl"));
			play.click("MissionQuestSub2");
			// Picking a sub quest makes it the player's current quest, and not only the shown one.
			Assert.Equal("Clear the Shore", play.player.getAreaQuest().getQuestName());
		}
	}

	// J46: three main and two side quests claimed are the stars region 2 asks
	[Fact]
	public void lockedRegionOpensForItsStars()
	{
		using (Play play = Play.pastTutorial(p => status(p, "CLAIM", "1001001", "1002001", "1003001", "1001002", "1001003")))
		{
			stageSelect(play);
			play.click("MissionRegion1");
			Assert.Equal("0", play.text("MissionDetailUnlockValueLbl"));
			play.click("MissionDetailUnlockButton");
			Assert.Equal(AreaStatus.kAreaStatusUnlock, play.player.getArea().getAreaStatus());
			// The lock title may stay in the scene with its label switched off, so either state
			// passes.
			Assert.False(play.shows("MissionLockTitleLbl") && GameObject.Find("MissionLockTitleLbl").GetComponent<UILabel>().enabled);
			Assert.Equal("Defeat every creature in the harbor.", play.text("MissionDetailDesc"));
			Assert.Equal(50, play.player.getShard());
		}
	}

	// J47: play takes mana, the quest's waves come, the gems charge the spirits, all creatures down
	[Fact]
	public void battleIsWonWhenTheLastWaveFalls()
	{
		using (Play play = Play.pastTutorial())
		{
			startBattle(play);
			Assert.Equal(4, play.player.getMana());
			// The 6 creatures come in the 3 waves of quest 1001001.
			Assert.Equal(6, play.player.getStageEnemyNum());
			Assert.Equal(3, play.data.getQuestByRefId("1001001").getWaveArray().Count);
			play.tapGroup();
			play.tapGroup();
			Assert.Equal(2, play.player.getCombo());
			// The sum over all four elements is checked, since the tapped groups may be of any
			// colour.
			Assert.True(play.player.getSpiritByElement(GemType.kGemTypeRed).getCurrentCharge() + play.player.getSpiritByElement(GemType.kGemTypeBlue).getCurrentCharge()
				+ play.player.getSpiritByElement(GemType.kGemTypeGreen).getCurrentCharge() + play.player.getSpiritByElement(GemType.kGemTypeYellow).getCurrentCharge() >= 6);
			// win() returns the number of spirit attacks, so more than 0 means a spirit struck.
			Assert.True(play.win() > 0);
			Assert.Equal("STAGE COMPLETE!", play.text("Effect_StageCompleteLbl"));
			Assert.Equal(1f, play.player.getDefeatedPercentage());
			Assert.True(play.player.getBattleZel() > 0);
		}
	}

	// J47: no gem broken, the first creature takes the player down
	[Fact]
	public void battleIsLostWhenTheDamageRunsOut()
	{
		using (Play play = Play.pastTutorial())
		{
			startBattle(play);
			play.lose();
			Assert.False(play.shows("Effect_StageCompleteLbl"));
			Assert.Equal(0f, play.player.getDefeatedPercentage());
			// No gem was broken, so the player dealt no damage at all.
			Assert.Equal(0, play.player.getPlayerDamage());
		}
	}

	// J28 on the way of J47
	[Fact]
	public void playWithoutManaAsksForMana()
	{
		using (Play play = Play.pastTutorial(p => p["mana"] = 0))
		{
			stageSelect(play);
			play.click("MissionDetailPlayBg");
			Assert.True(play.shows("Panel_RequestManaPopup"));
			Assert.False(play.shows("StageSelectStamina"));
		}
	}

	// J49
	[Fact]
	public void pauseStopsTheClockAndTogglesMusicAndSound()
	{
		using (Play play = Play.pastTutorial())
		{
			startBattle(play);
			play.click("button_battlePause");
			string time = play.text("puzzleTimer_label");
			Assert.Equal("PAUSED", play.text("pauseMenu_titleLabel"));
			Assert.False(GameObject.Find("Gem0").GetComponent<BoxCollider>().enabled);
			play.click("musicOffButton");
			play.click("soundOffButton");
			// In these prefs -1 stands for off and 1 for on.
			Assert.Equal(-1, PlayerPrefs.GetInt("musicOnOff"));
			Assert.Equal(-1, PlayerPrefs.GetInt("soundOnOff"));
			Assert.Equal(time, play.text("puzzleTimer_label"));
			play.click("musicOnButton");
			Assert.Equal(1, PlayerPrefs.GetInt("musicOnOff"));
			play.click("pauseButton_resume");
			// Each click runs a second of frames, so after resume the timer has moved on.
			Assert.NotEqual(time, play.text("puzzleTimer_label"));
			Assert.True(GameObject.Find("Gem0").GetComponent<BoxCollider>().enabled);
			play.wait(1f);
			Assert.False(play.shows("Panel_BattlePauseMenu"));
		}
	}

	// J50
	[Fact]
	public void restartAsksThenStartsTheStageAgainForMana()
	{
		using (Play play = Play.pastTutorial())
		{
			startBattle(play);
			play.wait(5f);
			play.click("button_battlePause");
			play.click("pauseButton_restart");
			Assert.Equal("Restart the battle? It costs 1 mana.", play.text("pausePopupText"));
			play.click("button_no");
			Assert.True(play.shows("Panel_BattlePauseMenu"));
			play.click("pauseButton_restart");
			play.click("button_yes");
			play.wait(3f);
			Assert.Equal(3, play.player.getMana());
			Assert.False(play.shows("Panel_BattlePauseMenu"));
			Assert.Equal("60.0s LEFT", play.text("puzzleTimer_label"));
		}
	}

	// J51
	[Fact]
	public void leavingAsksThenGoesBackToPreparation()
	{
		using (Play play = Play.pastTutorial())
		{
			startBattle(play);
			play.click("button_battlePause");
			play.click("pauseButton_areaSelect");
			Assert.StartsWith("Leave the battle", play.text("pausePopupText"));
			play.click("button_no");
			play.click("pauseButton_areaSelect");
			play.click("button_yes");
			play.wait(1f);
			Assert.True(play.shows("Panel_CustomizeCategory"));
			Assert.False(play.shows("BattleController"));
			// Leaving neither charges nor refunds mana.
			Assert.Equal(4, play.player.getMana());
		}
	}

	// J56: the crab king's flash blinds the board; its hint shows the first time only
	[Fact]
	public void bossSkillHintShowsOnceAndClosesOnATapAfterAWhile()
	{
		using (Play play = Play.pastTutorial())
		{
			startBattle(play);
			// This polls for at most 100 × 0.2 s = 20 s for the boss's flash.
			for (int i = 0; i < 100 && !play.shows("Panel_BlindTutorial"); i++)
				play.wait(0.2f);
			Assert.Equal("Blinded! Hidden gems can still be matched.", play.text("blind_tutorialLbl"));
			Assert.Equal("BLIND", play.player.getBlindTutorial());
			string time = play.text("puzzleTimer_label");
			play.wait(1f);
			// A tap one second in does not close the hint. Only after "Tap to continue" appears
			// does a tap close it, and the timer stays frozen meanwhile.
			play.click("Panel_BlindTutorial");
			Assert.True(play.shows("Panel_BlindTutorial"));
			play.wait(1f);
			Assert.Equal("Tap to continue", play.text("triggerTapToContinue"));
			Assert.Equal(time, play.text("puzzleTimer_label"));
			play.click("Panel_BlindTutorial");
			Assert.False(play.shows("Panel_BlindTutorial"));
			// Ten more seconds of the blind board bring no second hint.
			play.wait(10f);
			Assert.Equal("blind", GameObject.Find("Gem0").GetComponent<UISprite>().spriteName);
			Assert.False(play.shows("Panel_BlindTutorial"));
		}
	}

	// REFUSALS
	[Fact]
	public void regionUnlockIsRefusedWhenShardsCannotPayTheMissingStars()
	{
		using (Play play = Play.pastTutorial())
		{
			stageSelect(play);
			play.click("MissionRegion1");
			// With no stars claimed the unlock asks 100 shards, more than the 50 held, so nothing
			// is paid and the region stays locked.
			Assert.Equal("100", play.text("MissionDetailUnlockValueLbl"));
			play.click("MissionDetailUnlockButton");
			Assert.Equal("You do not have enough shards.", play.text("textGeneral"));
			play.click("button_ok");
			Assert.Equal(AreaStatus.kAreaStatusLock, play.player.getArea().getAreaStatus());
			Assert.Equal(50, play.player.getShard());
		}
	}

	// GEM RULES
	[Fact]
	public void aTapBreaksALinkedGroupOfThreeAndTheGemsAboveFallIntoIt()
	{
		BattleGemController grid = new BattleGemController(7);
		List<int> group = grid.getLinkedGemList(grid.getAvailableMove()[0]);
		Assert.True(group.Count > 2);
		Assert.All(group, index => Assert.Equal(grid.getGem(group[0]).getGemType(), grid.getGem(index).getGemType()));
		// Gems are stored row by row, index = row × PUZZLE_COLUMN + column. Stepping by
		// PUZZLE_COLUMN walks one column.
		int column = group[0] % Constants.PUZZLE_COLUMN;
		List<Gem> kept = new List<Gem>();
		for (int index = column; index < grid.getGemArray().Count; index += Constants.PUZZLE_COLUMN)
			if (!group.Contains(index))
				kept.Add(grid.getGem(index));
		grid.destroyGem(group, group[0], true);
		// The surviving gems of the column fill its first rows in their old order, and the rows
		// after them hold new gems that dropped in. For example, if 2 gems of the group lie in
		// this column, rows 0 to PUZZLE_ROW-3 are the old gems and the last 2 are new.
		for (int row = 0; row < Constants.PUZZLE_ROW; row++)
		{
			Gem gem = grid.getGem(row * Constants.PUZZLE_COLUMN + column);
			if (row < kept.Count)
				Assert.Same(kept[row], gem);
			else
				Assert.True(gem.getDropDownCellCount() > 0);
		}
	}

	[Fact]
	public void frozenAndDisabledGemsJoinNoGroup()
	{
		BattleGemController grid = new BattleGemController(7);
		List<int> group = grid.getLinkedGemList(grid.getAvailableMove()[0]);
		// One gem of the group is marked through the first array and another through the fourth.
		// Each then links to nothing but itself.
		grid.updateGemStateFromOpponent(new int[] { -1, group[0] }, new int[0], new int[0], new int[] { -1, group[1] }, 5f, 3);
		Assert.Equal(new List<int> { group[0] }, grid.getLinkedGemList(group[0]));
		Assert.Equal(new List<int> { group[1] }, grid.getLinkedGemList(group[1]));
		Assert.DoesNotContain(group[0], grid.getAvailableMove());
	}

	[Fact]
	public void aBoardWithoutMovesGetsANewTopRow()
	{
		BattleGemController grid = new BattleGemController(7);
		// Index + row has the parity of row + column when PUZZLE_COLUMN is even, giving a
		// checkerboard. No two neighbours match, so no group can be formed.
		for (int index = 0; index < grid.getGemArray().Count; index++)
			grid.getGem(index).setGemType((index / Constants.PUZZLE_COLUMN + index) % 2 == 0 ? GemType.kGemTypeRed : GemType.kGemTypeBlue);
		Assert.False(grid.scanGridForAvailableMove());
		grid.swapLastRow();
		Assert.True(grid.scanGridForAvailableMove());
		// Only the last row may change; every row before it keeps its colour.
		for (int index = 0; index < (Constants.PUZZLE_ROW - 1) * Constants.PUZZLE_COLUMN; index++)
			Assert.Equal((index / Constants.PUZZLE_COLUMN + index) % 2 == 0 ? GemType.kGemTypeRed : GemType.kGemTypeBlue, grid.getGem(index).getGemType());
	}
}
