/*
 * Runs a cooldown for a daily coin reward, storing the claim day and time in player prefs and
 * counting down on screen. Start disables the button and calls SetTimer, which compares the stored
 * day with today: a later day makes the reward ready at once, while the same day turns the time
 * elapsed since the claim into remaining seconds. Update counts that value down each frame, shows
 * it as HH:MM:SS, and once it drops below one second enables the button. ClaimReward pays
 * rewardAmount, saves the current day and time, and restarts the timer.
 */
using System;
using System.Globalization;
using UnityEngine;
using UnityEngine.UI;

public class DailyRewardManager : MonoBehaviour {


    public LocalizationManager localizationManager;


    /// <summary>
    /// Cooldown length after a claim, combined into endTime; 24, 0, 0 means a full day.
    /// </summary>
    public int hours;
    public int minutes;
    public int seconds;

    [Space]
    public int rewardAmount;
    // UI ELEMENTS
    [Space]
    [Header("UI Elements")]
    public Button dailyRewardButton;
    public Text dailyRewardText;
    public Text coinText;

    private TimeSpan startTime;
    private TimeSpan endTime;
    private TimeSpan remainingTime;
    /// <summary>
    /// Seconds left in the cooldown; it stays 0 unless SetTimer finds a claim from today, and at 0
    /// Update treats the reward as ready.
    /// </summary>
    private float remainingTimeValue;
    private int remainingHours;
    private int remainingMinutes;
    private int remainingSeconds;

    private string _hours;
    private string _minutes;
    private string _seconds;

    public Animator starCollector;
    public Animator giftButtonAnimator;

    private AudioSource audioSource;

	// Use this for initialization
	void Start () {
        audioSource = dailyRewardButton.GetComponent<AudioSource>();

        dailyRewardButton.enabled = false;
        SetTimer();
    }
	
	// Update is called once per frame
	void Update () {
        if (remainingTimeValue >= 1)
        {
            // The whole seconds are split by integer division: 3725.4 truncates to 3725, giving 1
            // hour, 2 minutes and 5 seconds, shown as 01:02:05 after padding.
            remainingTimeValue -= Time.deltaTime;

            // Set hours
            remainingHours = (int)remainingTimeValue / 3600;
            // Set Minutes
            remainingMinutes = ((int)remainingTimeValue - (remainingHours * 3600)) / 60;
            // Set Seconds
            remainingSeconds = ((int)remainingTimeValue - (remainingHours * 3600 + remainingMinutes * 60));

            _hours = remainingHours.ToString();
            _minutes = remainingMinutes.ToString();
            _seconds = remainingSeconds.ToString();
            // HOURS
            if(_hours.Length == 1)
            {
                _hours = "0" + remainingHours;
            }

            // MINUTES
            if (_minutes.Length == 1)
            {
                _minutes = "0" + remainingMinutes;
            }

            // SECONDS
            if (_seconds.Length == 1)
            {
                _seconds = "0" + remainingSeconds;
            }

            dailyRewardText.text = _hours + ":" + _minutes + ":" + _seconds;
        }
        else
        {
            // Runs every frame once the countdown ends, so the button stays enabled until
            // ClaimReward disables it and restarts the timer.
            dailyRewardButton.enabled = true;
            dailyRewardText.text = localizationManager.giftButtonText;
            giftButtonAnimator.SetBool("GiftReady", true);
        }

    }

    private int GetCurrentDate()
    {
        string[] info = System.DateTime.Now.ToString("yyyy/MM/dd", CultureInfo.InvariantCulture).Split('/');
        // Joins the year, month and day digits into one yyyyMMdd number, so a later calendar day
        // compares greater.
        int day = System.Int32.Parse(info[0] + info[1] + info[2]);

        return day;
    }

    private string GetCurrentTime()
    {
        return System.DateTime.Now.ToString("HH:mm:ss", CultureInfo.InvariantCulture);
    }

    public void ClaimReward()
    {
        giftButtonAnimator.SetBool("GiftReady", false);
        if(PlayerPrefsManager.GetSound() != "off")
        {
            audioSource.Play();
        }
        

        // Disable button
        dailyRewardButton.enabled = false;
        
        // Animate gift button
        starCollector.SetTrigger("CollectDaily");

        // Add reward
        PlayerPrefsManager.AddMoney(rewardAmount);

        // Set date
        PlayerPrefsManager.SetDate(GetCurrentDate());
        // Set time
        PlayerPrefsManager.SetTime(GetCurrentTime());

        SetTimer();
    }

    
    private void SetTimer()
    {
        // An empty stored time means no claim has been made; remainingTimeValue stays 0, so Update
        // makes the reward ready.
        if (PlayerPrefsManager.GetTime() != string.Empty)
        {
            int oldDate = PlayerPrefsManager.GetDate();
            int currentDate = GetCurrentDate();

            if(currentDate > oldDate)
            {
                dailyRewardButton.enabled = true;
                dailyRewardText.text = localizationManager.giftButtonText;
                giftButtonAnimator.SetBool("GiftReady", true);
            }
            else if(currentDate == oldDate)
            {
                startTime = TimeSpan.Parse(PlayerPrefsManager.GetTime());
                endTime = new TimeSpan(hours, minutes, seconds);
                TimeSpan currentTime = TimeSpan.Parse(GetCurrentTime());
               
                // Elapsed time is subtracted from the cooldown: a claim at 10:00:00 with a 24-hour
                // cooldown, checked at 13:30:00, leaves 20:30:00, or 73800 seconds. The clamp
                // keeps the result between 0 and the full cooldown, for instance when the clock
                // reads earlier than the stored time.
                TimeSpan dif = currentTime.Subtract(startTime);
                remainingTime = endTime.Subtract(dif);
                remainingTimeValue = (float)remainingTime.TotalSeconds;
                remainingTimeValue = Mathf.Clamp(remainingTimeValue, 0, (float)endTime.TotalSeconds);
            }
            else
            {
                // A stored day later than today leaves remainingTimeValue unchanged.
                return;
            }         
        }
    }
}
