/*
 * Schedules Android reminder notifications behind an on/off setting stored in PlayerPrefs. Each
 * NOTIFICATION_KEY value indexes the messages and alertTimes arrays in parallel. The returned ids
 * are kept in memory so CancelAll can cancel them. Enable saves the choice and cancels every
 * scheduled notification when it is turned off.
 */
using System.Collections.Generic;
using UnityEngine;

public class LocalNotifications
{
    private const string ENABLED_KEY = "enabled_key";
    public static List<int> androidNotifactionsIds = new List<int>();

	public static bool NotificationsEnabled
	{
		get 
		{			
			// Once any value has been saved, it wins; until Enable is first called, the default is
			// true.
			if ( PlayerPrefs.HasKey( ENABLED_KEY ) )
				return PlayerPrefs.GetInt( ENABLED_KEY ) == 1 ? true : false;
			
			return notificationsEnabled;
		}
	}
	
	private static bool notificationsEnabled = true;
	
	private static string [] messages = 
	{
		"You've been missed down the training ground! Head to IAM PLAYR and set a new high score!",
		"Still got what it takes to make the leaderboards in IAM PLAYR?"
	};
	
	private static int [] alertTimes = 
	{
		2 * 24 * 3600,
		5 * 24 * 3600
	};

	public static void ScheduleNotification( NOTIFICATION_KEY key )
	{		
		if ( !NotificationsEnabled )
			return;
		
		// The key's integer value indexes both arrays, so only 0 and 1 are in range.
		int index = (int)key;
		
        string buttonText = "Play Now";

		androidNotifactionsIds.Add( EtceteraAndroid.scheduleNotification( alertTimes[index], buttonText, messages[index], messages[index], "" ) );
	}

	public static void ScheduleAllNotifactions()
	{
		ScheduleNotification( NOTIFICATION_KEY.ENERGY_FULL );
		ScheduleNotification( NOTIFICATION_KEY.FIVE_DAYS_COMEBACK );
	}

	public static void Enable( bool bEnabled )
	{
		notificationsEnabled = bEnabled;
		PlayerPrefs.SetInt( ENABLED_KEY, bEnabled ? 1 : 0 );
		PlayerPrefs.Save();
		
		if ( !bEnabled )
			CancelAll();
	}

	public static void CancelAll()
	{
        foreach (int id in androidNotifactionsIds)
        {
            EtceteraAndroid.cancelNotification(id);
        }
	}
}
