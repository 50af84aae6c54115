// Stand-in for NGUI's (3.x) UIToggle (a checkbox): its value, which a click flips.
using UnityEngine;

public class UIToggle : MonoBehaviour
{
	public bool value;

	private void OnClick()
	{
		if (enabled)
			value = !value;
	}
}
