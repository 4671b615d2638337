/*
 * Each frame, rotates the object so its x axis points along the direction from its parent's
 * position to its own.
 */
using UnityEngine;

public class ObstacleAlign : MonoBehaviour
{
	public GameManager gameManager;

	void Start ()
	{
		gameManager = FindObjectOfType<GameManager>();
	}

	void Update ()
	{
		Vector3 d = (this.transform.position - this.transform.parent.position).normalized;

		float angle = Mathf.Atan2(d.y, d.x) * Mathf.Rad2Deg;

		this.transform.rotation =  Quaternion.Euler(0, 0, angle);
	}
}
