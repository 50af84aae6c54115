// Stand-in for NGUI's (3.x) UIRoot: the height of the UI in virtual pixels.
using UnityEngine;

public class UIRoot : MonoBehaviour
{
	public int activeHeight = 720;
}
