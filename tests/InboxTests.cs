// The inbox: open it, browse its tabs, claim one or all gifts, help a friend, send mana back, and a claim
// of a gift that is gone.
using System.IO;
using Newtonsoft.Json.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Tests of the inbox popup, opened from the home screen's mail button or from the stats bar of the
/// preparation screen; rows are named by tab and index, and claimed rows leave so the next one
/// moves to index 0.
/// </summary>
public class InboxTests
{
	// J11
	[Fact]
	public void inboxOpensFromHomeOrStatsBarAndBrowsesTabsWithTheirCounts()
	{
		using (Play play = Play.pastTutorial())
		{
			play.click("button_mail");
			Assert.Equal("Welcome gift: 2 mana.", play.text("inbox_system0/system_text"));
			// The tenth system message has no claim button: it is the plain welcome note left
			// after the nine rewards are claimed.
			Assert.False(play.shows("inbox_system9/button_systemClaim"));
			Assert.False(play.shows("inbox_ClaimAll"));
			// Tab counts as the game shows them: 2 gifts to collect, 2 help requests and 10 system
			// messages.
			Assert.Equal(new[] { "2", "2", "10" }, new[] { play.text("collect_count"), play.text("help_count"), play.text("system_count") });
			play.click("inboxButton_1collect");
			Assert.Equal("KAITO sent you 2 mana!", play.text("inbox_collect1/friend_text"));
			Assert.Equal("CLAIM ALL", play.text("inbox_ClaimAllLabel"));
			play.click("inboxButton_2help");
			Assert.Equal("MIRA needs mana! Send 1 mana to help.", play.text("inbox_help0/help_text"));
			Assert.Equal("HELP ALL", play.text("inbox_ClaimAllLabel"));
			Assert.False(play.shows("inbox_collect0"));
			play.click("button_dismiss");
			Assert.False(play.shows("Panel_InboxPopup"));
			play.click("button_play");
			play.wait(1f);
			play.click("PlayerStatInbox");
			Assert.Equal("2", play.text("collect_count"));
		}
	}

	// J12: every kind of system reward, then a friend's gift
	[Fact]
	public void claimingOneGiftGivesItAndTheRowGoes()
	{
		using (Play play = Play.pastTutorial())
		{
			int mana = play.player.getMana(), shard = play.player.getShard(), zel = play.player.getZel(), boxes = play.player.getTotalMysteryBox();
			openFromStatsBar(play);
			play.click("inbox_system0/button_systemClaim");
			Assert.Equal("You received 2 Mana!", play.text("textGeneral"));
			play.click("button_ok");
			// Eight more claims from row 0, each closed with OK, make nine in all, one per reward
			// kind checked below, so the system count goes from 10 to 1.
			for (int i = 0; i < 8; i++)
			{
				play.click("inbox_system0/button_systemClaim");
				play.click("button_ok");
			}
			Assert.Equal("Welcome to Spirit Horizon!", play.text("inbox_system0/system_text"));
			Assert.Equal("1", play.text("system_count"));
			Assert.Equal(new[] { mana + 2, shard + 10, zel + 500, boxes + 1 },
				new[] { play.player.getMana(), play.player.getShard(), play.player.getZel(), play.player.getTotalMysteryBox() });
			Assert.Equal(statsBar(zel + 500, shard + 10, mana + 2), statsBar(play));
			Assert.Equal(3, play.data.getPowerUpByRefId("201").getQuantity());
			Assert.Equal(2, play.data.getMaterialByRefId("102").getQuantity());
			Assert.True(play.data.getSuitByRefId("50040").getIsOwned());
			Assert.True(play.data.getMountByRefId("1001").getIsOwned());
			Assert.True(play.data.getPetByRefId("6001").getIsOwned());

			play.click("inboxButton_1collect");
			play.click("inbox_collect0/button_inboxClaim");
			// The first friend gift holds 1 mana, so mana is now 2 + 1 = 3 above the start.
			Assert.Equal("You collected 1 Mana!", play.text("textGeneral"));
			Assert.Equal(mana + 3, play.player.getMana());
			Assert.Equal(statsBar(zel + 500, shard + 10, mana + 3), statsBar(play));
			play.click("button_ok");
			// A claimed friend gift stays in the list with a send back button.
			Assert.Equal("SEND BACK", play.text("inbox_collect0/button_inboxSendBack/label"));
		}
	}

