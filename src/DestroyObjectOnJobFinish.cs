/*
 * Destroys target once Finished is called with a name equal to job.
 */
using UnityEngine;

public class DestroyObjectOnJobFinish : MonoBehaviour {
	public GameObject target;
	public string job = "TextureLoad";

	void Finished(string job) {
		if (this.job == job) {
			Destroy (target);		
		}
	}
}
