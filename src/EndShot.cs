/*
 * Advances the current minigame to its next chance when EndCurrentShot is invoked.
 */
using UnityEngine;

public class EndShot : MonoBehaviour 
{
	public void EndCurrentShot()
	{
		GameData.MinigameObject.NextChance ();
	}
}
