/*
 * Each frame sets the camera at the target's position shifted by Offset, without easing.
 */
using UnityEngine;

public class FirstPersonCamera : ICamera {
	
	int layers;
	public Vector3 Offset;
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
