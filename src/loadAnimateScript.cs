using UnityEngine;
using System.Collections;

/// <summary>
/// Used to animate prefabs that holding the <see cref="UISpriteAnimation"> script
/// </summary>
public class loadAnimateScript : MonoBehaviour {
	
	private UISpriteAnimation anim = null;
	private bool resetting = false;
	private bool animate = true;

	// Use this for initialization
	void Start () {
		animate = true;
		resetting = false;
		anim = this.GetComponent<UISpriteAnimation>();
	}
	
	// Update is called once per frame
	void Update () {
		// When the animation stops, one reset is scheduled. resetting stops Update from queueing
		// more during the 0.4 s wait.
		if(!anim.isPlaying && !resetting && animate){
			resetting = true;
			StartCoroutine(resetAnimation());
		}
	}

	/// <summary>
	/// Reset animation's frame to restart
	/// </summary>
	IEnumerator resetAnimation(){
		yield return new WaitForSeconds(0.4f);
		anim.Reset();
		resetting = false;
	}

	/// <summary>
	/// Passing false stops future restarts, but a reset that is already waiting still runs.
	/// </summary>
	public void setAnimate(bool newAnimate){
		animate = newAnimate;
	}
}
