/*
 * Registers this component as GameData.Player and applies the half-time rotation on Awake.
 */
using UnityEngine;

public class SoccerPlayer : MonoBehaviour
{
	private void Awake()
	{
        GameData.CheckInstance();
		GameData.Player = this;
		GameData.HalfTimeRotation(base.transform);
	}

	public void Reset()
	{
	}
}
