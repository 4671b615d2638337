using UnityEngine;

/// <summary>
/// Every saved value of the game, over PlayerPrefs. Indexes are kept as text, bought lists as
/// ",index" entries and settings as "on" or "off".
/// </summary>
public static class PlayerPrefsManager
{
    public static string GetTheme()
    {
        return PlayerPrefs.GetString("Theme", "0");
    }

    public static void SetTheme(string index)
    {
        PlayerPrefs.SetString("Theme", index);
    }

    public static string GetBall()
    {
        return PlayerPrefs.GetString("Ball", "0");
    }

    public static void SetBall(string index)
    {
        PlayerPrefs.SetString("Ball", index);
    }

    public static string GetBoughtBalls()
    {
        return PlayerPrefs.GetString("BoughtBalls", "");
    }

    // Appends one ",index" entry to the list
    public static void SetBoughtBalls(string entry)
    {
        PlayerPrefs.SetString("BoughtBalls", GetBoughtBalls() + entry);
    }

    public static string GetBoughtThemes()
    {
        return PlayerPrefs.GetString("BoughtThemes", "");
    }

    public static void SetBoughtThemes(string entry)
    {
        PlayerPrefs.SetString("BoughtThemes", GetBoughtThemes() + entry);
    }

    public static string GetSound()
    {
        return PlayerPrefs.GetString("Sound", "on");
    }

    public static void SetSound(string value)
    {
        PlayerPrefs.SetString("Sound", value);
    }

    public static string GetVibration()
    {
        return PlayerPrefs.GetString("Vibration", "on");
    }

    public static void SetVibration(string value)
    {
        PlayerPrefs.SetString("Vibration", value);
    }

    public static int GetHighscore()
    {
        return PlayerPrefs.GetInt("Highscore", 0);
    }

    public static void SetHighscore(int score)
    {
        PlayerPrefs.SetInt("Highscore", score);
    }

    public static int GetDate()
    {
        return PlayerPrefs.GetInt("Date", 0);
    }

    public static void SetDate(int date)
    {
        PlayerPrefs.SetInt("Date", date);
    }

    // Empty until the daily gift is claimed for the first time
    public static string GetTime()
    {
        return PlayerPrefs.GetString("Time", "");
    }

    public static void SetTime(string time)
    {
        PlayerPrefs.SetString("Time", time);
    }

    // "REMOVED" once the player has removed the ads
    public static string GetAds()
    {
        return PlayerPrefs.GetString("Ads", "");
    }

    public static void AddMoney(int amount)
    {
        PlayerPrefs.SetInt("Money", GetMoney() + amount);
    }

    public static int GetMoney()
    {
        return PlayerPrefs.GetInt("Money", 0);
    }
}
