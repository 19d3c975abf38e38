/*
 * Holds key/value pairs with optional comments in three parallel ArrayLists kept at matching
 * indexes, so every add or remove touches all three. loadIni reads a file under
 * Application.dataPath, load reads a TextAsset from Resources, and saveIni writes back under
 * Application.dataPath. Both loaders reset the lists and pass each parsed line to Set, so a
 * repeated key keeps its first position and its last value.
 */
using UnityEngine;
using System.Collections;
using System.IO;

public class iniParser{
	ArrayList keys = new ArrayList();
	ArrayList vals = new ArrayList();
	ArrayList comments = new ArrayList();

	public iniParser() {}

	public iniParser(string file){
		load(file);
	}

	public void ClearAll() {
		keys.Clear();
		vals.Clear();
		comments.Clear();
	}

	public bool IsExist(string file) {
		string configPath = Application.dataPath + "/" + file + ".ini";
		if(!System.IO.File.Exists(configPath)){ 
			return false;
		}else{ 
			return true;
		}
	}
	
	public void Set(string key, string val) {
		// An existing key keeps its index; a new key is appended with an empty comment.
		for (int i=0; i < keys.Count; i++) {
			if (keys[i].ToString() == key) {
				vals[i] = val;
				return;
			}
		}

		keys.Add(key);
		vals.Add(val);
		comments.Add("");
	}

	public void Set(string key, string val, string comment) {
		for (int i=0; i < keys.Count; i++) {
			if (keys[i].ToString() == key) {
				vals[i] = val;
				comments[i] = comment;
				return;
			}
		}

		keys.Add(key);
		vals.Add(val);
		comments.Add(comment);
	}

	public string Get(string key) {
		
		for(int i=0; i < keys.Count; i++) {
			if (keys[i].Equals(key)) {
				// Strips CR and LF, which load can leave because it splits only on '\n'. A missing
				// key returns an empty string.
				return (vals[i].ToString().Replace("\r","").Replace("\n",""));
			}
		}
		return "";
	}

	public string[] GetLine(string key) {
		// A missing key returns the three-element array with all entries null.
		string[] TempArr = new string[3];
		for(int i=0; i < keys.Count; i++) {
			if (keys[i].Equals(key)) {
				TempArr[0] = keys[i].ToString();
				TempArr[1] = vals[i].ToString();
				TempArr[2] = comments[i].ToString();
				return TempArr;
			}
		}
		return TempArr;
	}

	public void Remove(string key) {
		for (int i=0; i < keys.Count; i++) {
			if (keys[i].ToString() == key) {
				keys.RemoveAt(i);
				vals.RemoveAt(i);
				comments.RemoveAt(i);
				return;
			}
		}
		Debug.LogWarning("Key not found");
	}
	
	public void saveIni(string file){
		
		// Saving Ini.
		TextWriter tw = new StreamWriter(Application.dataPath + "/" + file + ".ini");
		// Write to Ini.
		for (int i=0; i<keys.Count; i++) {
			// A line with a comment is written as key=value //comment.
			if (comments[i].Equals("")) {
				tw.WriteLine( keys[i] + "=" + vals[i]);
			}else{
				tw.WriteLine( keys[i] + "=" + vals[i]+" //" +comments[i]);
			}
		}
		
		tw.Close();
	}
	public void load(string file){
		keys = new ArrayList(); 
		vals = new ArrayList();
		comments = new ArrayList(); 
		// The first seven characters of file are dropped to form the Resources path, so file must
		// be at least that long.
		TextAsset txt = Resources.Load<TextAsset>(file.Substring(7, file.Length-7));
		string str = txt.text;
		string[] fileLines = str.Split('\n');
		string fileLine = "";
		int indexString;
		int indexComment;

		try{
			for (int ctr=0; ctr<fileLines.Length;ctr++)
			{
				fileLine = fileLines[ctr];
				if (fileLine != "") {
					indexString = fileLine.IndexOf("=");
					indexComment = fileLine.IndexOf("//");

					// A line is used only if it has '=' after position 0 and any '//' comes after
					// it; key and value are not trimmed. Example: 'hp=5 //max' gives key 'hp',
					// value '5 ' and comment '/max', because the comment starts one character
					// after the first slash.
					if(indexString > 0 && (indexComment == -1 || indexComment > indexString)){
						if(indexComment!=-1){
							Set(fileLine.Substring(0,indexString), fileLine.Substring(indexString+1,indexComment-(indexString+1)),fileLine.Substring(indexComment+1));
						}else{
							Set(fileLine.Substring(0,indexString), fileLine.Substring(indexString+1));
						}
					}
				}
			}
		}

		catch(IOException ex)
		{
			Debug.Log("Error opening " + file + ".ini");
			Debug.LogWarning(ex);
		}
	}

	public void loadIni(string file){
		keys = new ArrayList(); 
		vals = new ArrayList();
		comments = new ArrayList();

		string line=""; 
		string filePath = Application.dataPath + "/" + file + ".ini";
		int indexString;
		int indexComment;
		
		try
		{
			using (StreamReader sr = new StreamReader(filePath))
			{
				// Read in all the content, line by line.
				while ((line = sr.ReadLine()) !=null)
				{	
					indexString = line.IndexOf("=");
					indexComment = line.IndexOf("//");

					if(indexString > 0 && (indexComment == -1 || indexComment > indexString)){
						if(indexComment!=-1){
							Set(line.Substring(0,indexString), line.Substring(indexString+1,indexComment-(indexString+1)),line.Substring(indexComment+1));
						}else{
							Set(line.Substring(0,indexString), line.Substring(indexString+1));
						}
					}
				}
				sr.Close();
				Debug.Log(file + " Loaded");
			}
		}
		catch(IOException ex)
		{
			Debug.Log("Error opening " + file + ".ini");
			Debug.LogWarning(ex);
		}
	}

	public int Count() {
		return keys.Count;
	}
}
