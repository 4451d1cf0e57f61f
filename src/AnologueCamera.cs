/*
 * Each frame eases the camera toward a point followDistance behind the target, measured along the
 * camera's own forward direction.
 */
using UnityEngine;

public class AnologueCamera : ICamera {
	
	int layers;
	[Range(0.0f, 20.0f)]
	public float dampening = .5f;

	void Start () {
		layers = 1 << LayerMask.NameToLayer("Wall");

	}
	
	void LateUpdate () {
		Vector3 desiredPosition = Target.transform.position - (transform.forward * followDistance);
		Ray theRay = new Ray(Target.transform.position, 
		                     (transform.position - Target.transform.position).normalized);
		RaycastHit theHit;
		
		// Sphere-casts from the target toward the camera against the Wall layer and draws the
		// normal of the hit.
		if(Physics.SphereCast(theRay, WallAvoidanceDistance, out theHit, followDistance, layers)) {

			//\theta = 180 - (90 + \beta),

			Debug.DrawRay(theHit.point, theHit.normal);

			float theta = 180 - (90 + Vector3.Angle(-Target.transform.forward, theRay.direction));

		}
		// The blend factor is capped at 1, so a long frame snaps straight to the desired point.
		transform.position = Vector3.Lerp(transform.position, desiredPosition, Mathf.Clamp(dampening * Time.deltaTime, 0.0f, 1.0f));
	}
}
