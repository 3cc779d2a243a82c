using UnityEngine;

/// <summary>
/// The button of one mode (Countdown, Knockout, Lifeline, Rush) on the game-type menu, with the mode's
/// appointment timer. A locked mode says what unlocks it; an unlocked one shows its details.
/// </summary>
public class GameTypeMenuView : MonoBehaviour
{
	#region Members
	public delegate void HandleGameTypeButtonTapped(GameTypeMenuView gameTypeMenuView);
	public static event HandleGameTypeButtonTapped GameTypeButtonTapped;

	[SerializeField]
	private GameData.GAME_TYPE gameType;
	[SerializeField]
	private Appointment appointment;
	[SerializeField]
	private UIButton button;
	[SerializeField]
	private SpriteText lockText;
	#endregion

	#region Properties
	public GameData.GAME_TYPE GameType
	{
		get { return gameType; }
	}

	public Appointment Appointment
	{
		get { return appointment; }
	}

	public GameInfo GameInfo
	{
		get { return PlayerManager.GetGameInfoForLocationAndType(GameData.SelectedGameLocation, gameType); }
	}

	public DrillSettings GameDrillSettings
	{
		get { return GlobalSettings.GetGame(gameType, GameData.SelectedGameLocation); }
	}

	public bool HasGame
	{
		get { return GameData.GetGameName(GameData.SelectedGameLocation, gameType).Length > 0; }
	}

	public bool IsNewlyUnlocked
	{
		get { return PlayerPrefs.GetInt(GameData.NewlyUnlockedKey(GameData.SelectedGameLocation, gameType)) == 1; }
	}
	#endregion

	#region Unity methods
	void Awake()
	{
		gameObject.SetActive(HasGame);
	}

	void Start()
	{
		button.AddInputDelegate(HandleButtonInput);

		appointment.TimerId = "timerId" + GameInfo.Name;
		appointment.CoinsReqToSkipToAppointment = GameDrillSettings.CoinsToSkipAppt;
		// a locked mode has no appointment to skip
		if (GameInfo.IsUnlocked)
			appointment.Init();

		lockText.Text = GameInfo.IsUnlocked ? string.Empty : "Unlocks at level " + GameInfo.UnlockedAt;
	}
	#endregion

	#region Functions
	void HandleButtonInput(ref POINTER_INFO ptr)
	{
		if (ptr.evt != POINTER_INFO.INPUT_EVENT.TAP)
			return;

		if (!GameInfo.IsUnlocked)
		{
			lockText.Text = "LOCKED! Reach level " + GameInfo.UnlockedAt + " to play " + gameType;
			return;
		}

		if (GameTypeButtonTapped != null)
			GameTypeButtonTapped(this);
	}
	#endregion
}
