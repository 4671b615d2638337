/*
 * Fills the pause screen's labels from LocalizationManager at Start, and lets the resume button
 * close the screen it is given through UIManager.
 */
using UnityEngine;
using UnityEngine.UI;

public class PauseScreen : MonoBehaviour
{
    public Text pausedText;
    public Text homeText;
    public Text customizeText;
    public Text resumeText;

    public LocalizationManager localizationManager;

    public UIManager uIManager;
    private void Start()
    {
        pausedText.text = localizationManager.pauseText;
        homeText.text = localizationManager.homeButtonText;
        customizeText.text = localizationManager.customizeButtonText;
        resumeText.text = localizationManager.resumeButtonText;
    }

    public void ResumeGame(GameObject pauseScreen)
    {
        // The dialog sound plays unless the stored sound setting is exactly "off"; the screen
        // closes either way.
        if (PlayerPrefsManager.GetSound() != "off")
        {
            uIManager.GetComponent<AudioSource>().PlayOneShot(uIManager.openDialog);
        }
        uIManager.Close(pauseScreen);
    }
}
