/*
 * Spins its object about the z axis while the game is unpaused, and can destroy its own GameObject
 * on request.
 */
using UnityEngine;

public class Obstacle : MonoBehaviour {

	public float turningSpeed;

	public int turningDirection;

	private GameManager gameManager;

	void Start () {

		gameManager = FindObjectOfType<GameManager> ();

	}

	void Update () {

		if (!gameManager.gamePaused) {
			transform.Rotate (0, 0, turningDirection * (turningSpeed * Time.deltaTime));
		}

	}

	public void Destroy() {

		Destroy (gameObject);

	}
}
