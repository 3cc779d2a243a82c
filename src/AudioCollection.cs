using UnityEngine;

/// <summary>
/// Sound effect.
/// </summary>
[System.Serializable]
public class SFX 
{
    /// <summary>
    /// The audio clip.
    /// </summary>
    public AudioClip audioClip;
    
    /// <summary>
    /// The type.
    /// </summary>
    public SOUND_TYPE type;
    
    /// <summary>
    /// The loop.
    /// </summary>
    public bool loop;
    
    /// <summary>
    /// The volume.
    /// </summary>
    public float volume = 1.0f;
    
    /// <summary>
    /// The pitch.
    /// </summary>
    public float pitch = 1.0f;
    
    /// <summary>
    /// Function to get the volume.
    /// </summary>
    /// <returns>
    /// The volume.
    /// </returns>
    public float GetVolume()
    {
	    // SFX uses the effects volume and every other type uses the music volume. A global volume
	    // of 0.5 times a volume of 0.8 gives 0.4.
	    float base_vol = (type == SOUND_TYPE.SFX) ? GameData.PlayerStats.SoundFXGlobalVolume : GameData.PlayerStats.MusicGlobalVolume;
	    return base_vol  * volume;
	}
}

// MINIGAME AUDIO DEFINITIONS //
[System.Serializable]
public class MinigameAudio {
    // Standard used by every game. Override what you need, or add new SFXs on top
    public StandardSounds standardAudio = new StandardSounds();
}

/// <summary>
/// Sounds common to all games
/// </summary>
[System.Serializable]
public class StandardSounds {
    public SFX outdoor;
    public SFX indoor;
    public SFX kickBall;
    public SFX countUpHUD;
    public SFX timerCountDown;
    public SFX streakBonus;
    
    // End
    public SFX lostLife;
    public SFX lostShield;
    public SFX addTime;
    public SFX addLife;
    public SFX bonusPopIn;
    public SFX endScreenIn;
    public SFX endScreenMedal;
    public SFX countUpEndScreen;
    public SFX fail;
    public SFX stamp;
    
}

/// <summary>
/// Sounds for MinigameWall
/// </summary>
[System.Serializable]
public class MinigameWallAudio : MinigameAudio {
    
    // Gameplay
    public SFX targetHit;
    public SFX missedShot;
    
    // Round Ended
    public SFX multipleHit;
    public SFX roundInfoIn;
    public SFX roundInfoOut;
    public SFX roundPassed;
    public SFX multiplierAddedHUD;
    public SFX multiplierLost;

}


/// <summary>
/// Sound collection.
/// </summary>
[System.Serializable]
public class AudioCollection
{
    public MinigameWallAudio minigameWall = new MinigameWallAudio();
    
    /// <summary>
    /// Gets the current minigame audio.
    /// </summary>
    /// <value>
    /// The current game.
    /// </value>
    public MinigameAudio CurrentGame {
        get {
            // Every type, listed or not, returns minigameWall. Callers get a MinigameAudio, so
            // wall-only sounds need a cast to MinigameWallAudio.
            MINIGAME_TYPE minigame = GameData.MinigameObject.CurrentMinigame.Type;
            switch (minigame) {
			case MINIGAME_TYPE.WALL:
				return minigameWall;
				default: return minigameWall;
		}
            
        }
    }
}
