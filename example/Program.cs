// The start: Unity's part. It builds the scene, runs the frames, prints the open screen as a player
// would see it, and reads the player's touches as typed commands.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using UnityEngine;

public static class Program
{
	private const string HELP = "commands: click NAME | drag NAME | swipe | type NAME TEXT | wait SECONDS | back | quit";

	public static int Main(string[] aArgs)
	{
		// The first argument, if given, is the data folder. Otherwise it is a SpiritHorizon folder
		// under local application data.
		string dataPath = aArgs.Length > 0 ? aArgs[0] : Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "SpiritHorizon");
		// Any value of SH_DEBUG, even an empty one, sends every log line to standard error.
		// Without it, only lines starting "error: " appear.
		if (Environment.GetEnvironmentVariable("SH_DEBUG") != null)
			Engine.log = line => Console.Error.WriteLine(line);
		else
			Engine.log = line => { if (line.StartsWith("error: ")) Console.Error.WriteLine(line); };
		Scene.start(dataPath);
		Console.WriteLine("Spirit Horizon (data in " + dataPath + "). " + HELP);
		Engine.run(3f);
		Console.Write(screen());
		string command;
		while (!Engine.quitRequested && (command = Console.ReadLine()) != null)
		{
			Console.WriteLine("> " + command);
			if (!execute(command.Trim()))
				break;
			Console.Write(screen());
		}
		Scene.stop();
		return 0;
	}

	// one command; false to stop
	public static bool execute(string aCommand)
	{
		// This splits into at most three parts, so the TEXT of "type NAME TEXT" keeps its spaces.
		// Repeated spaces between words are dropped.
		string[] parts = aCommand.Split(new char[] { ' ' }, 3, StringSplitOptions.RemoveEmptyEntries);
		if (parts.Length == 0)
			return true;
		switch (parts[0])
		{
			case "quit":
				return false;
			case "wait":
				float seconds = 1f;
				// A bare "wait" runs one second. A number that fails to parse prints the help
				// instead. Invariant culture keeps "0.5" valid under any locale.
				if (parts.Length > 1 && !float.TryParse(parts[1], System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out seconds))
					goto default;
				Engine.run(seconds);
				return true;
			case "back":
				Input.pressKey(KeyCode.Escape);
				break;
			case "click":
				// The name is everything after "click ", so names with spaces still resolve. The
				// command was trimmed, so the prefix is exactly six characters.
				if (parts.Length < 2 || !Engine.click(GameObject.Find(aCommand.Substring(6).Trim())))
					Console.WriteLine("(nothing to click there)");
				break;
			case "drag":
				if (parts.Length < 2 || !drag(GameObject.Find(aCommand.Substring(5).Trim())))
					Console.WriteLine("(nothing to drag there)");
				break;
			case "swipe":
				// This makes a 200-pixel rightward drag: press at x 100, one frame, move to x 300,
				// one frame, release.
				Input.touch(new Vector3(100f, 100f, 0f), true);
				Engine.step();
				Input.touch(new Vector3(300f, 100f, 0f), true);
				Engine.step();
				Input.touch(new Vector3(300f, 100f, 0f), false);
				break;
			case "type":
				GameObject field = parts.Length > 2 ? GameObject.Find(parts[1]) : null;
				if (field == null || field.GetComponent<UIInput>() == null)
					Console.WriteLine("(no input field there)");
				else
				{
					// The field is cleared first so the typed text replaces its value rather than
					// adding to it.
					field.GetComponent<UIInput>().value = "";
					field.GetComponent<UIInput>().Insert(parts[2]);
				}
				break;
			// Unknown commands return here and skip the one-second run below.
			default:
				Console.WriteLine(HELP);
				return true;
		}
		Engine.run(1f);
		return true;
	}

	// a swipe of a scroll view that stops with aItem, a child of its centring grid, in the middle: NGUI's
	// UICenterOnChild centres it and the view tells that the drag has finished
	public static bool drag(GameObject aItem)
	{
		// The centring component must be on the item's direct parent. The scroll view is the
		// nearest one found walking up from that parent.
		if (aItem == null || !aItem.activeInHierarchy || aItem.transform.parent == null)
			return false;
		UICenterOnChild centre = aItem.transform.parent.GetComponent<UICenterOnChild>();
		UIScrollView view = null;
		for (Transform up = aItem.transform.parent; up != null && view == null; up = up.parent)
			view = up.GetComponent<UIScrollView>();
		if (centre == null || view == null)
			return false;
		centre.centeredObject = aItem;
		if (view.onDragFinished != null)
			view.onDragFinished();
		return true;
	}

	// the active objects that show text or take a click, indented by depth
	public static string screen()
	{
		StringBuilder text = new StringBuilder("----\n");
		foreach (GameObject root in Engine.sceneRoots)
			print(root, 0, text);
		foreach (string url in Engine.openedUrls)
			text.Append("(opened " + url + ")\n");
		// Cleared after printing so each opened link and each error is reported once.
		Engine.openedUrls.Clear();
		foreach (Exception error in Engine.errors)
			text.Append("! " + error.GetType().Name + ": " + error.Message + "\n");
		Engine.errors.Clear();
		return text.ToString();
	}

	private static bool print(GameObject aObject, int aDepth, StringBuilder aText)
	{
		if (!aObject.activeInHierarchy || !Engine.onScreen(aObject))
			return false;
		UILabel label = aObject.GetComponent<UILabel>();
		string line = aObject.name;
		bool shown = false;
		if (label != null && label.enabled && !string.IsNullOrEmpty(label.text))
		{
			line += ": \"" + label.text.Replace("\n", " ") + "\"";
			shown = true;
		}
		if (Engine.touchable(aObject))
		{
			UISprite picture = aObject.GetComponent<UISprite>();
			if (picture != null && picture.enabled && !string.IsNullOrEmpty(picture.spriteName))
				line += " (" + picture.spriteName + ")";
			TweenScale pulse = aObject.GetComponent<TweenScale>();
			if (pulse != null && pulse.enabled && pulse.style != UITweener.Style.Once)
				line += " (pulsing)";
			line += " [click]";
			shown = true;
		}
		// Children are printed into their own buffer so this line can go before them. An object is
		// printed when it or any descendant shows something, and a bare name then stands as the
		// path to it.
		StringBuilder inner = new StringBuilder();
		foreach (Transform child in aObject.transform)
			shown |= print(child.gameObject, aDepth + 1, inner);
		if (shown)
			aText.Append(new string(' ', aDepth * 2) + line + "\n").Append(inner);
		return shown;
	}
}
