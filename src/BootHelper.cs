using UnityEngine;


public class BootHelper : MonoBehaviour {

	// The boot scene has made the lasting objects: go on to the map.
	void Start()
	{
		StartCoroutine(GameData.Instance.LoadLevel(SCENES.MAP));
	}
}
