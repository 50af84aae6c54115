using System;

/// <summary>
/// Text class: a text of the reference data
/// </summary>

[Serializable]
public class Text
{
	private string textId;
	private string textRefId;
	private string reference;
	private string text;
	
	public Text(string aTextId, string aTextRefId, string aReference, string aText){
		textId = aTextId;
		textRefId = aTextRefId;
		reference = aReference;
		text = aText;
	}
	
	public string getText(){
		return text;
	}
}
