/*
 * A persistent singleton that parses a JSON text asset into a table at Start, then returns the
 * text for a key, or "NO KEY FOUND" when the key is absent. GetLocalisedText relies on Start
 * having filled results.
 */
using UnityEngine;
using System.Collections;

public class LocalisationManager : MonoSingleton<LocalisationManager>
{
	[SerializeField] private TextAsset localistationFile;
	private Hashtable results;
	
	void Awake()
	{
		Instance = this;
		DontDestroyOnLoad( this );
	}
	
	// Use this for initialization
	void Start ()
	{
		results = (Hashtable)MiniJSON.jsonDecode( localistationFile.text );
	}
	
	public string GetLocalisedText( string key )
	{
		if( results.Contains( key ) )
			return results[key].ToString();
		else
			return "NO KEY FOUND";
	}
	
}
