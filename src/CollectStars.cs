/*
 * Plays a pickup clip unless the saved sound setting is "off", and shows the saved money total in
 * a UI text.
 */
using UnityEngine;
using UnityEngine.UI;

public class CollectStars : MonoBehaviour {

	public AudioClip audioClip;

	public Text coinText;

	private AudioSource audioSource;


	void Start () {

		audioSource = GetComponent<AudioSource>();

	}

	void Update () {
	
	}

	public void PlaySound() {

		if (PlayerPrefsManager.GetSound () != "off") {
			audioSource.PlayOneShot (audioClip);
		}

	}

	public void UpdateCoins() {

		coinText.text = PlayerPrefsManager.GetMoney ().ToString();

	}
}
