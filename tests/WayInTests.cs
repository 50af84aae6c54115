// The way in: first launch, language, nickname, errors on the way, and the second launch.
using System.Globalization;
using System.IO;
using System.Linq;
using Newtonsoft.Json.Linq;
using UnityEngine;
using Xunit;

public class WayInTests
{
	[Fact]
	public void firstLaunchDownloadsAndReachesHomeThenSecondLaunchSkipsSignUp()
	{
		using (Play play = Play.home())
		{
			Assert.Equal("PLAYER1", play.player.getPlayerName());
			Assert.NotEmpty(play.data.getAreaArray());
			Assert.True(File.Exists(Path.Combine(Application.persistentDataPath, Constants.PATH_REF_DATA)));
			Scene.start(play.folder);
			Engine.run(3f);
			Assert.False(play.shows("Panel_LanguageSelect"));
			Assert.True(play.shows("Panel_HomePage"));
			Assert.Equal("PLAYER1", play.player.getPlayerName());
		}
	}

	// a build that downloads the reference data only when its version changes (AUTODOWNLOAD off) reads the kept
	// file on the second launch: its dialogues come in their order, as the server's did
	[Fact]
	public void secondLaunchReadsTheKeptReferenceDataInTheDialoguesOrder()
	{
		using (Play play = Play.home())
		{
			Constants.AUTODOWNLOAD = false;
			string file = Path.Combine(Application.persistentDataPath, Constants.PATH_REF_DATA);
			// The kept file is read and written again with the same key the game uses, so the
			// edited file still loads.
			JObject kept = JObject.Parse(CommonAPI.Decrypt(File.ReadAllText(file), "REFDATAKEY000000"));
			JArray dialogues = (JArray)kept["value"]["RefStoryDialogue"];
			// Reversing the dialogues in the kept file means the test passes only if the game
			// orders them itself and does not take the file's order.
			kept["value"]["RefStoryDialogue"] = new JArray(dialogues.Reverse());
			File.WriteAllText(file, CommonAPI.Encrypt(kept.ToString(), "REFDATAKEY000000"));
			Scene.start(play.folder);
			Engine.run(3f);
			// This is reset before the assert so a failing assert does not leave the static switch
			// off for later tests.
			Constants.AUTODOWNLOAD = true;
			Assert.Equal("1000101", play.data.getDialogueBySetId("10001")[0].getDialogueRefId());
		}
	}

	// a device that writes numbers with a decimal comma reads the server's numbers as the server wrote them,
	// from the server (first launch) and from the kept reference data (second launch)
	[Fact]
	public void aDeviceWithADecimalCommaReadsTheServersNumbers()
	{
		// CurrentCulture is kept and restored in finally so the German culture cannot leak into
		// other tests. In de-DE, 85.5 is written "85,5".
		CultureInfo device = CultureInfo.CurrentCulture;
		CultureInfo.CurrentCulture = new CultureInfo("de-DE");
		try
		{
			// A fractional accuracy is needed, because a whole number would read the same in any
			// culture.
			using (Play play = Play.pastTutorial(delegate(JObject aPlayer) { aPlayer["quests"][2]["accuracy"] = 85.5; }))
			{
				Assert.Equal(1.2f, play.data.getQuestByRefId("1002001").getHpMultiplier());
				Assert.Equal(85.5f, play.data.getQuestByRefId("1001003").getAccuracy());
			}
		}
		finally
		{
			CultureInfo.CurrentCulture = device;
		}
	}

	// the start's commands: a wait that is not a number is answered with the commands, and the game goes on
	[Fact]
	public void startAnswersAWaitThatIsNoNumberAndGoesOn()
	{
		using (Play play = Play.home())
		{
			Assert.True(Program.execute("wait 1x"));
			Assert.True(Program.execute("click button_store"));
			Assert.True(play.shows("Panel_ItemMallPopup"));
		}
	}

	[Fact]
	public void languageChoiceLocalisesTheNicknameScreenAndIsKept()
	{
		using (Play play = new Play())
		{
			play.click("button_Thai");
			Assert.NotEqual("ENTER YOUR NAME", play.text("InputNameTitleLbl"));
			play.type("InputNameInputLbl", "PLAYER1");
			play.click("InputNameConfirmButton");
			// English is set before the restart, so Thai afterwards can only come from the kept
			// choice.
			Constants.LANGUAGE = LanguageType.kLanguageTypeEnglish;
			Scene.start(play.folder);
			Engine.run(3f);
			Assert.Equal(LanguageType.kLanguageTypeThai, Constants.LANGUAGE);
			Constants.LANGUAGE = LanguageType.kLanguageTypeEnglish;
		}
	}

	[Fact]
	public void nicknameMustBeCapitalsAndDigits()
	{
		using (Play play = new Play())
		{
			play.click("button_English");
			// The empty name is rejected first, then "AB-1" for its hyphen. Lower case is turned
			// into capitals as it is typed.
			play.type("InputNameInputLbl", "");
			play.click("InputNameConfirmButton");
			Assert.True(play.shows("Panel_GeneralPopup"));
			play.click("button_ok");
			play.type("InputNameInputLbl", "AB-1");
			play.click("InputNameConfirmButton");
			Assert.True(play.shows("Panel_GeneralPopup"));
			play.click("button_ok");
			play.type("InputNameInputLbl", "abc1");
			Assert.Equal("ABC1", play.text("InputNameInputLbl"));
			play.click("InputNameConfirmButton");
			Assert.True(play.shows("Panel_HomePage"));
		}
	}

	// J05: the server's saved state offers a newer client
	[Fact]
	public void newerVersionOnTheServerAsksForTheDownloadFromTheStore()
	{
		using (Play play = Play.home())
		{
			// The scene is stopped first so the edited server file is read on the next start.
			Scene.stop();
			string file = Path.Combine(play.folder, "server", "players.json");
			JObject saved = JObject.Parse(File.ReadAllText(file));
			saved["clientVersion"] = "1.4.0";
			File.WriteAllText(file, saved.ToString());
			Scene.start(play.folder);
			play.wait(3f);
			Assert.Equal("A new version of Spirit Horizon is available. Please download it to continue.", play.text("textNewVersion"));
			Assert.False(play.shows("Panel_HomePage"));
			play.click("button_download");
			Assert.Equal("market://details?id=com.examplepublisher.spirithorizonsea", Engine.openedUrls[Engine.openedUrls.Count - 1]);
		}
	}

	[Fact]
	public void unreachableServerOffersRetryThatGoesOn()
	{
		using (Play play = Play.home())
		{
			Scene.start(play.folder);
			// The server is stopped after the start, so the first request fails.
			Scene.server.stop();
			play.wait(3f);
			Assert.True(play.shows("textFirstTime"));
			Assert.False(play.shows("Panel_HomePage"));
			Scene.startServer(Path.Combine(play.folder, "server"));
			play.click("button_retryFirstTime");
			play.wait(2f);
			Assert.True(play.shows("Panel_HomePage"));
		}
	}
}
