// The way in: first launch, language, nickname, errors on the way, and the second launch.
using System.IO;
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

	[Fact]
	public void languageChoiceLocalisesTheNicknameScreenAndIsKept()
	{
		using (Play play = new Play())
		{
			play.click("button_Thai");
			Assert.NotEqual("ENTER YOUR NAME", play.text("InputNameTitleLbl"));
			play.type("InputNameInputLbl", "PLAYER1");
			play.click("InputNameConfirmButton");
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
