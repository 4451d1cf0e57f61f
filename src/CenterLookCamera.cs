/*
 * Places the camera once at start on the z axis, followDistance behind the target in z.
 */
using UnityEngine;

public class CenterLookCamera : ICamera {
	
	int layers;
	[Range(0.0f, 20.0f)]
	public float dampening = .5f;
	
	void Start () {
		layers = 1 << LayerMask.NameToLayer("Wall");
		transform.position = new Vector3 (0, 0, Target.transform.position.z - followDistance);
	}
}
