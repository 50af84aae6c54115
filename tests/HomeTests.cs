// The home screen's pop-ups: announcements, daily login, settings, social, invite, quit, medals.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>
/// Each test starts a fresh game through Play.home, a new player named on the home screen, or
/// Play.pastTutorial; disposing the Play also fails the test if the game logged any error on the
/// way.
/// </summary>
public class HomeTests
{
	// both announcements read and closed
	private static void readAnnouncements(Play aPlay)
	{
		aPlay.click("button_announcement");
		// The first close leaves only the opened announcement: the announcement test sees its READ
		// MORE button gone while the web view panel is still up.
		aPlay.click("webviewCloseButton");
		aPlay.click("webviewCloseButton");
		// Each click already runs one second; the extra second lets whatever follows the closed
		// web view, the daily login on a first visit, come up before callers look.
		aPlay.wait(1f);
	}

	[Fact]
	public void announcementsOpenTheirLinkAndCloseIntoTheDailyLogin()
	{
		using (Play play = Play.home())
		{
			play.click("button_announcement");
			Assert.Equal("READ MORE", play.text("webviewOpenURLLbl"));
			Assert.NotNull(GameObject.Find("webviewContent").GetComponent<UITexture>().mainTexture);
			play.click("webviewOpenURLButton");
			// The link is checked through the URLs the engine was asked to open, so no page is
			// loaded.
			Assert.Contains("http://www.publisher.example/spirithorizon/news", Engine.openedUrls);
			play.click("webviewCloseButton");
			Assert.False(play.shows("webviewOpenURLButton"));
			play.click("webviewCloseButton");
			Assert.False(play.shows("Panel_WebviewPopup"));
			Assert.True(play.shows("Panel_DailyLoginPopup"));
		}
	}

	[Fact]
	public void dailyLoginShowsTheWeekTicksTodayAndGivesItsReward()
	{
		using (Play play = Play.home())
		{
			// Read before the announcements, because the reward is already paid while the popup is
			// still open: a player holding 1000 zel would hold 1500 before OK is clicked.
			int zel = play.player.getZel();
			readAnnouncements(play);
			Assert.Equal("Day 1: 500 zel", play.text("dailyLogin_reward1"));
			Assert.True(play.shows("dailyLogin_tick1"));
			Assert.False(play.shows("dailyLogin_tick2"));
			Assert.Equal(zel + 500, play.player.getZel());
			play.click("button_ok");
			Assert.False(play.shows("Panel_DailyLoginPopup"));
			// On the first day, closing the daily login opens no social popup; the first-time flag
			// is stored as 1 instead.
			Assert.False(play.shows("Panel_SocialPopup"));
			Assert.Equal(1, PlayerPrefs.GetInt("socialFirstTimeCheck"));
		}
	}

	[Fact]
	public void dailyLoginComesOnceADayAndTheNextDayLeadsToTheSocialPopup()
	{
		using (Play play = Play.home())
		{
			readAnnouncements(play);
			play.click("button_ok");
			int zel = play.player.getZel();
			// Starting the scene again on the same folder reloads the saved player, as a second
			// launch would; three seconds matches the startup run in Play's constructor.
			Scene.start(play.folder);
			play.wait(3f);
			readAnnouncements(play);
			Assert.False(play.shows("Panel_DailyLoginPopup"));
			Assert.Equal(zel, play.player.getZel());

			string players = Scene.server.getPlayersFile();
			string today = DateTime.Now.ToString("yyyy-MM-dd"), yesterday = DateTime.Now.AddDays(-1).ToString("yyyy-MM-dd");
			// Moving the stored last login date from today back to yesterday makes the next start
			// count as the following day without waiting; the match includes the opening quote and
			// the colon spacing of the saved JSON.
			File.WriteAllText(players, File.ReadAllText(players).Replace("\"lastLoginDate\": \"" + today, "\"lastLoginDate\": \"" + yesterday));
			Scene.start(play.folder);
			play.wait(3f);
			readAnnouncements(play);
			Assert.True(play.shows("dailyLogin_tick1"));
			Assert.True(play.shows("dailyLogin_tick2"));
			play.click("button_ok");
			// From the second day on, OK leads into the social popup.
			Assert.True(play.shows("Panel_SocialPopup"));
		}
	}

