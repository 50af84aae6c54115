using UnityEngine;

/// <summary>
/// The script attached to <see cref="LoadingScreen.prefab"/> that is used to reset game's
/// screen resolution
/// </summary>
public class StartGameScript : MonoBehaviour {

	// Use this for initialization
	void Awake () {
		// Awake runs before any Start, so the resolution is reset before the loading screen's
		// scripts start.
		CommonAPI.setScreenResolution();
	}
	
	// Update is called once per frame
	void Update () {
	}
}
