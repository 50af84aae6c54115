using UnityEngine;
using System.IO;

/// <summary>
/// Scene object that keeps text files in the device's data folder (Application.persistentDataPath),
/// such as the reference data cache SHREFDATA.txt.
/// </summary>
public class JsonFileController : MonoBehaviour {

	private string getPath(string aFile){
		return Path.Combine(Application.persistentDataPath, aFile);
	}

	//whether the file is there with something in it
	public bool checkContent(string aFile){
		string path = getPath(aFile);
		return File.Exists(path) && new FileInfo(path).Length > 0;
	}

	//the file's text, empty when there is no file
	public string readContent(string aFile){
		string path = getPath(aFile);
		if(!File.Exists(path)){
			return string.Empty;
		}
		return File.ReadAllText(path);
	}

	public void saveContent(string aFile, string aText){
		Directory.CreateDirectory(Application.persistentDataPath);
		File.WriteAllText(getPath(aFile), aText);
	}
}
