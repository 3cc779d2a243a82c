using UnityEngine;
using System.Collections.Generic;

// there is just one of these MonoBehaviours that we assemble any dynamically generated menus from
public class SettingsManager : MonoBehaviour {
	
	Dictionary<string, object> jsonData = new Dictionary<string, object>(); // the parsed json dictionary
	
	// Use this for initialization
	void Start() {
		// read the json file into an object
		TextAsset json = (TextAsset)Resources.Load("JSONFiles/Settings", typeof(TextAsset));
		// convert it to a dictionary
		if(json != null)
			jsonData = (Dictionary<string,object>)Json.Deserialize(json.text);			
	}
	
	/// <summary>
	/// Returns null when the file was missing or there is no "settings" key. The cast throws if
	/// that value is not a dictionary.
	/// </summary>
	public Dictionary<string,object> GetJSONSettings(){
		foreach( KeyValuePair<string,object> item in jsonData  ){
			if( item.Key == "settings" ){
				Debug.Log((Dictionary<string,object>)item.Value);
				return (Dictionary<string,object>)item.Value;
			}
		}
		return null;
	}
}
