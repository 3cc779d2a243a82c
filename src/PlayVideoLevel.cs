/*
 * Scene that plays the movie named by GameData.VideoToPlay full screen and then returns to the
 * previous level. Start switches to landscape and runs PlayVideo. PlayVideo plays the movie,
 * unpauses the game, restores portrait and loads the previous level.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PlayVideoLevel : MonoBehaviour
{      
    void Awake ()
    {
        GameData.CheckInstance ();
    }
    void Start ()
    {
        Screen.orientation = ScreenOrientation.LandscapeLeft;

        StartCoroutine (PlayVideo ());
    }
    void OnApplicationPause (bool pause)
    {
        // Playing a full-screen movie on a handheld pauses the player, so this logs pause when the
        // movie starts and resume when it ends.
        if (pause)
            Debug.Log ("Pausing Unity to Play video");
        else
            Debug.Log ("Video Finished Playing");
    }
    IEnumerator PlayVideo ()
    {
        // The ".mov" extension is appended to the stored name. Hidden controls give the viewer no
        // on-screen playback controls.
        Handheld.PlayFullScreenMovie (GameData.VideoToPlay + ".mov", Color.black, FullScreenMovieControlMode.Hidden, FullScreenMovieScalingMode.AspectFit);

        // Short waits separate the movie's end, the unpause, the orientation change and the level
        // load.
        yield return StartCoroutine (GameData.WaitSeconds (.8f));

        GameData.Instance.PauseGame (false);

        Screen.orientation = ScreenOrientation.Portrait;

        yield return new WaitForSeconds (.1f);

        StartCoroutine (GameData.Instance.LoadPreviousLevel ());
    }
}
