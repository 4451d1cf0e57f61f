/*
 * Destroys its own object when any collider enters its trigger.
 */
using UnityEngine;

public class DestroyOnTrigger : MonoBehaviour {
	
	void OnTriggerEnter() {
		Destroy (gameObject);
	}
}
