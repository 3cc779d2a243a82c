using UnityEngine;

[System.Serializable]
public class Life
{
	public float initialDelay   ;  //This is the time when the life element appears for the first time. (The time it will take to appear)
    public float lifeTime       ;   //This is the time that will take the life element to move through the screen.
    public float respawnTime    ;   //This is the time that it will take to appear again the life element
    /// <summary>
    /// Defaults to -1 and probability to 1.0 unless set in the inspector.
    /// </summary>
    public int   livesNumber    = -1;   //This is the number of lifes that this life element can count
    public float probability     = 1.0f; //This is the probability for the target to have one.
}

[System.Serializable]
public class ScoreSettings
{
    public int minScore;
    public int maxScore;
}

[System.Serializable]
public class Activity   //The activity that this target will have.
{
	public Vector2  speed;                      //This is the speed of the target
    /// <summary>
    /// Created inline so the nested settings are never null.
    /// </summary>
    public Size  size       = new Size();       //This are the size settings
    public Position 	positioning = new Position(); 	//This are the position settings
}

/// <summary>
/// This top-level Size differs from TargetSettings.Size. Inside TargetSettings, "Size" resolves to
/// the nested class.
/// </summary>
[System.Serializable]
public class Size
{
    public SIZE initialSize ;   //The size when the target is activated
    public SIZE endSize     ;   //The size that the target will have at the end
    public float duration   ;   //The time that it will take to grow/shrink
    public float startDelay ;   //The time it will take to start growing/shrinking
    public bool loop        ;   //Growing/Shrinking really messes with the accuracy calculations, so care with this variable
    /// <summary>
    /// Still public, so it is serialized even though the inspector does not show it.
    /// </summary>
    [HideInInspector]
    public float maxSize    ;
    
    public Size (){}
}

[System.Serializable]
public class Position
{
    public WALL_LOCATION vertical   ;   //   Which side should it be.
    public float horizontal         ;   //   This is a percentage from 0 to 1, where the horizontal position where the target starts on the goal is
    public float boundBox           ;   //   The vertical movement bound box
	
    public Position (){}
}


[System.Serializable]
public class WallTargetSettings
{
	public TARGET_TYPE  id;
	
    /// <summary>
    /// All nested settings are created inline, so a new instance never holds null parts.
    /// </summary>
    public ScoreSettings scoreSettings      = new ScoreSettings();
    public Life          life               = new Life();
    public Activity      activity           = new Activity();  
    
    public WallTargetSettings(){}
}
