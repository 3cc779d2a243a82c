using UnityEngine;
using System;
using System.Collections;


/// <summary>
/// This appointment class handles the countdown of our appointment timers. It uses PlayerPrefs to save
/// each time to the saved file to save the timers in realtime and allow the players to start/quit the app and
/// still have their timer count down correctly.
/// </summary>
public class Appointment : MonoBehaviour 
{
    #region Private vars with Gets/Sets
    /// <summary>
    /// The time it takes for the carousel to spin between the "Call" and "Skip Appointments"
    /// </summary>
    const float carouselInterval = 3.0f;

    // Timer object to hold our hours/min/secs data
    [SerializeField]
    private CountdownTimer timer;

    [SerializeField]
    private NextGameView nextGameView;
    public NextGameView NextGameView{ get{return nextGameView;} set {nextGameView = value;}}
    
    // Bool to determine if the timer is done.
    bool isAppointmentDue = false;
	public bool IsAppointmentDue {
		get {
			return isAppointmentDue;
		}
		// The field is assigned before the branches run, so StartCountdown sees the new value.
		// True cancels the carousel flip and shows the "next game available" view after 0.1s.
		// False starts the countdown and flips the carousel every carouselInterval seconds.
		private set {
			isAppointmentDue = value;

			if(value){
				CancelInvoke("TimerCarouselTransition");

				StartCoroutine(SetAppointmentDue(.1f));
			}
			else{
				StartCountdown();
				InvokeRepeating("TimerCarouselTransition", carouselInterval, carouselInterval);
			}
		}
	}

    // Timer unique identifier
    string timerId;
    public string TimerId{ get{return timerId;} set{timerId = value;} }

    //handle to the number of coins to skip appointments
    public int CoinsReqToSkipToAppointment
    {
        get 
        {
            return coinsReqToSkipToAppointment;
        }
        set 
        {
            coinsReqToSkipToAppointment = value;
        }
    }

    // Our cached time in seconds;
    private int cachedTimeInSecs;

    //a cached variable to hold how many coins required to skip to next appointment
    private int coinsReqToSkipToAppointment;

    //a cached variable indicate if the carousel is spinning or not
    private bool isCarouselSpinning;
    #endregion

    #region Public functions
    /// <summary>
    /// Init this instance.
    /// </summary>
    public void Init()
    {
        // Load in all our saved time values
        Load();
    }

    /// <summary>
    /// Starts the countdown.
    /// </summary>
    public void StartCountdown()
    {
        if (!IsAppointmentDue)
        {
            //short delay to guarantee everything is properly loaded before starting again
            StartCountdown(.1f);
        }
    }
    
    /// <summary>
    /// Starts the countdown.
    /// this start countdown method should mark the start of an appointment countdown
    /// </summary>
    public void StartCountdown(float delayTime)
    {
        // Countdown's first tick waits for the same delayTime, so the label appears and the
        // one-second decrement begins together.
        if (!IsAppointmentDue)
        {
            StartCoroutine(StartCountdownDelay(delayTime));
            InvokeRepeating("Countdown", delayTime, 1.0f);
        }
    }

    IEnumerator StartCountdownDelay(float delay)
    {
        yield return new WaitForSeconds(delay);

        //now display the view and correctly show the countdown text
        nextGameView.DisplayView(true);
        if (!IsAppointmentDue)
        {
            nextGameView.ClockFormatting(cachedTimeInSecs);
        }
    }


    /// <summary>
    /// Stops the countdown.
    /// </summary>
    public void StopCountdown()
    {
        CancelInvoke("Countdown");
    }

    /// <summary>
    /// Stops the countdown for some time, to be used while the buy view is being shown
    /// </summary>
    /// <param name="delayTime">Delay time.</param>
    public void StopCountdownForSecs(float delayTime)
    {
        StopCountdown();
        StartCoroutine(CountdownRefreshDelay(delayTime));
    }
    
    /// <summary>
    /// Restart countdown behind the scene.
    /// This method should only be use for resuming appointment countdown
    /// </summary>
    IEnumerator CountdownRefreshDelay(float delayTime)
    {
        // Waits one second, then starts with the remainder, so the total pause equals delayTime.
        // For example, StopCountdownForSecs(3) is 1s here plus 2s in StartCountdown.
        float delayForCancelInvoke = 1f;
        yield return new WaitForSeconds(delayForCancelInvoke);
        StartCountdown(delayTime-delayForCancelInvoke);
    }

    /// <summary>
    /// Countdown method that is invoked each second. It'll take away our cached time and update the clock label.
    /// </summary>
    void Countdown()
    {
        // Once the counter is 0, or was already 0, the next tick marks the appointment due and
        // cancels this repeat.
        if (cachedTimeInSecs > 0 && !IsAppointmentDue)
        {
            cachedTimeInSecs--;

            // While the carousel is on its pay-to-skip side, the label shows the coin price
            // instead of the clock, but the time still decreases.
            if (isCarouselSpinning)
            {
                nextGameView.PayToFastTrackAppointment(coinsReqToSkipToAppointment);
            }
            else
            {
                nextGameView.ClockFormatting(cachedTimeInSecs);
            }
        }
        else
        {
            IsAppointmentDue = true;
            // Stop countdown
            StopCountdown();
        }
    }

    /// <summary>
    /// Formats the clock.
    /// </summary>
    /// <param name='timeInSecs'>
    /// Time in secs.
    /// </param>
    public static string FormatClock(int timeInSecs)
    {
        // Hours are not wrapped: 3725 gives 01:02:05, and 90000 gives 25:00:00.
        int seconds = timeInSecs % 60;
        int minutes = (timeInSecs / 60) % 60;
        int hours = (timeInSecs / 60) / 60;


        return string.Format("{0:00}:{1:00}:{2:00}", hours, minutes, seconds);
    }

