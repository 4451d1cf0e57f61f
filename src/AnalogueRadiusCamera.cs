/*
 * Each frame sets the camera behind and above its target, then keeps its x and y within Radius of
 * the world z axis.
 */
using UnityEngine;

public class AnalogueRadiusCamera : ICamera {
	
	int layers;
	public float Radius = 1.5f;
	[Range(0.0f, 20.0f)]
	public float dampening = .5f;
	
	Transform targetTransform;
	protected Transform TargetTransform {
		get {
			if(targetTransform == null) {
				targetTransform = Target.transform;
			}
			return targetTransform;
		}
	}

	Transform CameraTransform;
	
	void Start () {
		layers = 1 << LayerMask.NameToLayer("Wall");
		CameraTransform = this.transform;
	}
	
	void LateUpdate () {
		Vector3 preferredPosition = TargetTransform.position - CameraTransform.forward * followDistance + targetTransform.up * Height;
		Vector3 preferredPositionXY = new Vector3(preferredPosition.x, preferredPosition.y, 0);
		// Example: a preferred x,y of (3,4) with Radius 1.5 lies 5 away, so it is clamped to
		// (0.9,1.2), and z is left as it was.
		if(Vector3.Distance(preferredPositionXY, Vector3.zero) > Radius) {
			Vector3 bound = Vector3.ClampMagnitude(preferredPositionXY, Radius);
			preferredPosition.x = bound.x;
			preferredPosition.y = bound.y;
		}
		CameraTransform.position = preferredPosition;
	}
}
