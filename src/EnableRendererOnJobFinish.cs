/*
 * Turns on the target renderer once Finished is called with a name equal to job.
 */
using UnityEngine;

public class EnableRendererOnJobFinish : MonoBehaviour {
	public Renderer target;
    public string job = "TextureLoad";

	void Finished(string job) {
		if (this.job == job) {
           target.enabled = true;
		}
	}
}
