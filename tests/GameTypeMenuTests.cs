using System.IO;
using Xunit;

public class GameTypeMenuTests
{
	static readonly string[] ToMenu = { "wait 4", "tap 320 480", "wait 2", "press SkipButton", "wait 1", "press ShootingDrills", "wait 3" };

	// A locked mode says so; a mode shows its description and medal scores; a newly unlocked mode shows no
	// price; paying skips its appointment, the coins are saved and the skip holds over Home.
	[Fact]
	public void ModesAppointmentsPlayAndHome()
	{
		using (HostRun host = new HostRun())
		{
			string menu = host.Run(Join(ToMenu, "press Knockout", "wait 1", "press Countdown", "wait 1", "screen",
				"press CountdownPayButton", "wait 1", "screen", "prefs", "press HomeButton", "wait 2", "press ShootingDrills", "wait 3", "screen"));
			Assert.Contains("[screen] lockText: LOCKED! Reach level 2 to play Knockout", menu);
			Assert.Contains("[screen] gameDescriptionText: You've got sixty seconds on the clock", menu);
			Assert.Contains("[screen] GoldScore: 25,000", menu);
			Assert.DoesNotContain("costToPlayText", menu);
			// This is 500 less the 20 paid to skip the appointment.
			Assert.Contains("[prefs] int coins_stock=480", menu);
			// LastIndexOf takes the dump made after Home, which shows the paid skip still holds.
			Assert.Contains("[screen] clockText: Game available!", menu.Substring(menu.LastIndexOf("> screen")));
		}
	}

	// A newly unlocked mode plays free once; then Play before its timer is up takes the price shown.
	[Fact]
	public void NewlyUnlockedPlaysFreeThenPlayTakesThePrice()
	{
		using (HostRun host = new HostRun())
		{
			File.AppendAllLines(Path.Combine(host.SaveFolder, "PlayerPrefs.txt"), new[] { "string player_name=", "int FirstTimeBoot=0" });
			string run = host.Run(Join(WallDrillTests.ToCountdownWall, "flick 320 100 478 500 0.3", "wait 65", "press HighscorePopupClose", "wait 1",
				"press EndQuitButton", "wait 3", "press ShootingDrills", "wait 3", "press Countdown", "wait 1", "screen", "press PlayButton", "wait 3", "prefs"));
			// Only the second visit to the menu is checked, because the first drill was free.
			string again = run.Substring(run.IndexOf("> press EndQuitButton"));
			Assert.Contains("[screen] costToPlayText: 20", again);
			Assert.Contains("[Host] scene WAIT_LEVEL", again);
			// 500, the first drill free, 1 earned, 20 taken by Play
			Assert.Contains("[prefs] int coins_stock=481", again);
		}
	}

	// The loading screen shows a tip of the drill's kind (a passing drill's: no wall tip), then the drill's
	// game info, then the drill.
	[Fact]
	public void LoadingScreenTipsThenTheDrill()
	{
		using (HostRun host = new HostRun())
		{
			host.Save("int currentPlayerLevel=3", "string player_name=", "int FirstTimeBoot=0");
			string run = host.Run("wait 4", "tap 320 480", "wait 2", "press PassingDrills", "wait 3", "press Countdown", "wait 1", "press PlayButton",
				"wait 1.5", "screen", "wait 1.8", "screen", "wait 5");
			string[] screens = run.Split("> screen");
			// screens[0] holds the log up to the first dump, by which point Play has already
			// reported the drill.
			Assert.Contains("[Flurry] Played countdown_pass game", screens[0]);
			Assert.Matches("\\[screen\\] TipTitle: (PASSING|CURL|SHIELDS)\\n\\[screen\\] TipText: ", screens[1]);
			Assert.DoesNotMatch("TipTitle: (TARGETS|STREAK|ACCURACY)", screens[1]);
			Assert.Contains("[screen] TipTitle: GAME INFO", screens[2]);
			Assert.Contains("[Host] scene GAME_LEVEL", screens[2]);
		}
	}

	/// <summary>
	/// This copies first, then the rest, into a new array, so nesting Join chains several
	/// sequences.
	/// </summary>
	public static string[] Join(string[] first, params string[] then)
	{
		string[] all = new string[first.Length + then.Length];
		first.CopyTo(all, 0);
		then.CopyTo(all, first.Length);
		return all;
	}
}
