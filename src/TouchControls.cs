/*
 * Turns a screen press into a single throw. Pointer-down sets a flag that Update consumes, and it
 * fires Throw only while the projectile still has a parent turner.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class TouchControls : MonoBehaviour , IPointerDownHandler, IPointerUpHandler
{

	public GameObject throwable;

	private bool isPressing;

	void Start () {

	}

	void Update () {

		if (isPressing && throwable.transform.parent != null) {
			
			throwable.GetComponent<Throwable> ().Throw ();
			isPressing = false;
	
		}
			
	}

	public void OnPointerDown(PointerEventData eventData) {
		isPressing = true;
	}

	public void OnPointerUp(PointerEventData eventData) {
		isPressing = false;
	}

}
