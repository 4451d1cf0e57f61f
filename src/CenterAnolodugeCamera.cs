/*
 * Each frame pins the camera to the z axis, 2 units behind the target in z.
 */
using UnityEngine;

public class CenterAnolodugeCamera : ICamera {
	
	int layers;
	[Range(0.0f, 20.0f)]
	public float dampening = .5f;
	
	void Start () {
		layers = 1 << LayerMask.NameToLayer("Wall");
	}
	
	void LateUpdate () {
		transform.position = new Vector3 (0, 0, Target.transform.position.z - 2.0f);
	}
}
