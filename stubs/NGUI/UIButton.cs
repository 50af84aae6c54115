// Stand-in for NGUI's (3.x) UIButton: isEnabled switches the collider that takes the clicks, and
// UpdateColor tints the button's widget with its normal or disabled colour.
using UnityEngine;

public class UIButton : MonoBehaviour
{
	public Color disabledColor = Color.grey;
	private bool colorKept;
	private Color defaultColor;

	public bool isEnabled
	{
		get {
			Collider box = GetComponent<Collider>();
			return enabled && box != null && box.enabled;
		}
		set {
			Collider box = GetComponent<Collider>();
			if (box != null)
				box.enabled = value;
			else
				enabled = value;
			UpdateColor(value, false);
		}
	}

	public void UpdateColor(bool aShouldBeEnabled, bool aImmediate)
	{
		UIWidget widget = GetComponentInChildren<UIWidget>();
		if (widget == null)
			return;
		if (!colorKept) {
			defaultColor = widget.color;
			colorKept = true;
		}
		widget.color = aShouldBeEnabled ? defaultColor : disabledColor;
	}
}
