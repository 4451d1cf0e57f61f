/*
 * Each frame moves the camera to the target's position plus Offset, with no smoothing and no
 * change in rotation.
 */
using UnityEngine;

public class DirectBehindCamera : ICamera {
	
	int layers;
	public Vector3 Offset = Vector3.zero;
	[Range(0.0f, 20.0f)]
	public float dampening = .5f;
	
	void Start () {
		layers = 1 << LayerMask.NameToLayer("Wall");

	}
	
	void LateUpdate () {
		Vector3 targetPosition = Target.transform.position;
		transform.position = targetPosition + Offset;
	}
}
