/*
 * While the player is alive and not caught in a web, moves the lamper and its camera holder
 * forward along the tunnel. It then eases the lamper toward a point ahead of the camera holder,
 * stopping short of walls.
 */
using UnityEngine;

public class LookLamper : Baselamper {

	public LookLamper () : base () {}

	public override void MoveLamper ()
	{
		if (GameManager.instance.isAlive) {
			//	Moving lamper forward
			if (GameManager.instance.caughtInWeb == false) {
				LamperSteering = Vector3.zero;
				MoveDistance = GameManager.instance.TunnelDirection * Time.deltaTime * ForwardSpeed;
				
				
				CameraHolder.transform.position += MoveDistance;
				transform.position += MoveDistance;
				
				distanceTraveled += MoveDistance.magnitude;
				GameManager.instance.distance = (int)distanceTraveled;

				Ray ray;
				RaycastHit hit;
				// This is the ray length whose projection onto the lamper's forward is 2; at 60
				// degrees between the two forwards, cos is 0.5 and the length is 4. Past 90
				// degrees the value turns negative, which is why the raycast uses Mathf.Abs.
				float distance = 2 / Mathf.Cos ((Vector3.Angle(transform.forward, CameraHolder.transform.forward) * Mathf.Deg2Rad));
				ray = new Ray (CameraHolder.transform.position, CameraHolder.transform.forward);
				
				int wallMask = (1 << LayerMask.NameToLayer("Wall"));
				
				if (Physics.Raycast(ray, out hit, Mathf.Abs(distance), wallMask)) {
					// hitDepth is how far along the lamper's forward the hit lies.
					float hitDepth = hit.distance * Mathf.Cos ( (Vector3.Angle(transform.forward, CameraHolder.transform.forward) * Mathf.Deg2Rad));
					// The target is the wall hit point pushed along the tunnel by the depth still
					// missing from 2. Motion is capped at 6 units per second.
					LamperSteering = Vector3.MoveTowards(transform.position, hit.point + GameManager.instance.TunnelDirection.normalized * (2 - hitDepth), Time.deltaTime * 6);
					transform.position = Vector3.MoveTowards(transform.position, hit.point + GameManager.instance.TunnelDirection.normalized * (2 - hitDepth), Time.deltaTime * 6);
				}
				else{
					// With no wall in range, the goal is the point on the camera ray at that
					// length, again approached at up to 6 units per second.
					transform.position = Vector3.MoveTowards(transform.position, CameraHolder.transform.position + CameraHolder.transform.forward * distance, Time.deltaTime * 6);
				}

				// Speed grows by 1 per 40 seconds until forwardSpeed passes MaxSpeed.
				if (forwardSpeed <= MaxSpeed) {
					forwardSpeed += Time.deltaTime / 40;
				}
			}
		}
	}
}
