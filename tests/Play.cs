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

	public Play() : this(Path.Combine(Path.GetTempPath(), "sh-test-" + Guid.NewGuid().ToString("N"))) { }

	public Play(string aFolder)
	{
		folder = aFolder;
		Scene.start(folder);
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
		Assert.True(Engine.click(GameObject.Find(aName)), "cannot click " + aName);
		Engine.run(1f);
	}

	public void type(string aName, string aText)
	{
		UIInput input = GameObject.Find(aName).GetComponent<UIInput>();
		input.value = "";
		input.Insert(aText);
	}

	public void wait(float aSeconds) { Engine.run(aSeconds); }

	public bool shows(string aName) { return GameObject.Find(aName) != null; }

	public string text(string aName) { return GameObject.Find(aName).GetComponent<UILabel>().text; }

	public Player player { get { return GameObject.Find("Game").GetComponent<Game>().getPlayer(); } }

	public GameData data { get { return GameObject.Find("Game").GetComponent<Game>().getGameData(); } }

	// the game threw nothing on the way
	public void Dispose()
	{
		Scene.stop();
		Directory.Delete(folder, true);
		string errors = string.Join("\n", Engine.errors);
		Engine.errors.Clear();
		Assert.True(errors.Length == 0, errors);
	}
}
