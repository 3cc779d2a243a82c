using UnityEngine;

/// <summary>
/// GameLevel is the base for any game mechanic which requires shooting control
/// </summary>
public class GameLevel
{
    #region Members
    public LevelSettings _settings = new LevelSettings();
    public DIFFICULTY difficultyLevel = DIFFICULTY.NORMAL;

    [SerializeField] protected ObstacleTarget.ID _obstacle = ObstacleTarget.ID.NONE;
    [SerializeField] private bool _allowLastObstacle = false;

    protected int _indexID;
    protected bool _hasBeenPlayed = false; //Has the user played this level before (for sidebar purpose)    
    protected int _currentHits;
    protected int _availableRounds;

    private bool _isInitialized = false; //First time? then it was never set up before
    #endregion

    #region Properties
    /// <summary>
    /// ID in the array of levels available in this kind of game mode
    /// </summary>
    public int IndexID { get { return _indexID; } set { _indexID = value; } }

    public bool HasBeenPlayed { get { return _hasBeenPlayed; } set { _hasBeenPlayed = value; } }

    public int CurrentHits { get { return _currentHits; } set { _currentHits = value; } }

    /// <summary>
    /// Zero or negative rounds means the level never ends by round count.
    /// </summary>
    public bool IsRoundBased { get { return (_settings.rounds > 0) ? true : false; } }

    /// <summary>
    /// With 5 rounds and 3 available, this gives 2 tries. Before InitialSetup, _availableRounds is
    /// 0, so tries equals rounds.
    /// </summary>
    public virtual int CurrentTries { get { return _settings.rounds - _availableRounds; } }

    public int AvailableRounds { get { return _availableRounds; } }

    public bool DisplaySuccessText { get { return (_settings.roundInformation != string.Empty) ? true : false; } }

    /// <summary>
    /// Virtual: because I'll edit values for training only
    /// </summary>
    public virtual float Distance { get { return _settings.distance; } }

    /// <summary>
    /// Virtual: because I'll edit values for training only
    /// </summary>
    public virtual float Range { get { return _settings.positionRange; } }

    public ObstacleTarget.ID Obstacle { get { return _obstacle; } set { _obstacle = value; } }

    public bool AllowLastObstacle { get { return _allowLastObstacle; } set { _allowLastObstacle = value; } }

    public bool IsInitialized { get { return _isInitialized; } }

    /// <summary>
    /// Virtual because I will edit values for training only
    /// </summary>
    public virtual bool CanPassNextRound { get { return (_currentHits >= _settings.successHits) ? true : false; } }

    /// <summary>
    /// Check for initial help screen
    /// </summary>
    public bool CanDisplayIntroMessage { get { return (!_settings.roundInformation.Equals(string.Empty)); } }

    /// <summary>
    /// Used by some game mechanisms to make a decision whether to keep running or not
    /// </summary>
    public virtual bool AllTargetsHit { get { return false; } }
    #endregion

    #region Functions    
    public virtual void Init()
    {

    }

    /// <summary>
    /// Reset default values
    /// </summary>
    public virtual void Reset()
    {
        // _availableRounds is left as is here; InitialSetup restores it.
        _currentHits = 0;
        _isInitialized = false;
    }

    /// <summary>
    /// Global setup for each game mechanic
    /// </summary>
    protected void InitialSetup()
    {
        if(!_isInitialized)
        {
            _isInitialized = true;            
        }

        // Runs on every call, not only the first, so each setup refills the rounds.
        _availableRounds = _settings.rounds;        
        SetupObstacles();
    }

    protected virtual void SetupObstacles()
    {
        // Without an ObstacleManager, existing obstacles are left untouched.
        if (ObstacleManager.Instance == null)
            return;

        //No ghost spheres for first level
        //used also to avoid ghost sphere on challenges / wall / practice
        if(!_allowLastObstacle)
            RemoveAllObstacles();

        // Runs after the removal so the new obstacle is not cleared.
        if (_obstacle != ObstacleTarget.ID.NONE)
            BringInObstacle();
    }

    protected virtual void BringInObstacle()
    {
        
    }

    protected virtual void RemoveAllObstacles()
    {
        
    }

    public virtual void UpdateLevel()
    {

    }

    public virtual void Finish()
    {
        _hasBeenPlayed = true;
    }

    public virtual bool ShouldEnd()
    {
        //Round-based game has 0 rounds left
        if (CurrentTries >= _settings.rounds && IsRoundBased)
            return true;

        return false;
    }
    #endregion

    public virtual void AdditionalBehaviours()
    {

    }
}
