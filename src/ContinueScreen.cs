/*
 * Runs a five-second countdown that offers to continue after a loss by watching a rewarded ad.
 * Enabling the screen resets the countdown, hides the pause button and keeps the "no thanks"
 * button hidden for three seconds. Timing out or declining closes the screen, then shows an
 * interstitial and the game-over screen. A watched ad closes the screen and resumes the game.
 */
using UnityEngine;
using UnityEngine.UI;

public class ContinueScreen : MonoBehaviour {

	public UIManager uIManager;
	public GameManager gameManager;
	public AdsManager adsManager;
	public LocalizationManager localizationManager;

	public Slider slider;

	public Button noThanksButton;
	public Text noThanksText;
	public Text continueText;

	public bool showingAd;

	public Animator watchAdAnimator;

	private float timer;

	private AudioSource audioSource;

	void OnEnable() {

		audioSource = GetComponent<AudioSource>();

		continueText.text = localizationManager.continueButtonText;
		noThanksText.text = localizationManager.noThanksText;

		uIManager.HideButton (uIManager.pauseButton);

		timer = 0;

		showingAd = false;

		noThanksButton.enabled = false;

		noThanksText.enabled = false;

		watchAdAnimator.SetBool ("WatchAd", true);

		if (PlayerPrefsManager.GetSound () != "off") {
			audioSource.Play ();
		}

	}

	void Update () {

		if (gameObject.activeInHierarchy) {

			// The countdown freezes while the rewarded ad plays, so it cannot expire behind the
			// ad.
			if (!showingAd) {
				timer += Time.deltaTime;
			}

			if (timer >= 3 && !noThanksButton.enabled) {
				noThanksButton.enabled = true;
				noThanksText.enabled = true;
			}

			if (timer <= 5) {
				// The slider fills from 0 to 1 over five seconds; at 2.5 s it reads 0.5.
				slider.value = timer / 5;
			}
			else {
				timer = 0;
				uIManager.Close(gameObject);
				audioSource.Stop ();
				gameManager.ShowInterstitialAd ();
				gameManager.ShowGameOverScreen ();
			}
		}
	}

	public void NoThanksPressed() {
		timer = 0;
		uIManager.Close(gameObject);
		audioSource.Stop ();
		gameManager.ShowInterstitialAd ();
		gameManager.ShowGameOverScreen ();
	}

	public void WatchAdPressed() {
		if (adsManager.rewardedLoaded) {
			audioSource.Stop ();
			showingAd = true;
			// Showing the ad only starts playback; closing the screen and continuing happen later
			// in AdWatched.
			adsManager.ShowRewardBasedVideo ();
		}
	}

	public void AdWatched() {
		uIManager.Close (gameObject);
		gameManager.Continue ();
	}

}