    /// <summary>
    /// Load appointment times from playerpref to NGUI
    /// </summary>
    void Load()
    {
        // If we have no seconds saved, we can just take our current timer time
		if (PlayerPrefs.HasKey(timerId + "secs"))
        {
			// Saved seconds take precedence over the inspector CountdownTimer value.
			cachedTimeInSecs = PlayerPrefs.GetInt(timerId + "secs");
        }
        else
        {
            // Take our current inspector time stamp, and multiply all to turn the whole thing into seconds
            cachedTimeInSecs = (timer.Hours * 60 * 60) + (timer.Minutes * 60) + (timer.Seconds);
        }
        
        //check for key now.
        if (PlayerPrefs.HasKey(timerId + "date"))
        {

            //This should be our time in binary
			Int64 loadedTimeInBinary = Convert.ToInt64(PlayerPrefs.GetString(timerId + "date"));

            // Convert our stored time from bunary
            DateTime loadedTime = DateTime.FromBinary(loadedTimeInBinary);
            
            // This is the wall-clock time elapsed since Save. With 600 seconds saved and 250
            // seconds away, 350 remain.
            TimeSpan difference = DateTime.Now.Subtract(loadedTime);

            // Set our cached time now
            cachedTimeInSecs = cachedTimeInSecs - (int)difference.TotalSeconds;

            // Zero or less marks the appointment due. Anything left restarts the countdown through
            // the IsAppointmentDue setter.
            if (cachedTimeInSecs <= 0)
            {
                IsAppointmentDue = true;
            }
            else
            {
                IsAppointmentDue = false;
            }
        }
        else
        {
            // With no saved date, the full time counts down from the start.
            IsAppointmentDue = false;
        }
    }

    IEnumerator SetAppointmentDue(float delay)
    {
        yield return new WaitForSeconds(delay);
        nextGameView.DisplayView(true);
        nextGameView.NextGameAvailable();
    }

    /// <summary>
    /// Save our cached time and save it into PlayerPrefs
    /// </summary>
    public void Save()
    {
		PlayerPrefs.SetInt(timerId + "secs", cachedTimeInSecs);
		// The date is stored as DateTime.ToBinary text because PlayerPrefs holds no 64-bit
		// integer; Load parses it back.
		PlayerPrefs.SetString(timerId + "date", DateTime.Now.ToBinary().ToString());

        PlayerPrefs.Save();
    }

    /// <summary>
    /// Resets the timer to default inspector values, just in case we'll need that.
    /// </summary>
    public void Reset()
    {
		// Reset writes the field, not the property, so no countdown, carousel or due view is
		// started here.
		PlayerPrefs.DeleteKey(timerId + "secs");
		PlayerPrefs.DeleteKey(timerId + "date");

        // Our timer will reset soon
        isAppointmentDue = false;

        PlayerPrefs.Save();
    }

    /// <summary>
    /// Static wrapper method to be called by the new game scene. Since this data is now saved in PlayerPrefs,
    /// we can affect the data from the new game scene to kill a game appointment.
    /// </summary>
    public static void ResetCurrentAppointment()
    {
        // Rebuilds the key prefix as "timerId" plus the game's Name. The saved timer is only
        // deleted if the instance was given that same TimerId.
        string reconstructedTimerId = "timerId"+PlayerManager.GetGameInfoForLocationAndType(GameData.SelectedGameLocation, GameData.SelectedGameType).Name;

		PlayerPrefs.DeleteKey(reconstructedTimerId + "secs");
		PlayerPrefs.DeleteKey(reconstructedTimerId + "date");
    }

    /// <summary>
    /// a simple method for switching the bool isCarouselSpinning from true to false, and vice versa
    /// </summary>
    void TimerCarouselTransition()
    {
        isCarouselSpinning = !isCarouselSpinning;
    }

    /// <summary>
    /// Fasttracks the appointment for free. Make the game show up at the next game location panel
    /// </summary>
    public void FastTrackAppointmentForFree()
    {
        // Zeroing the seconds first means a later Save stores no leftover time.
        cachedTimeInSecs = 0;
        IsAppointmentDue = true;
        nextGameView.NextGameAvailable();
    }
    #endregion

    void OnApplicationPause(bool isPaused)
    {
        // Pausing saves the seconds and the current time, so the time spent away is subtracted on
        // resume.
        if (isPaused)
        {
            //save somewhere
            Save();
        }
        else
        {
            //Cancel localt currently running invokes and coroutines, to make sure they don't conflict.
            CancelInvoke();
            // Everything running is stopped before Load, so the old countdown and carousel don't
            // run alongside the ones Load restarts.
            StopAllCoroutines();
            
            //Will start correct time of appointment countdown for the given game
            Load();
        }
    }
}

/// <summary>
/// Inspector-set default duration, read only when no seconds are saved for the timer.
/// </summary>
[Serializable]
public class CountdownTimer 
{ 
    public int Hours { get { return hours; } }
    public int Minutes { get { return minutes; } }
    public int Seconds { get { return seconds; } }

    #region Private vars
    [SerializeField]
    private int hours;
    [SerializeField]
    private int minutes;
    [SerializeField]
    private int seconds;
    #endregion

    public override string ToString()
    {
        return string.Format("[CountdownTimer: Hours={0}, Minutes={1}, Seconds={2}]", Hours, Minutes, Seconds);
    }
}
