/// <summary>
/// Groups string constants naming games and modes. COUNT is a separately fixed integer and is not
/// derived from the listed names.
/// </summary>
public class GAMES
{
    #region Constants

    public const string DOWNING    = "Downing";
    public const string HENDERSON  = "Henderson";
    public const string CARRAGHER  = "Carragher";
    public const string GERRARD    = "Gerrard";    
    public const string HALLOWEEN = "Pumpkin";    
    public const string PARKER    = "Parker";
    public const string TUTORIAL = "Tutorial";
    public const string PRACTICE = "Practice";
    public const string CHRISTMAS = "Christmas";
    public const int COUNT = 6; //Includes tutorial    
    #endregion
}
