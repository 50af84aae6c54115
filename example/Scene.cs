// The scene that Unity would load: the root objects that the game finds by name before any prefab,
// with their components, and the NGUI root with its panel manager, anchors and masks. It also starts
// the game's server stand-in and points the standard http_proxy setting at it.
using System;
using System.IO;
using UnityEngine;

public static class Scene
{
	public static GameServer server;

	// builds the scene over the saved data in aDataPath (PlayerPrefs, caches, the server's players)
	public static void start(string aDataPath)
	{
		stop();
		Engine.reset(Path.Combine(aDataPath, "device"));
		startServer(Path.Combine(aDataPath, "server"));
		Engine.loadScene(build);
	}

	private static void build()
	{
		//services
		add("Game", null, typeof(Game));
		add("AudioController", null, typeof(AudioController));
		add("CommonScreenObject", null, typeof(CommonScreenObject));
		add("NetworkController", null, typeof(NetworkController), typeof(RefDataController));
		add("SdkController", null, typeof(SdkController));
		add("JsonFileController", null, typeof(JsonFileController));
		add("DynamicDataController", null, typeof(DynamicDataController));
		add("DailyLoginController", null, typeof(DailyLoginController));
		add("TriggeredTutorialController", null, typeof(TriggeredTutorialController));
		add("MetapsPluginAndroid", null, typeof(MetapsPluginAndroid));
		add("StartGameScript", null, typeof(StartGameScript));

		//ui
		GameObject uiRoot = add("UI Root", null, typeof(UIRoot));
		add("Camera", uiRoot, typeof(Camera));
		add("BG Root", uiRoot);
		add("Panel_Manager", uiRoot);
		foreach (string anchor in new string[] { "Anchor_back", "Anchor_centre", "Anchor_left", "Anchor_right", "Anchor_topRight", "Anchor_front", "Anchor_frontFront" })
			add(anchor, uiRoot, typeof(TweenPosition)).GetComponent<TweenPosition>().enabled = false;
		foreach (string mask in new string[] { "blackmask", "blackmask_popup", "collider_popup" })
		{
			GameObject maskObject = add(mask, uiRoot, typeof(UISprite), typeof(TweenAlpha), typeof(BoxCollider));
			maskObject.GetComponent<UISprite>().alpha = 0f;
			maskObject.GetComponent<TweenAlpha>().enabled = false;
			maskObject.GetComponent<BoxCollider>().enabled = false;
		}

		add("ViewController", null, typeof(ViewController));
	}

	// the server stand-in on this machine, and the standard proxy setting pointing the game's URLs at it
	public static void startServer(string aFolder)
	{
		server = new GameServer(aFolder);
		server.start();
		Environment.SetEnvironmentVariable("http_proxy", "http://127.0.0.1:" + server.getPort());
	}

	public static void stop()
	{
		if (server != null)
			server.stop();
		server = null;
	}

	private static GameObject add(string aName, GameObject aParent, params Type[] aComponents)
	{
		GameObject created = new GameObject(aName);
		if (aParent != null)
			created.transform.parent = aParent.transform;
		foreach (Type component in aComponents)
			created.AddComponent(component);
		return created;
	}
}
