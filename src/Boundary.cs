using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Ends the round when a free throwable leaves the play area, and removes turners that scroll out
/// of it.
/// </summary>
public class Boundary : MonoBehaviour {


    public GameManager gameManager;

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

    private void OnTriggerExit2D(Collider2D other)
    {
        // Game over when throwable don't hit anything
        if (other.tag == "Throwable" && other.transform.parent == null)
        {
            // Cleared before hiding so a reused throwable does not carry a stale wall hit into the
            // next throw.
            other.gameObject.GetComponent<Throwable>().hasHitWall = false;
            other.gameObject.SetActive(false);
            other.gameObject.GetComponentInChildren<TrailRenderer>(true).enabled = false;
            gameManager.gameOverBlocker.SetActive(true);

            // Vibrate on game over
            if (PlayerPrefsManager.GetVibration() != "off")
            {
                Handheld.Vibrate();
            }


            // Delayed through a coroutine so the blocker stays up for 0.3 seconds before the game
            // over screen.
            StartCoroutine("GameOver");
        }

        // Destroy trajectory when it goes out of screen
        if(other.tag == "Turner" && other.gameObject != gameManager.firstTurner)
        {
            // Obstacles are destroyed with their turner so none are left behind once the turner is
            // gone.
            foreach(GameObject obstacle in other.GetComponent<Turner>().obstacles)
            {
                Destroy(obstacle);
            }
            Destroy(other.gameObject);
        }
        
    }

    IEnumerator GameOver()
    {
        yield return new WaitForSeconds(0.3f);
        gameManager.GameOver();
        gameManager.gameOverBlocker.SetActive(false);
    }
}
