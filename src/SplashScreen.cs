/*
 * Loads the scene at build index 1 when OpenMainScene is called.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class SplashScreen : MonoBehaviour {

	void Start () {
	
	}

	void Update () {
	
	}

	public void OpenMainScene() {

		SceneManager.LoadScene (1);

	}
}
