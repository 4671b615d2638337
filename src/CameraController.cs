using UnityEngine;

/// <summary>
/// Eases the camera towards the active turner each frame until it is close enough to snap.
/// </summary>
public class CameraController : MonoBehaviour {

    private Transform target;

    Vector3 targetPosition;

    public float speed;
    public float threshold = 0.02f;


	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {

        if (target != null)
        {

            float step = speed * Time.deltaTime;

            transform.position = Vector3.MoveTowards(transform.position, targetPosition, step);

            // Snaps to the target position and stops following once within the squared threshold.
            if (Vector3.SqrMagnitude(transform.position - targetPosition) <= threshold)
            {
                transform.position = targetPosition;
                target = null;
            }
        }

	}


    public void MoveCamera(GameObject activeTurner)
    {
        target = activeTurner.transform;
        // X is clamped to between -1 and 1 and the view sits 2.8 units above the turner; a turner
        // at x 3, y 5 gives a target of (1, 7.8).
        targetPosition = new Vector3(Mathf.Clamp(target.position.x,-1f, 1f), target.position.y + 2.8f, transform.position.z);

    }

    public void ResetCamera(GameObject activeTurner)
    {
        // Jumps straight to the turner with no clamp on x, unlike the follow target above.
        transform.position = new Vector3(activeTurner.transform.position.x, activeTurner.transform.position.y + 2.8f, transform.position.z);
    }
}
