/*
 * Opens and closes screens and dialogs, with side effects chosen by the target. These include
 * pausing or unpausing, swapping the pause and settings buttons, showing the fader behind dialogs,
 * and playing open or close clips unless sound is "off". Buttons are hidden by disabling their
 * image, child text and interactivity, so their GameObjects stay active.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIManager : MonoBehaviour {

	public GameManager gameManager;

	[Header("Buttons")]
	public GameObject settingsButton;
	public GameObject pauseButton;
	public GameObject backButton;

	[Space]

	[Header("Screens")]
	public GameObject mainScreen;
	public GameObject gameOverScreen;
	public GameObject pauseScreen;
	public GameObject customizeScreen;
	public GameObject continueScreen;

	[Space]

	[Header("Dialogs")]
	public GameObject settingsDialog;
	public GameObject quitDialog;

	[Space]

	public GameObject fader;

	[Space]

	public AudioClip openDialog;
	public AudioClip closeDialog;

	private AudioSource audioSource;

	void Start () {

		audioSource = GetComponent<AudioSource>();
	
	}

	void Update () {
	
	}

	public void Open(GameObject objToOpen) {

		if (!objToOpen.activeSelf) {
			objToOpen.SetActive (true);
		}

		// Only the settings and quit dialogs bring up the fader.
		if (!fader.activeInHierarchy) {
			if (objToOpen == settingsDialog || objToOpen == quitDialog) {
				fader.SetActive(true);
			}
		}
			
		// Opening the pause screen pauses the game itself, so callers only need to open the
		// screen.
		if (objToOpen == pauseScreen) {
			gameManager.PauseGame();
			HideButton(pauseButton);
			ShowButton(settingsButton);
		}
		else if (objToOpen == continueScreen) {
			HideButton(settingsButton);
		}

		if (objToOpen == customizeScreen || objToOpen == settingsDialog || objToOpen == pauseScreen) {
			if (PlayerPrefsManager.GetSound() != "off") {
				audioSource.PlayOneShot (openDialog);
			}
		}

		if (objToOpen == settingsDialog || objToOpen == quitDialog) {
			objToOpen.GetComponent<Animator> ().SetTrigger ("DialogOpen");
		}
			
	}

	public void Close(GameObject objToClose) {
			
		if (objToClose == pauseScreen) {
			gameManager.UnpauseGame ();
			HideButton (settingsButton);
			ShowButton (pauseButton);
		}
		else if (objToClose == continueScreen) {
			ShowButton(settingsButton);
		}

		// The object is deactivated before the tag search, because that search finds only active
		// objects; the fader turns off once no active DialogWithFader object remains.
		objToClose.SetActive (false);

		if (GameObject.FindGameObjectsWithTag ("DialogWithFader").Length < 1) {
			fader.SetActive (false);
		}

		// Close plays its clip for fewer targets than Open; the pause screen plays a clip only on
		// opening.
		if (objToClose == customizeScreen || objToClose == settingsDialog) {
			if (PlayerPrefsManager.GetSound() != "off") {
				audioSource.PlayOneShot (closeDialog);
			}
		}
	}

	public void HideButton(GameObject button) {
		button.transform.GetComponent<Image>().enabled = false;
		// The label is optional, and buttons without a child Text skip this step.
		if (button.transform.GetComponentInChildren<Text>() != null) {
			button.transform.GetComponentInChildren<Text>().enabled = false;
		}
		button.GetComponent<Button> ().interactable = false;
	}

	public void ShowButton(GameObject button) {
		button.transform.GetComponent<Image>().enabled = true;
		if(button.transform.GetComponentInChildren<Text>() != null) {
			button.transform.GetComponentInChildren<Text>().enabled = true;
		}
		button.GetComponent<Button> ().interactable = true;
	}

	public void QuitApplication() {
		Application.Quit();
	}

	/// <summary>
	/// Opens a fixed web address through the platform's URL handler.
	/// </summary>
	public void OpenLink() {
		Application.OpenURL ("https://play.google.com/store/apps/details?id=com.CalneVik.PopAttack");
	}
}
