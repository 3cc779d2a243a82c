using Xunit;

public class GameTypeMenuTests
{
	static readonly string[] ToMenu = { "wait 4", "tap 320 480", "wait 2", "press SkipButton", "wait 1", "press ShootingDrills", "wait 3" };

	// A locked mode says so; a mode shows its description and medal scores; paying skips its appointment
	// and the coins are saved; Home goes back to the map; Play goes through the tips to the drill.
	[Fact]
	public void ModesAppointmentsPlayAndHome()
	{
		using (HostRun host = new HostRun())
		{
			string menu = host.Run(Join(ToMenu, "press Knockout", "wait 1", "press Countdown", "wait 1", "screen",
				"press CountdownPayButton", "wait 1", "screen", "prefs", "press HomeButton", "wait 2"));
			Assert.Contains("[screen] lockText: LOCKED! Reach level 2 to play Knockout", menu);
			Assert.Contains("[screen] gameDescriptionText: You've got sixty seconds on the clock", menu);
			Assert.Contains("[screen] GoldScore: 25,000", menu);
			Assert.Contains("[screen] clockText: Game available!", menu);
			Assert.Contains("[prefs] int coins_stock=480", menu);
			Assert.EndsWith("[Host] scene MAP", menu.Trim());

			string play = host.Run(Join(new[] { "wait 4", "tap 320 480", "wait 2", "press ShootingDrills", "wait 3" }, "press Countdown", "wait 1", "press PlayButton", "wait 3", "screen", "wait 5"));
			Assert.Contains("[Host] scene WAIT_LEVEL", play);
			Assert.Contains("[Flurry] Played countdown_wall game", play);
			Assert.Contains("[screen] TipTitle: GAME INFO", play);
			Assert.Contains("[Host] scene GAME_LEVEL", play);
		}
	}

	public static string[] Join(string[] first, params string[] then)
	{
		string[] all = new string[first.Length + then.Length];
		first.CopyTo(all, 0);
		then.CopyTo(all, first.Length);
		return all;
	}
}
