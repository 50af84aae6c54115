// Stand-in for NGUI's (3.x) UITweener and its tweens TweenAlpha, TweenColor, TweenPosition, TweenRotation,
// TweenScale. Enabling a tween plays it: after its delay, each frame moves its value from `from` to `to`
// over duration seconds and applies it to the object; a Once tween then stops and tells eventReceiver.
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
	public enum Style { Once, Loop, PingPong }

	public Style style = Style.Once;
	public float delay;
	public float duration = 1f;
	public GameObject eventReceiver;
	public string callWhenFinished;

	private bool begun;
	private float delayLeft;
	private float factor;
	private float direction = 1f;

	// the value at this point (0 = from, 1 = to) put on the object
	protected abstract void apply(float aFactor);

	private void Update()
	{
		if (!begun) {
			begun = true;
			delayLeft = delay;
		}
		if (delayLeft > 0f) {
			delayLeft -= Time.deltaTime;
			return;
		}
		factor += (duration > 0f ? Time.deltaTime / duration : 1f) * direction;

		if (style == Style.Loop && factor > 1f) {
			factor -= Mathf.Floor(factor);
		} else if (style == Style.PingPong && factor > 1f) {
			factor = 2f - factor;
			direction = -1f;
		} else if (style == Style.PingPong && factor < 0f) {
			factor = -factor;
			direction = 1f;
		} else if (style == Style.Once && factor >= 1f) {
			factor = 1f;
			apply(1f);
			enabled = false;
			if (eventReceiver != null && !string.IsNullOrEmpty(callWhenFinished))
				eventReceiver.SendMessage(callWhenFinished, this, SendMessageOptions.DontRequireReceiver);
			return;
		}
		apply(factor);
	}

	// back to `from`, with the delay to wait again
	public void ResetToBeginning()
	{
		begun = false;
		factor = 0f;
		direction = 1f;
		apply(0f);
	}

	// the older name of ResetToBeginning
	public void Reset()
	{
		ResetToBeginning();
	}

	public void PlayForward()
	{
		direction = 1f;
		enabled = true;
	}
}

public class TweenAlpha : UITweener
{
	public float from = 1f;
	public float to = 1f;

	protected override void apply(float aFactor)
	{
		UIWidget widget = GetComponent<UIWidget>() ?? GetComponentInChildren<UIWidget>();
		if (widget != null)
			widget.alpha = from + (to - from) * aFactor;
	}
}

public class TweenColor : UITweener
{
	public Color from = Color.white;
	public Color to = Color.white;

	protected override void apply(float aFactor)
	{
		UIWidget widget = GetComponent<UIWidget>() ?? GetComponentInChildren<UIWidget>();
		if (widget != null)
			widget.color = Color.Lerp(from, to, aFactor);
	}
}

public class TweenPosition : UITweener
{
	public Vector3 from;
	public Vector3 to;

	protected override void apply(float aFactor)
	{
		transform.localPosition = Vector3.Lerp(from, to, aFactor);
	}
}

public class TweenRotation : UITweener
{
	public Vector3 from;
	public Vector3 to;

	protected override void apply(float aFactor)
	{
		transform.localEulerAngles = Vector3.Lerp(from, to, aFactor);
	}
}

public class TweenScale : UITweener
{
	public Vector3 from = Vector3.one;
	public Vector3 to = Vector3.one;

	protected override void apply(float aFactor)
	{
		transform.localScale = Vector3.Lerp(from, to, aFactor);
	}
}
