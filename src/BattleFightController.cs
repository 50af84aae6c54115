/*
 * An empty MonoBehaviour whose Start and Update contain no code.
 */
using UnityEngine;

public class BattleFightController : MonoBehaviour {

	void Start () {
	
	}
	
	void Update () {
	
	}
}
