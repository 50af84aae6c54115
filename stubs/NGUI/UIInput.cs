// Stand-in for NGUI's (3.x) UIInput: the typed value, checked a character at a time by onValidate
// and shown in its label.
using UnityEngine;

public class UIInput : MonoBehaviour
{
	// returns the character to add, or 0 to refuse it
	public delegate char OnValidate(string text, int charIndex, char addedChar);

	public OnValidate onValidate;
	public UILabel label;
	private string current = "";

	public string value
	{
		get { return current; }
		set { current = value ?? ""; showValue(); }
	}

	// what typing does: each character goes through onValidate, then the label shows the value
	public void Insert(string aText)
	{
		foreach (char typed in aText) {
			// Appends at the end, where NGUI inserts at the caret.
			char added = onValidate != null ? onValidate(current, current.Length, typed) : typed;
			if (added != 0)
				current += added;
		}
		showValue();
	}

	private void showValue()
	{
		if (label == null)
			label = GetComponentInChildren<UILabel>();
		if (label != null)
			label.text = current;
	}
}
