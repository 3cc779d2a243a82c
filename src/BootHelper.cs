using UnityEngine;


public class BootHelper : MonoBehaviour {

	// The boot scene has made the lasting objects: the dated events hear the date, the comeback notifications are scheduled, then the map.
	void Start()
	{
		LocalNotifications.ScheduleAllNotifactions();
		PlayerManager.FireDatedEvents();
		// The map load starts after both calls above have run.
		StartCoroutine(GameData.Instance.LoadLevel(SCENES.MAP));
	}
}
