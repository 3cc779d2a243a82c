using Xunit;

public class MapPanelsTests
{
	/// <summary>
	/// Title, tap to start, and past the coach's welcome that a first boot shows, onto the map.
	/// </summary>
	static readonly string[] ToMap = { "wait 4", "tap 320 480", "wait 2", "press SkipButton", "wait 1" };

	// The settings: the volumes are kept with the next save (a paid skip's), notifications off cancels the
	// scheduled ones, login and logout change the Facebook state, a restore grants nothing.
	[Fact]
	public void SettingsVolumesNotificationsFacebookAndRestore()
	{
		using (HostRun host = new HostRun())
		{
			string run = host.Run(GameTypeMenuTests.Join(ToMap, GameTypeMenuTests.Join(new[] { "press SettingsOpen", "wait 1",
				"press MusicSlider", "press SoundFXSlider", "press NotificationToggle", "screen", "press NotificationToggle",
				"press FbLoginButton", "wait 1", "screen", "press FbLogoutButton", "press RestorePurchasesButton", "wait 1", "screen",
				"press SettingsCloseButton", "wait 1", "press ShootingDrills", "wait 3", "press Countdown", "wait 1", "press CountdownPayButton", "wait 1", "prefs" })));
			// Notification #2 is scheduled at boot, before the map scene loads: 432,000 s is five
			// days.
			Assert.Contains("[Notifications] #2 in 432000s", run.Substring(0, run.IndexOf("[Host] scene MAP")));
			// Both scheduled notifications go, #1 then #2, on consecutive lines.
			Assert.Contains("[Notifications] #1 cancelled\n[Notifications] #2 cancelled", run);
			Assert.Contains("[screen] NotificationToggle: Notifications Off", run);
			// Only the output between the login and logout presses, so the later logged-out screen
			// cannot satisfy these checks.
			string loggedIn = run.Substring(run.IndexOf("> press FbLoginButton"), run.IndexOf("> press FbLogoutButton") - run.IndexOf("> press FbLoginButton"));
			Assert.Contains("[screen] facebookConnectionStatus: Connected to Facebook", loggedIn);
			Assert.Contains("[screen] FbLogoutButton: LOG OUT", loggedIn);
			Assert.DoesNotContain("FbLoginButton: LOG IN", loggedIn);
			// From the logout on, the login button and the unconnected status come back.
			string loggedOut = run.Substring(run.IndexOf("[Facebook] logged out"));
			Assert.Contains("[screen] facebookConnectionStatus: Not Connected to Facebook", loggedOut);
			Assert.Contains("[screen] FbLoginButton: LOG IN", loggedOut);
			Assert.Contains("[Store] restore: nothing owned", run);
			Assert.Contains("[prefs] float music_volume=0.5", run);
			Assert.Contains("[prefs] float soundfx_volume=0.5", run);
			// The toggle pressed twice leaves notifications on again.
			Assert.Contains("[prefs] int enabled_key=1", run);
			// The paid skip's save holds no VIP pass.
			Assert.DoesNotContain("[prefs] int VIPPass", run);
		}
	}

	// The VIP Club offers the pass and the store declines it: nothing is granted and no game unlocks.
	[Fact]
	public void VipPassIsDeclinedUnpaid()
	{
		using (HostRun host = new HostRun())
		{
			// In a process of its own no test call pays, so the store declines.
			string run = host.Run(GameTypeMenuTests.Join(ToMap, "press VIPClub", "wait 1", "screen", "press purchaseVIPPassButton", "wait 1", "prefs"));
			Assert.Contains("[screen] topBarTitle: VIP CLUB", run);
			Assert.Contains("[Store] vippass: payment declined", run);
			Assert.DoesNotContain("[prefs] int VIPPass", run);
			Assert.DoesNotContain("[prefs] int coins_stock", run);
			Assert.DoesNotContain("Unlocked Knockout", run);
		}
	}

	// The VIP pass paid (only the test's own call pays): the VIPPass key and the 1000 coins its offer promises.
	[Fact]
	public void VipPassPaidGrantsTheKeyAndItsCoins()
	{
		using (HostRun host = new HostRun())
		{
			// Booted in the test's process, so PayForTest reaches the same store the game uses.
			host.Boot().Do(ToMap);
			BillingStore.PayForTest(InAppPurchasing.VIP_PASS);
			string run = host.Do("press VIPClub", "wait 1", "press purchaseVIPPassButton", "wait 1", "press VIPClubCloseButton", "wait 1", "prefs");
			Assert.Contains("[Store] vippass bought", run);
			Assert.Contains("[prefs] int VIPPass=1", run);
			// 500 to start and the pass's 1,000 make 1,500.
			Assert.Contains("[prefs] int coins_stock=1500", run);
			// With the club closed, the map takes a location press again.
			Assert.Contains("[Flurry] HitShootingDrills", host.Do("press ShootingDrills"));
		}
	}

	// Invites go to the SMS and e-mail composers with the game's text, support opens its links with
	// localised labels, and the stats show the player's numbers.
	[Fact]
	public void InvitesSupportAndStats()
	{
		using (HostRun host = new HostRun())
		{
			string run = host.Run(GameTypeMenuTests.Join(ToMap, "press InviteFriendsOpen", "wait 1", "press textFriendButton",
				"press emailFriendButton", "press InviteFriendsCloseButton", "wait 1", "press AppSupportOpen", "wait 1", "screen",
				"press faqLinkButton", "press emailLinkButton", "press AppSupportCloseButton", "wait 1", "press PlayerStatsOpen", "wait 1", "screen"));
			Assert.Contains("[SMS] composer opened: I'm playing I AM PLAYR mobile", run);
			Assert.Contains("[Application] OpenURL mailto:?subject=I AM PLAYR on Android", run);
			// Lines joined by "\n" must be adjacent and in that order.
			Assert.Contains("[screen] emailButtonText: EMAIL US\n[screen] faqButtonText: FAQ", run);
			Assert.Contains("[Application] OpenURL http://support.example/categories/", run);
			Assert.Contains("[Application] OpenURL mailto:help@support.example", run);
			Assert.Contains("[screen] headerTitle: Rank:\nGames Played:", run);
			// A fresh player: the lowest rank and zero in every stat.
			Assert.Contains("[screen] bodyText: Ball Boy\n0\n0\n0\n0\n0%", run);
		}
	}
}
