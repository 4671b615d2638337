/*
 * Hides the score text whenever the main screen is enabled, and fills the gift and customize
 * labels from LocalizationManager once, at Start.
 */
using UnityEngine;
using UnityEngine.UI;

public class MainScreen : MonoBehaviour
{
    public Text giftText;
    public Text customizeText;

    public Text scoreText;
    public LocalizationManager localizationManager;

    private void OnEnable()
    {
        scoreText.enabled = false;
    }
    private void Start()
    {
        giftText.text = localizationManager.giftButtonText;
        customizeText.text = localizationManager.customizeButtonText;
    }
}