	// J13
	[Fact]
	public void claimAllEmptiesTheTabForGood()
	{
		using (Play play = Play.pastTutorial())
		{
			int mana = play.player.getMana(), shard = play.player.getShard(), zel = play.player.getZel();
			openFromStatsBar(play);
			play.click("inboxButton_1collect");
			play.click("inbox_ClaimAll");
			Assert.Equal("You collected 3 Mana!", play.text("textGeneral"));
			play.click("button_ok");
			Assert.Equal(mana + 3, play.player.getMana());
			Assert.Equal(statsBar(zel, shard, mana + 3), statsBar(play));
			Assert.False(play.shows("inbox_collect0"));
			Assert.False(play.shows("collect_number"));
			// With the tab empty its badge is hidden and CLAIM ALL is disabled.
			Assert.False(GameObject.Find("inbox_ClaimAll").GetComponent<UIButton>().isEnabled);
			play.click("button_dismiss");
			// Reopening from the stats bar lists the tab afresh, and it is still empty.
			play.click("PlayerStatInbox");
			play.click("inboxButton_1collect");
			Assert.False(play.shows("inbox_collect0"));
			Assert.True(GameObject.Find("noMsgLabel").GetComponent<UILabel>().enabled);
			Assert.Equal("You have no messages.", play.text("noMsgLabel"));
		}
	}

	// J14
	[Fact]
	public void helpingAFriendSendsManaAndTheRequestGoes()
	{
		using (Play play = Play.home())
		{
			int mana = play.player.getMana();
			play.click("button_mail");
			play.click("inboxButton_2help");
			play.click("inbox_help0/button_inboxHelp");
			Assert.Equal("You sent 1 Mana to your friend!", play.text("textGeneral"));
			play.click("button_ok");
			// The helped request goes, the other request moves up to row 0 and the help count
			// drops from 2 to 1.
			Assert.Equal("LUNA needs mana! Send 1 mana to help.", play.text("inbox_help0/help_text"));
			Assert.False(play.shows("inbox_help1"));
			Assert.Equal("1", play.text("help_count"));
			Assert.Equal(mana + 1, play.player.getMana());
		}
	}

	// J15
	[Fact]
	public void sendingManaBackRemovesTheClaimedGift()
	{
		using (Play play = Play.home())
		{
			play.click("button_mail");
			play.click("inboxButton_1collect");
			play.click("inbox_collect0/button_inboxClaim");
			play.click("button_ok");
			play.click("inbox_collect0/button_inboxSendBack");
			Assert.Equal("KAITO sent you 2 mana!", play.text("inbox_collect0/friend_text"));
			// Sending back removes the claimed gift, the unclaimed one moves up to row 0 and the
			// collect count drops from 2 to 1.
			Assert.False(play.shows("inbox_collect1"));
			Assert.Equal("1", play.text("collect_count"));
		}
	}

	[Fact]
	public void claimingAGiftThatExpiredMeanwhileShowsTheServersErrorAndKeepsTheButton()
	{
		using (Play play = Play.home())
		{
			int mana = play.player.getMana();
			play.click("button_mail");
			play.click("inboxButton_1collect");
			// The messages are dropped after the tab is listed, so the game still shows a gift the
			// server no longer holds.
			expireAllMessages(play);
			play.click("inbox_collect0/button_inboxClaim");
			Assert.Equal("There is nothing to claim.", play.text("textGeneral"));
			play.click("button_ok");
			Assert.Equal(mana, play.player.getMana());
			// After the refusal the row stays claimable.
			Assert.True(GameObject.Find("inbox_collect0/button_inboxClaim").GetComponent<UIButton>().isEnabled);
		}
	}

	private static void openFromStatsBar(Play aPlay)
	{
		// The stats bar's inbox button is on the preparation screen, so the player goes there
		// first.
		aPlay.click("button_play");
		aPlay.wait(1f);
		aPlay.click("PlayerStatInbox");
	}

	/// <summary>
	/// Expected label texts in the order zel, shard, mana, with mana over a cap of 5:
	/// statsBar(1500, 60, 3) gives "1500", "60", "3/5".
	/// </summary>
	private static string[] statsBar(int aZel, int aShard, int aMana) { return new[] { "" + aZel, "" + aShard, aMana + "/5" }; }

	private static string[] statsBar(Play aPlay) { return new[] { aPlay.text("ZelLbl"), aPlay.text("ShardLbl"), aPlay.text("ManaLbl") }; }

	// the server drops the player's messages, as it does when they expire
	private static void expireAllMessages(Play aPlay)
	{
		string folder = Path.Combine(aPlay.folder, "server");
		// The server is stopped while its players file is rewritten and started again from its own
		// folder; the game scene keeps running, so its open inbox still lists the old rows.
		Scene.server.stop();
		string file = Path.Combine(folder, "players.json");
		JObject saved = JObject.Parse(File.ReadAllText(file));
		foreach (JProperty player in saved["players"])
			((JArray)player.Value["inbox"]).Clear();
		File.WriteAllText(file, saved.ToString());
		Scene.startServer(folder);
	}
}
