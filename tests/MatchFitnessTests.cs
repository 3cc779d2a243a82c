using System.IO;
using System.Net;
using System.Net.Sockets;
using Xunit;

public class MatchFitnessTests
{
	// A host with the club's web server stand-in on a free port of this machine, holding the given data.
	static HostRun WithClubServer(string serverData, bool serverRunning = true)
	{
		HostRun host = new HostRun();
		File.WriteAllText(Path.Combine(host.SaveFolder, "club-server.json"), serverData);
		// Port 0 has the system pick a free port; the listener is stopped at once so the host can
		// take it.
		TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
		probe.Start();
		string port = ((IPEndPoint)probe.LocalEndpoint).Port.ToString();
		probe.Stop();
		// Without CLUB_SERVER_PORT no server listens, yet the game's requests still go to that
		// port and are refused.
		if (serverRunning)
			host.Settings["CLUB_SERVER_PORT"] = port;
		// The club's host name is sent to this machine's port instead.
		host.Settings["UNITY_WWW_REDIRECT"] = "app.sportsclub.example=http://127.0.0.1:" + port;
		return host;
	}

	/// <summary>
	/// Booted and logged in to Facebook, so the map asks the club server.
	/// </summary>
	static readonly string[] LoggedIn = { "wait 4", "tap 320 480", "wait 2", "press FacebookButton", "wait 2", "screen" };

	// The map shows the fitness the server holds and the next fixture; a drill's match fitness is posted,
	// packaged, and the map shows the server's new total.
	[Fact]
	public void DrillFitnessIsPostedAndShown()
	{
		using (HostRun host = WithClubServer("{ \"Week\": 1, \"MatchFitnessThreshold\": 40, \"HomeClub\": \"Hartlepool\", \"AwayClub\": \"Barnet\" }"))
		{
			string run = host.Run(GameTypeMenuTests.Join(LoggedIn, GameTypeMenuTests.Join(new[] { "press MatchFitness", "wait 2", "screen" },
				GameTypeMenuTests.Join(FacebookTests.Drill, "press EndQuitButton", "wait 4", "screen", "prefs"))));
			// The data gives the threshold, 40, and no fitness, so 0 / 40 before the drill.
			Assert.Contains("[screen] matchFitnessStatus: 0 / 40\n[screen] matchFitnessStatus: 0 / 40\n[screen] homeClubText: Hartlepool\n[screen] awayClubText: Barnet", run);
			// The drill's one point of fitness is posted with a 32-digit hexadecimal checksum.
			Assert.Matches("\\[ClubServer\\] decrypted MobileDrill: \\{\"MatchFitness\":1,\"checksum\":\"[0-9a-f]{32}\"\\}", run);
			Assert.Contains("[ClubServer] match fitness now 1", run);
			// Only the screen after quitting the drill shows the new total.
			Assert.Contains("[screen] matchFitnessStatus: 1 / 40", run.Substring(run.IndexOf("> press EndQuitButton")));
			// the match still locked, its popup is kept for when it unlocks
			Assert.DoesNotContain("MatchUnlockedPopupShown", run);
		}
	}

	// The server's answer read: the threshold reached unlocks the match, shown on the map and in the
	// expanded view with the opponent, and the end screen's popup says so once.
	[Fact]
	public void ReachedThresholdUnlocksTheMatch()
	{
		// The player's club is the away one, yet the messages name it first: River Park vs
		// Hartlepool.
		using (HostRun host = WithClubServer("{ \"Week\": 1, \"MatchFitness\": 100, \"HomeClub\": \"Hartlepool\", \"AwayClub\": \"River Park FC\" }"))
		{
			string run = host.Run(GameTypeMenuTests.Join(LoggedIn, GameTypeMenuTests.Join(new[] { "press MatchFitness", "wait 2", "screen",
				"press MatchFitnessCloseButton", "wait 1" }, GameTypeMenuTests.Join(FacebookTests.Drill, "screen", "prefs"))));
			Assert.Contains("[screen] matchFitnessAlert: MATCH UNLOCKED", run);
			Assert.Contains("[screen] matchFitnessAlert: Match available on I AM PLAYR web. Play River Park vs", run);
			Assert.Contains("[screen] _message: Go to I AM PLAYR on your desktop or laptop to play River Park vs Hartlepool", run);
			Assert.Contains("[prefs] int MatchUnlockedPopupShown=1", run);
		}
	}

	// With the server away the error is logged and the map keeps the views as they were.
	[Fact]
	public void ServerAwayKeepsTheViews()
	{
		using (HostRun host = WithClubServer("{}", serverRunning: false))
		{
			string run = host.Run(LoggedIn);
			// Refused at the port where nothing listens.
			Assert.Contains("Error: Connection refused", run);
			Assert.DoesNotContain("matchFitnessStatus", run);
		}
	}
}
