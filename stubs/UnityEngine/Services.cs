// Stand-in for Unity's static services: Time, Debug, Input, Screen, Application and PlayerPrefs
// (kept in a plain file under the persistent data path), and the SerializeField attribute.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	[AttributeUsage(AttributeTargets.Field)]
	public class SerializeField : Attribute { }

	public static class Time
	{
		public static float time;
		public static float deltaTime = Engine.FRAME;
	}

	public static class Debug
	{
		public static void Log(object aMessage) { write("", aMessage); }
		public static void LogError(object aMessage) { write("error: ", aMessage); }

		private static void write(string aLevel, object aMessage)
		{
			if (Engine.log != null)
				Engine.log(aLevel + aMessage);
		}
	}

	public enum KeyCode { None, Escape, Return, Space }

	public enum RuntimePlatform { LinuxPlayer, Android, IPhonePlayer }

	// the touch screen and the phone's keys; the start and the tests set them with pressKey and touch
	public static class Input
	{
		public static bool multiTouchEnabled;
		public static Vector3 mousePosition;
		private static bool mouseHeld;
		private static bool mousePressed;
		private static KeyCode keyPressed;

		public static bool GetMouseButtonDown(int aButton) { return aButton == 0 && mousePressed; }
		public static bool GetMouseButton(int aButton) { return aButton == 0 && mouseHeld; }
		public static bool GetKeyDown(KeyCode aKey) { return keyPressed == aKey && aKey != KeyCode.None; }

		// for the next frame
		public static void pressKey(KeyCode aKey) { keyPressed = aKey; }

		public static void touch(Vector3 aPosition, bool aHeld)
		{
			mousePressed = aHeld && !mouseHeld;
			mouseHeld = aHeld;
			mousePosition = aPosition;
		}

		internal static void endFrame()
		{
			keyPressed = KeyCode.None;
			mousePressed = false;
		}

		internal static void reset()
		{
			endFrame();
			mouseHeld = false;
			mousePosition = Vector3.zero;
		}
	}

	public static class Screen
	{
		public static int width = 960;
		public static int height = 640;
	}

	public static class Application
	{
		public static string persistentDataPath = Path.Combine(Path.GetTempPath(), "SpiritHorizon");
		// the game is built for Android
		public static RuntimePlatform platform = RuntimePlatform.Android;

		// no browser here: the address is kept, for the start to print and the tests to read
		public static void OpenURL(string aUrl)
		{
			Engine.openedUrls.Add(aUrl);
			Debug.Log("open url " + aUrl);
		}

		public static void Quit() { Engine.quitRequested = true; }
	}

	public static class PlayerPrefs
	{
		private static Dictionary<string, string> values = new Dictionary<string, string>();

		private static string file { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt"); } }

		// one "key<TAB>value" line each
		internal static void load()
		{
			values.Clear();
			if (!File.Exists(file))
				return;
			foreach (string line in File.ReadAllLines(file))
			{
				int tab = line.IndexOf('\t');
				if (tab > 0)
					values[line.Substring(0, tab)] = line.Substring(tab + 1);
			}
		}

		public static void Save()
		{
			List<string> lines = new List<string>();
			foreach (KeyValuePair<string, string> pair in values)
				lines.Add(pair.Key + "\t" + pair.Value);
			Directory.CreateDirectory(Application.persistentDataPath);
			File.WriteAllLines(file, lines);
		}

		public static string GetString(string aKey) { return GetString(aKey, ""); }
		public static string GetString(string aKey, string aDefault) { string v; return values.TryGetValue(aKey, out v) ? v : aDefault; }
		public static int GetInt(string aKey) { return GetInt(aKey, 0); }
		public static int GetInt(string aKey, int aDefault) { int v; return values.ContainsKey(aKey) && int.TryParse(values[aKey], out v) ? v : aDefault; }
		public static void SetString(string aKey, string aValue) { values[aKey] = aValue.Replace("\n", " "); Save(); }
		public static void SetInt(string aKey, int aValue) { values[aKey] = aValue.ToString(); Save(); }
	}
}
