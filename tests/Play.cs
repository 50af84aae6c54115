// A game run from the start in a fresh folder, as a player plays it: the scene, its frames and touches.
using System;
using System.IO;
using Newtonsoft.Json.Linq;
using UnityEngine;
using Xunit;

// one scene a process: the tests run one after another
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class Play : IDisposable
{
	public string folder;

	/// <summary>
	/// A new folder for each run keeps every test's saved data apart.
	/// </summary>
	public Play() : this(Path.Combine(Path.GetTempPath(), "sh-test-" + Guid.NewGuid().ToString("N"))) { }

	public Play(string aFolder)
	{
		folder = aFolder;
		Scene.start(folder);
		// The scene gets three seconds of frames to load.
		Engine.run(3f);
	}

	// a new player who has chosen English and the name PLAYER1, on the home screen
	public static Play home()
	{
		Play play = new Play();
		play.click("button_English");
		play.type("InputNameInputLbl", "PLAYER1");
		play.click("InputNameConfirmButton");
		Assert.True(play.shows("Panel_HomePage"));
		return play;
	}

	// a player past the first-run tutorial, changed on the server by aChange: the server's player is marked
	// COMPLETE, then the game starts again
	public static Play pastTutorial(Action<JObject> aChange = null)
	{
		Play play = home();
		// The scene is stopped before the server file is edited, so the next start reads the
		// change.
		Scene.stop();
		string file = Path.Combine(play.folder, "server", "players.json");
		JObject saved = JObject.Parse(File.ReadAllText(file));
		foreach (JProperty entry in saved["players"])
		{
			JObject player = (JObject)entry.Value;
			player["tutorialStatus"] = player["tutorialProgressStatus"] = "COMPLETE";
			if (aChange != null)
				aChange(player);
		}
		File.WriteAllText(file, saved.ToString());
		Scene.start(play.folder);
		Engine.run(3f);
		return play;
	}

	public void click(string aName)
	{
		// A click that does not land fails the test with the object's name. Every click then runs
		// a second of frames.
		Assert.True(Engine.click(GameObject.Find(aName)), "cannot click " + aName);
		Engine.run(1f);
	}

	public void type(string aName, string aText)
	{
		UIInput input = GameObject.Find(aName).GetComponent<UIInput>();
		// The field is emptied first, so the text replaces any text already there.
		input.value = "";
		input.Insert(aText);
	}

	public void wait(float aSeconds) { Engine.run(aSeconds); }

	public bool shows(string aName) { return GameObject.Find(aName) != null; }

	public string text(string aName) { return GameObject.Find(aName).GetComponent<UILabel>().text; }

	public Player player { get { return GameObject.Find("Game").GetComponent<Game>().getPlayer(); } }

	public GameData data { get { return GameObject.Find("Game").GetComponent<Game>().getGameData(); } }

	// from the preparation screen into the battle of aArea's main quest; with aSkipStory its story is skipped
	// and the puzzle has started
	public void startBattle(string aArea = "MissionArea0", bool aSkipStory = true)
	{
		click("CustomizeNextButton");
		click(aArea);
		click("MissionQuestMain");
		click("MissionDetailPlayBg");
		wait(2f);
		if (aSkipStory && shows("Panel_Dialogue"))
			click("DialogueSkipButton");
		wait(5f);
	}

	// taps a gem of a flashing group, if any
	public void tapGroup()
	{
		GameObject gems = GameObject.Find("GemRoot");
		// A running TweenScale marks a flashing gem. Only the first gem that takes the click is
		// tapped.
		if (gems != null)
			foreach (Transform gem in gems.transform)
				if (gem.GetComponent<TweenScale>().enabled && Engine.click(gem.gameObject))
					return;
	}

	// the battle won, up to the loading screen after it; the count of spirit attacks
	public int win() { return fight(20f); }

	// the battle lost with no gem broken, up to the defeat on the result screen
	public void lose()
	{
		fight(0f);
		// This waits at most 10 s for the defeat label to get text, then 1.5 s more.
		for (int i = 0; i < 10 && !(shows("ResultLoseLbl") && text("ResultLoseLbl") != ""); i++)
			wait(1f);
		wait(1.5f);
	}

	// plays on until the loading screen: for aTapSeconds taps a flashing gem group five times a second, every
	// two seconds taps a spirit while creatures are on the stage, and closes the hints; the count of spirit
	// attacks (the screen dims for them)
	private int fight(float aTapSeconds)
	{
		int attacks = 0;
		// The loop runs at most 1000 frames of 0.2 s, which is 200 s of play.
		for (int frame = 0; frame < 1000 && !shows("Panel_Loading"); frame++)
		{
			// At 0.2 s a frame, 20 s gives the first 100 frames a tap each.
			if (frame < aTapSeconds * 5)
				tapGroup();
			// Every 10th frame is every 2 s. The loop stops at the first spirit whose click dims
			// the stage.
			if (frame % 10 == 0 && creatureOnStage())
				foreach (string spirit in new string[] { "fire", "earth", "water", "wind" })
					if (Engine.click(GameObject.Find(spirit + "_button")) && shows("Stage_EffectDim"))
					{
						attacks++;
						break;
					}
			GameObject hint = GameObject.Find("triggerTapToContinue");
			// A hint whose label is still empty is not yet ready to take a tap.
			if (hint != null && hint.GetComponent<UILabel>().text != "")
				Engine.click(hint.transform.parent.gameObject);
			wait(0.2f);
		}
		Assert.True(shows("Panel_Loading"));
		return attacks;
	}

	private static bool creatureOnStage()
	{
		GameObject stage = GameObject.Find("Panel_BattleStage");
		if (stage != null)
			foreach (Transform item in stage.transform)
				if (item.name.StartsWith("Enemy"))
					return true;
		return false;
	}

	// the game threw nothing on the way
	public void Dispose()
	{
		Scene.stop();
		Directory.Delete(folder, true);
		string errors = string.Join("\n", Engine.errors);
		// Errors are cleared before the assert, so a failure does not carry over into the next
		// test.
		Engine.errors.Clear();
		Assert.True(errors.Length == 0, errors);
	}
}
