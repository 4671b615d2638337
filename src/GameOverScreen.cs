/*
 * Fills the customize button label at Start, and sets the WatchAd animator flag every time the
 * game-over screen is shown.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameOverScreen : MonoBehaviour
{
    public LocalizationManager localizationManager;

    public Text customizeText;

    public Animator watchAdAnimator;
    private void OnEnable()
    {
        watchAdAnimator.SetBool("WatchAd", true);
    }
    private void Start()
    {
        customizeText.text = localizationManager.customizeButtonText;
    }
}
