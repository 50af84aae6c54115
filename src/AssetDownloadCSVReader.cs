using UnityEngine;
using System;
using System.Collections.Generic;
using System.Text;

/// <summary>
/// Texts of the screens shown before the reference data is there (asset download, sign-up, connect),
/// read from the game's own file Resources/CSV/AssetDownloadText: a line a key, a column a language
/// (the header names each column by its LanguageType word, e.g. ENGLISH, THAI).
/// </summary>
public class AssetDownloadCSVReader : MonoBehaviour {

	private string[] languages;
	private Dictionary<string, string[]> textDict;
	private Dictionary<UILabel, string> labelKeyDict;

	void Awake(){
		textDict = new Dictionary<string, string[]>();
		labelKeyDict = new Dictionary<UILabel, string>();
		foreach(string line in ((TextAsset)Resources.Load("CSV/AssetDownloadText")).text.Split('\n')){
			string trimmed = line.TrimEnd('\r');
			if(trimmed == string.Empty || trimmed.StartsWith("#")){
				continue;
			}
			List<string> fields = readFields(trimmed);
			string key = fields[0];
			fields.RemoveAt(0);
			if(languages == null){
				languages = fields.ToArray();
			}else{
				textDict[key] = fields.ToArray();
			}
		}
	}

	//the fields of a CSV line; a field in double quotes may hold commas ("" is a quote)
	private List<string> readFields(string aLine){
		List<string> fields = new List<string>();
		StringBuilder field = new StringBuilder();
		bool quoted = false;
		for(int i = 0; i < aLine.Length; i++){
			char c = aLine[i];
			if(quoted){
				if(c == '"' && i + 1 < aLine.Length && aLine[i + 1] == '"'){
					field.Append('"');
					i++;
				}else if(c == '"'){
					quoted = false;
				}else{
					field.Append(c);
				}
			}else if(c == '"'){
				quoted = true;
			}else if(c == ','){
				fields.Add(field.ToString());
				field.Length = 0;
			}else{
				field.Append(c);
			}
		}
		fields.Add(field.ToString());
		return fields;
	}

	//the key's text in the game's language (Constants.LANGUAGE), English where it has none; the key itself if unknown
	public string getText(string aKey){
		string[] texts;
		if(!textDict.TryGetValue(aKey, out texts)){
			return aKey;
		}
		int column = Array.IndexOf(languages, CommonAPI.getEnumWord(Constants.LANGUAGE));
		if(column < 0 || column >= texts.Length || texts[column] == string.Empty){
			column = 0;
		}
		return texts[column];
	}

	//every label under the root (inactive ones too) whose text or object name is a key gets that key's text;
	//a label keeps its key, so calling again after a language change puts the new language's text
	public void replaceTextInChildren(GameObject aRoot){
		foreach(UILabel label in aRoot.GetComponentsInChildren<UILabel>(true)){
			string key;
			if(!labelKeyDict.TryGetValue(label, out key)){
				if(textDict.ContainsKey(label.text)){
					key = label.text;
				}else if(textDict.ContainsKey(label.gameObject.name)){
					key = label.gameObject.name;
				}else{
					continue;
				}
				labelKeyDict[label] = key;
			}
			label.text = getText(key);
		}
	}
}
