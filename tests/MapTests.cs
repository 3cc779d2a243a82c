using System.Reflection;
using Xunit;

public class MapTests
{
	// Boot shows the title; a tap brings the coach's welcome on the first boot only; an unlocked location
	// flies the camera there and loads the game-type menu, a locked one does nothing; the ferris wheel turns
	// and stops on a tap.
	[Fact]
	public void BootWelcomeAndMapLocations()
	{
		using (HostRun host = new HostRun())
		{
			// The fresh save: the welcome shows and FirstTimeBoot is written.
			string first = host.Run("wait 4", "screen", "tap 320 480", "wait 2", "screen", "press SkipButton", "wait 1",
				"press PassingDrills", "wait 2", "screen", "press ShootingDrills", "wait 2", "prefs");
			Assert.Contains("Christmas Expired", first);
			Assert.Contains("[screen] tapToStartText: TAP TO START", first);
			Assert.Contains("[screen] topBarTitle: Welcome to River Park FC", first);
			Assert.Contains("[screen] SkipButton: SKIP", first);
			// Passing Drills is locked for this player, so its press logs nothing and the map
			// stays.
			Assert.DoesNotContain("HitPassingDrills", first);
			// Searched only after the press, so the screen before it does not count.
			Assert.Contains("[screen] scene MAP", first.Substring(first.IndexOf("> press PassingDrills")));
			Assert.Contains("[Flurry] HitShootingDrills", first);
			Assert.Contains("[Host] scene GAME_TYPE_MENU", first);
			Assert.Contains("[prefs] int FirstTimeBoot=0", first);

			// The same save folder, now with FirstTimeBoot=0, so this boot shows no welcome.
			string second = host.Run("wait 4", "tap 320 480", "wait 2", "screen", "press FerrisWheelButton", "wait 2", "screen",
				"press FerrisWheelButton", "wait 2", "screen");
			// screens[0] is the output before the first screen command; screens[n] runs from the
			// n-th one to the next.
			string[] screens = second.Split("> screen");
			Assert.DoesNotContain("Welcome to River Park FC", screens[1]);
			Assert.Contains("[screen] labelTitle: Shooting Drills", screens[1]);
			Assert.Contains("[screen] FerrisWheel: playing", screens[2]);
			// The second tap stopped the wheel, so it is no longer listed.
			Assert.DoesNotContain("FerrisWheel", screens[3]);
		}
	}

	// Once the intro is over, the lock shows on the locked locations' labels only.
	[Fact]
	public void LockShownOnLockedLocationsOnly()
	{
		using (HostRun host = new HostRun())
		{
			// No welcome, so the map's locations are live after the tap.
			host.Save("int FirstTimeBoot=0");
			host.Boot().Do("wait 4", "tap 320 480", "wait 2");
			// lockSprite is private and read by reflection; this name must follow the field's.
			FieldInfo lockSprite = typeof(MapLocation).GetField("lockSprite", BindingFlags.NonPublic | BindingFlags.Instance);
			MapLocation[] locations = UnityEngine.Object.FindObjectsOfType<MapLocation>();
			// Both kinds are present, so the loop below checks the lock both on and off.
			Assert.Contains(locations, location => location.IsLocked);
			Assert.Contains(locations, location => !location.IsLocked);
			foreach (MapLocation location in locations)
				Assert.Equal(location.IsLocked, ((PackedSprite)lockSprite.GetValue(location)).renderer.enabled);
		}
	}
}
