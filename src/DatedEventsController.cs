/*
 * Builds dated events from the table of date parts at Start, then on each PlayerManager
 * checkDatedEvent call logs whether the given date is past them.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class DatedEventsController : MonoBehaviour
{
	List<DatedEvent> datedEvents =  new List<DatedEvent>();

	/// <summary>
	/// Rows hold year, month, day, hour, minute and second in SetDate order, and row order must
	/// match the integer values of DATED_EVENTS.
	/// </summary>
	int[][] dates = new int[][]
	{
		new int[]{2013, 1, 6, 12, 0, 1},
	};

	int[] GetInfoForEventAtIndex(int index)
	{
		return dates[index];
	}

	DateTime GetDateForEvent(DATED_EVENTS selectedEvent)
	{
		return datedEvents[(int)selectedEvent].Date;

	}

	// Use this for initialization
	void Start ()
	{
		InitEvents();
		PlayerManager.checkDatedEvent += FireEvents;

	}

	public void FireEvents(DateTime date)
	{
		EndPromotion(date);
	}

	void InitEvents()
	{
		for(int i = 0; i < dates.Length; i++)
		{
			DatedEvent datedEvent =  new DatedEvent();
			int[] info = GetInfoForEventAtIndex(i);
			datedEvent.SetDate(info[0],info[1],info[2],info[3],info[4],info[5]);

			datedEvents.Add(datedEvent);
		}
	}

	void EndPromotion(DateTime dateTime)
	{
		//Christmas
		if(dateTime.Date > GetDateForEvent(DATED_EVENTS.CHRISTMAS))
		{
			Debug.Log("Christmas Expired");
			return;
		}
	}

}
