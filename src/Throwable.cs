/*
 * Controls the projectile that hops between rotating turners. Throw detaches it and launches it
 * outward. A valid turner hit snaps it to that turner's rim, reparents it, destroys that turner's
 * obstacles and scores a point. Spikes from other turners, or obstacles, stop it and play a pop,
 * and Popped then ends the game. Wall collisions set hasHitWall, which is needed to land back on
 * the origin turner.
 */
using UnityEngine;

public class Throwable : MonoBehaviour {

	public GameManager gameManager;
	public ScoreManager scoreManager;

	private Rigidbody2D rb;
	private TrailRenderer trail;

	public GameObject originTurner;

	public float throwSpeed = 10;

	public bool isDeactivated;

	public Vector2 velocityStore;

	private AudioSource audioSource;

	public AudioClip hitWall;
	public AudioClip popSound;

	public bool hasHitWall;

	void Start () {

		rb = GetComponent <Rigidbody2D>();

		trail = GetComponentInChildren<TrailRenderer> ();

		audioSource = GetComponent<AudioSource> ();

	}

	void Update () {
	
	}

	public void Throw() {

		Vector2 v = gameObject.transform.position - transform.parent.position;

		// Clearing the parent stops the turner's rotation from carrying the projectile, and lets
		// TouchControls tell it is in flight.
		transform.parent = null;

		rb.velocity = v.normalized * throwSpeed;

		velocityStore = rb.velocity;

		trail.enabled = true;

		trail.time = .12f;

		trail.emitting = true;

		if (PlayerPrefsManager.GetSound () != "off") {
			audioSource.Play ();
		}

	}

	void OnCollisionEnter2D(Collision2D other) {

		if (other.transform.tag == "Wall") {
			hasHitWall = true;

			GetComponent<Animator> ().SetTrigger ("Hit");

			if (PlayerPrefsManager.GetSound () != "off") {
				audioSource.PlayOneShot (hitWall);
			}
		}

	}

	public void Popped() {

		gameObject.SetActive (false);

		gameManager.GameOver ();

		gameManager.gameOverBlocker.SetActive (false);

	}

	void OnTriggerEnter2D(Collider2D other) {

		// Spikes parented directly to the origin turner are ignored, so launching never pops the
		// projectile on its own turner.
		if (other.tag == "Spike" && other.transform.parent != originTurner.transform) {
			
			Debug.Log ("throwable hit spike");

			hasHitWall = false;

			// The pop effects fire only on the first fatal hit; later hits just zero the velocity
			// and trail again.
			if (!isDeactivated) {

				gameManager.gameOverBlocker.SetActive (true);

				if (PlayerPrefsManager.GetSound () != "off") {
					audioSource.PlayOneShot (popSound);
				}

				GetComponent<Animator> ().SetTrigger ("Pop");

				// popped vibration

				if(PlayerPrefsManager.GetVibration() != "off") {
					Handheld.Vibrate();
				}
			}

			isDeactivated = true;

			trail.time = 0;

			trail.enabled = false;

			trail.emitting = false;

			rb.velocity = Vector2.zero;

			velocityStore = Vector2.zero;

		}
		else if (other.tag == "Obstacle") {
			
			Debug.Log ("throwable hit obstacle");

			hasHitWall = false;

			if (!isDeactivated) {

				gameManager.gameOverBlocker.SetActive (true);

				if (PlayerPrefsManager.GetSound () != "off") {
					audioSource.PlayOneShot (popSound);
				}

				GetComponent<Animator> ().SetTrigger ("Pop");

				// popped vibration

				if(PlayerPrefsManager.GetVibration() != "off") {
					Handheld.Vibrate();
				}
			}

			isDeactivated = true;

			trail.time = 0;

			trail.enabled = false;

			trail.emitting = false;

			rb.velocity = Vector2.zero;

			velocityStore = Vector2.zero;

		}
		else if (other.tag == "Turner" && transform.parent != other.transform && !isDeactivated && CheckTurnerIndex(other.transform)) {

			Debug.Log ("throwable hit turner");

			// Without a wall bounce first, re-entering the origin turner's trigger just after
			// launch is ignored.
			if (!hasHitWall && other.gameObject == originTurner) {
				return;
			}

			hasHitWall = false;

			// The summed collider radii put the projectile touching the rim; radii 1 and 0.25
			// place it 1.25 units from the center, along its approach direction.
			float rimDistance = other.transform.GetComponent<CircleCollider2D> ().radius + GetComponent<CircleCollider2D> ().radius;

			Vector3 v = (transform.position - other.transform.position).normalized;

			transform.position = other.transform.position + v * rimDistance;

			transform.parent = other.transform;

			gameManager.activeTurner = other.gameObject;

			rb.velocity = Vector2.zero;

			velocityStore = rb.velocity;

			foreach (GameObject o in other.GetComponent<Turner>().obstacles) {
				if (o != null) {
					o.GetComponent<Animator> ().SetTrigger ("Destroy");
				}
			}

			trail.time = 0;

			trail.enabled = false;

			trail.emitting = false;

			GetComponent<Animator> ().SetTrigger ("Hit");

			if (other.gameObject != originTurner) {
				// Congratulations appear on turners whose index is a multiple of five, such as 5
				// or 10.
				if(other.transform.GetComponent<Turner>().index % 5 == 0) {
					gameManager.ShowCongratsText();
				}
				gameManager.NextTurner ();
				originTurner = other.gameObject;
				scoreManager.AddScore (1);
			}

		}
			
	}

	/// <summary>
	/// Keeps the current local direction, moves the object out to the radii-sum distance, and turns
	/// it so its local y axis points outward.
	/// </summary>
	public void Align() {

		float rimDistance = transform.parent.GetComponent<CircleCollider2D> ().radius + GetComponent<CircleCollider2D> ().radius;

		Vector3 d = transform.localPosition.normalized;

		float angle = Mathf.Atan2(d.y, d.x) * Mathf.Rad2Deg;

		transform.localRotation =  Quaternion.Euler(0, 0, angle - 90);		

		transform.localPosition = d * rimDistance;

	}

	/// <summary>
	/// Turners with a lower index than the origin turner are rejected, so the projectile cannot
	/// land backward; an equal index passes.
	/// </summary>
	bool CheckTurnerIndex(Transform turner) {
		if(turner.GetComponent<Turner> ().index < originTurner.GetComponent<Turner>().index) {
			return false;
		}
		return true;
	}

}