	[Fact]
	public void settingsSwitchTheMusicAndSoundAndKeepThem()
	{
		using (Play play = Play.home())
		{
			AudioSource music = GameObject.Find("AudioController").GetComponent<AudioSource>();
			Assert.True(music.isPlaying);
			play.click("button_settings");
			// The button for the current choice is disabled, so with music playing the on button
			// takes no touch.
			Assert.False(GameObject.Find("musicOnButton").GetComponent<UIButton>().isEnabled);
			play.click("musicOffButton");
			play.click("soundOffButton");
			Assert.False(music.isPlaying);
			play.click("settingsCloseButton");
			Assert.False(play.shows("Panel_SettingsPopup"));

			Scene.start(play.folder);
			play.wait(3f);
			// A restart builds a new audio controller, so the AudioSource is looked up again
			// before it is checked.
			music = GameObject.Find("AudioController").GetComponent<AudioSource>();
			Assert.False(music.isPlaying);
			play.click("button_settings");
			Assert.False(GameObject.Find("soundOffButton").GetComponent<UIButton>().isEnabled);
			play.click("musicOnButton");
			Assert.True(music.isPlaying);
			// The choices are stored as 1 for on and -1 for off.
			Assert.Equal(1, PlayerPrefs.GetInt("musicOnOff"));
			Assert.Equal(-1, PlayerPrefs.GetInt("soundOnOff"));
		}
	}

	[Fact]
	public void socialPopupConnectFailsIntoTheFacebookErrorThenCloses()
	{
		using (Play play = Play.home())
		{
			play.click("button_friends");
			Assert.Equal("CONNECT", play.text("button_connect"));
			play.click("button_connect");
			Assert.True(play.shows("textFacebookError"));
			play.click("button_ok");
			Assert.False(play.shows("Panel_AssetDownloadPopup"));
			// The social id stays "-1", the value for a player who is not connected.
			Assert.Equal("-1", play.player.getSocialId());
			play.click("button_noConnect");
			Assert.False(play.shows("Panel_SocialPopup"));
			Assert.False(GameObject.Find("blackmask").GetComponent<BoxCollider>().enabled);
		}
	}

	// J06: a login to the Facebook stand-in, given an account by this test only, connects the same player
	[Fact]
	public void socialPopupConnectKeepsThePlayerAndGivesTheShardReward()
	{
		using (Play play = Play.home())
		{
			string id = play.player.getPlayerId();
			int shard = play.player.getShard(), spirits = play.player.getSpiritArray().Count;
			play.click("button_friends");
			// The account exists only for the connect click and is cleared in finally, so a
			// failing click cannot hand it to later tests, which run one after another in the same
			// process.
			FacebookCombo.setAccount(new Dictionary<string, object> { { "id", "100200300" }, { "name", "Kai Tanaka" } });
			try {
				play.click("button_connect");
			} finally {
				FacebookCombo.setAccount(null);
			}
			Assert.False(play.shows("Panel_SocialPopup"));
			Assert.Equal("You received 200 shards for connecting with Facebook!", play.text("textShardReward"));
			Assert.Equal(new[] { id, "100200300" }, new[] { play.player.getPlayerId(), play.player.getSocialId() });
			// Shards rise by exactly 200 and the spirit count is the same, so no other player's
			// data replaced this one.
			Assert.Equal(new[] { shard + 200, spirits }, new[] { play.player.getShard(), play.player.getSpiritArray().Count });
			play.click("button_ok");
			Assert.False(play.shows("Panel_AssetDownloadPopup"));
			Assert.True(play.shows("Panel_HomePage"));
			Assert.False(GameObject.Find("blackmask").GetComponent<BoxCollider>().enabled);
		}
	}

	[Fact]
	public void inviteFriendsWithoutSocialIdAsksToConnect()
	{
		using (Play play = Play.home())
		{
			play.click("button_friends");
			Assert.True(play.shows("Panel_SocialPopup"));
			Assert.False(play.shows("Panel_InvitePopup"));
		}
	}

	[Fact]
	public void backKeyAsksToQuitNoStaysYesQuits()
	{
		using (Play play = Play.home())
		{
			Input.pressKey(KeyCode.Escape);
			play.wait(1f);
			Assert.True(play.shows("textQuit"));
			play.click("button_no");
			Assert.False(play.shows("Panel_GeneralPopup"));
			Assert.False(Engine.quitRequested);
			Input.pressKey(KeyCode.Escape);
			play.wait(1f);
			play.click("button_yes");
			Assert.True(Engine.quitRequested);
		}
	}

	[Fact]
	public void medalPopupFromTheStatsBarClosesOrJumpsToMysteryBoxes()
	{
		using (Play play = Play.pastTutorial())
		{
			play.click("button_play");
			play.wait(1f);
			play.click("PlayerStatMedal");
			Assert.Equal("MEDALS", play.text("MedalPopUpTitleLbl"));
			play.click("MedalPopUpCloseButton");
			Assert.False(play.shows("Panel_MedalPopUp"));
			play.click("PlayerStatMedal");
			play.click("MedalPopUpMysteryBoxButton");
			Assert.False(play.shows("Panel_MedalPopUp"));
			Assert.True(play.shows("MysteryBoxCon"));
		}
	}
}
