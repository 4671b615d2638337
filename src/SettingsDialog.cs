/*
 * Shows the sound and vibration settings stored through PlayerPrefsManager and lets the player
 * flip them, keeping each toggle's sprite in step with the stored value. Start reads the settings
 * once to choose the sprites, and disables the remove-ads button if ads are stored as REMOVED.
 * After that, each toggle writes the new value and swaps its sprite in the same call.
 */
using UnityEngine;
using UnityEngine.UI;

public class SettingsDialog : MonoBehaviour
{
    public Button soundToggle;
    public Button vibrationToggle;
    public Button removeAdsButton;
    public Sprite soundOn;
    public Sprite soundOff;
    public Sprite vibOn;
    public Sprite vibOff;

    public LocalizationManager localizationManager;

    public Text settingsText;
    public Text removeAdsText;

    private void Start()
    {
        // Only the exact string REMOVED disables the button; any other value leaves it usable.
        if(PlayerPrefsManager.GetAds()=="REMOVED")
        {
            removeAdsButton.interactable = false;
        }

        settingsText.text = localizationManager.settingsDialogText;
        removeAdsText.text = localizationManager.removeAdsButtonText;
        // Any value other than "off" shows the on sprite, which matches how ToggleSound reads the
        // setting.
        if (PlayerPrefsManager.GetSound()=="off")
        {
            soundToggle.transform.GetComponent<Image>().sprite = soundOff;
        }
        else
        {
            soundToggle.transform.GetComponent<Image>().sprite = soundOn;
        }

        if (PlayerPrefsManager.GetVibration() == "off")
        {
            vibrationToggle.transform.GetComponent<Image>().sprite = vibOff;
        }
        else
        {
            vibrationToggle.transform.GetComponent<Image>().sprite = vibOn;
        }
    }

    public void ToggleSound()
    {
        // Flips on the stored value rather than the sprite, so a sprite that is out of step cannot
        // invert the setting.
        if (PlayerPrefsManager.GetSound() == "off")
        {
            PlayerPrefsManager.SetSound("on");
            soundToggle.transform.GetComponent<Image>().sprite = soundOn;
        }
        else
        {
            PlayerPrefsManager.SetSound("off");
            soundToggle.transform.GetComponent<Image>().sprite = soundOff;
        }
    }
    public void ToggleVibration()
    {
        if (PlayerPrefsManager.GetVibration() == "off")
        {
            PlayerPrefsManager.SetVibration("on");
            // Vibrates once when vibration is switched on; switching it off does not vibrate.
            Handheld.Vibrate();
            vibrationToggle.transform.GetComponent<Image>().sprite = vibOn;
        }
        else
        {
            PlayerPrefsManager.SetVibration("off");
            vibrationToggle.transform.GetComponent<Image>().sprite = vibOff;
        }
    }
    public void DisableDialog()
    {
        // Only hides the dialog; each toggle has already stored its value, so nothing is left to
        // save here.
        this.gameObject.SetActive(false);
    }

}
