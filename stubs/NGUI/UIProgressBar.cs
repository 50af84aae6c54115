// Stand-in for NGUI's (3.x) UIProgressBar and its kinds UISlider and UIScrollBar: a value from 0 to 1
// and the widgets that draw the bar.
using UnityEngine;

public class UIProgressBar : MonoBehaviour
{
	public UIWidget foregroundWidget;
	public UIWidget backgroundWidget;
	private float current = 1f;

	public float value
	{
		get { return current; }
		// Setting the value redraws nothing and fires no onChange, unlike NGUI.
		set { current = Mathf.Clamp01(value); }
	}
}

public class UISlider : UIProgressBar
{
}

public class UIScrollBar : UISlider
{
}
