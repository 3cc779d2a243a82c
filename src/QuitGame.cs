/*
 * Leaves the game for a chosen scene: it raises WillQuitGame, waits 0.3 seconds, pauses, then
 * starts GameData's quit coroutine.
 */
using UnityEngine;
using System.Collections;

public class QuitGame : MonoBehaviour 
{
	public SCENES sceneToCall;
	public delegate void HandleWillQuitGame();
	public static event HandleWillQuitGame WillQuitGame;
	
	public void GoToScene()
	{
		StartCoroutine( QuitEvent() );
	}

	IEnumerator QuitEvent()
	{

		if( WillQuitGame != null )
			WillQuitGame();

		yield return StartCoroutine(GameData.WaitSeconds(0.3f));
		
		GameData.Instance.PauseGame (true);


		// In tutorial mode the Tutorial scene overrides sceneToCall, and the override stays in the
		// field.
		sceneToCall = (GameData.SelectedGameType == GameData.GAME_TYPE.Tutorial) ? SCENES.Tutorial : sceneToCall;

		
		StartCoroutine( GameData.Instance.QuitGame (sceneToCall) );

		yield return true;
	}
}
