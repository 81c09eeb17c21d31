/*
 * Waits one second, then plays the Run animation and a thunderclap. It moves right each physics
 * step until it is off screen, then destroys itself.
 */
using UnityEngine;
using System.Collections;

public class Puppy : MonoBehaviour {

	private const float Speed = 8f;

	private bool Run = false;
	

	// Use this for initialization
	void Start ()
	{
		StartCoroutine (Play ());
	}

	private IEnumerator Play ()
	{
		yield return new WaitForSeconds (1f);
		
		GetComponent<Animation> ().Play ("Run");
		Run = true;
		Shared.Instance.Thunderclap ();
	}

	
	void FixedUpdate ()
	{
		// Until the coroutine sets Run, the puppy stays where it is.
		if (!Run) {
			return;
		}
		
		Vector3 pos = transform.position;
		pos.x += Speed * Time.fixedDeltaTime;

		// If running off screen, destroy
		float maxWorldX = Camera.main.ScreenToWorldPoint (new Vector3 (Screen.width, 0f, 0f)).x;
		// The object is destroyed once it is 2 world units past the screen's right edge.
		if (pos.x > maxWorldX + 2f) {
			Destroy (gameObject);
			return;
		}
		
		transform.position = pos;
	}
}
