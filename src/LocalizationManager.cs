/*
 * Holds every visible label of the game as public string fields, chosen once by the system
 * language. Awake assigns them all: Turkish strings when Application.systemLanguage is Turkish,
 * English strings for any other language. Beyond that choice nothing is computed, so the component
 * acts as a table of strings that Scenes hands to each screen and to DailyRewardManager.
 */
using UnityEngine;

/// <summary>
/// Holds every label of the game in the system's language: Turkish on a Turkish system, English
/// otherwise. Filled in Awake, so the screens can read it in their Start or OnEnable.
/// </summary>
public class LocalizationManager : MonoBehaviour
{
    /// <summary>
    /// Each language has four variations, so both branches give the same count.
    /// </summary>
    public string[] congratsVariations;

    public string continueButtonText;
    public string noThanksText;

    public string customizeButtonText;
    public string ballsButtonText;
    public string themesButtonText;
    public string header1;
    public string header2;
    public string header3;
    public string theme1;
    public string theme2;
    public string theme3;
    public string theme4;
    public string theme5;

    public string giftButtonText;

    public string pauseText;
    public string homeButtonText;
    public string resumeButtonText;

    public string quitDialogText;
    public string yesText;
    public string noText;

    public string settingsDialogText;
    public string removeAdsButtonText;

    /// <summary>
    /// Both branches assign every field, so values typed in the inspector are replaced and none
    /// stays null after Awake.
    /// </summary>
    private void Awake()
    {
        // Only Turkish gets its own strings; any other language, such as German, gets the English
        // ones.
        if (Application.systemLanguage == SystemLanguage.Turkish)
        {
            congratsVariations = new string[] { "Harika!", "Süper!", "Mükemmel!", "Muhteşem!" };
            continueButtonText = "Devam Et";
            noThanksText = "Hayır, teşekkürler";
            customizeButtonText = "Özelleştir";
            ballsButtonText = "Toplar";
            themesButtonText = "Temalar";
            header1 = "Temel";
            header2 = "Nadir";
            header3 = "Efsanevi";
            theme1 = "Klasik";
            theme2 = "Gece";
            theme3 = "Orman";
            theme4 = "Okyanus";
            theme5 = "Şeker";
            giftButtonText = "Hediye";
            pauseText = "Duraklatıldı";
            homeButtonText = "Ana Sayfa";
            resumeButtonText = "Devam";
            quitDialogText = "Çıkmak istiyor musun?";
            yesText = "Evet";
            noText = "Hayır";
            settingsDialogText = "Ayarlar";
            removeAdsButtonText = "Reklamları Kaldır";
        }
        else
        {
            congratsVariations = new string[] { "Great!", "Super!", "Perfect!", "Awesome!" };
            continueButtonText = "Continue";
            noThanksText = "No, thanks";
            customizeButtonText = "Customize";
            ballsButtonText = "Balls";
            themesButtonText = "Themes";
            header1 = "Basic";
            header2 = "Rare";
            header3 = "Legendary";
            theme1 = "Classic";
            theme2 = "Night";
            theme3 = "Forest";
            theme4 = "Ocean";
            theme5 = "Candy";
            giftButtonText = "Gift";
            pauseText = "Paused";
            homeButtonText = "Home";
            resumeButtonText = "Resume";
            quitDialogText = "Do you want to quit?";
            yesText = "Yes";
            noText = "No";
            settingsDialogText = "Settings";
            removeAdsButtonText = "Remove Ads";
        }
    }
}
