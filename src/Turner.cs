/*
 * Rotates a platform about z while the game is unpaused. At Start, a turner holding a child named
 * Throwable registers itself as the game manager's active turner.
 */
using UnityEngine;
using System.Collections.Generic;

public class Turner : MonoBehaviour {

	public float turningSpeed;
	public int turningDirection;
	public int index;

	public List<GameObject> obstacles;

	private GameManager gameManager;

	private Transform throwable;

	void Start () {

		throwable = transform.Find ("Throwable");
		gameManager = FindObjectOfType<GameManager> ();
		if (throwable != null) {
			gameManager.activeTurner = this.gameObject;
		}
	
	}

	void Update () {

		if (!gameManager.gamePaused) {
			transform.Rotate (0, 0, turningDirection * (turningSpeed * Time.deltaTime));
		}
			
	}
}
