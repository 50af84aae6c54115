// Stand-in for NGUI's (3.x) UISpriteAnimation: plays the atlas sprites named namePrefix... at framesPerSecond.
// The atlas art is not here; the animation loops, as NGUI's does by default, so it keeps playing.
using UnityEngine;

public class UISpriteAnimation : MonoBehaviour
{
	public string namePrefix = "";
	public int framesPerSecond = 30;
	private bool playing = true;

	public bool isPlaying { get { return playing; } }

	// back to the first frame, playing
	public void Reset()
	{
		playing = true;
	}
}
