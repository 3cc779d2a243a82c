using UnityEngine;


public class BootHelper : MonoBehaviour {

	// The boot scene has made the lasting objects: the dated events hear the date, then the map.
	void Start()
	{
		PlayerManager.FireDatedEvents();
		StartCoroutine(GameData.Instance.LoadLevel(SCENES.MAP));
	}
}
