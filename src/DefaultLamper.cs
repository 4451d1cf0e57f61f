/*
 * Moves the lamper each frame in two phases. First it steers sideways toward where the camera
 * holder faces, staying in the tunnel's cross-section. Then it steps forward along the tunnel
 * direction. Before each phase it raycasts against the Wall layer; on a hit it pulls the lamper
 * back to WallAvoidanceDistance short of the wall and slides the step along it. Afterwards it
 * publishes the distance travelled to GM and raises the forward speed slightly.
 */
using UnityEngine;

public class DefaultLamper : Baselamper {
	
	private Transform cameraHolderTransform;
	
	public DefaultLamper () : base () {}

	/// <summary>
	/// Looked up from CameraHolder on first use and cached for later frames.
	/// </summary>
	private Transform  CameraHolderTransform{
		get {
			if (cameraHolderTransform == null) {
				cameraHolderTransform = CameraHolder.transform;
			}
			return cameraHolderTransform;
		}
	}

	public override void MoveLamper ()
	{
		Vector3 tunnelDirection = GM.TunnelDirection;
		float deltaTime = Time.deltaTime;
		
		//new steering
		LamperSteering = Vector3.ProjectOnPlane (CameraHolderTransform.forward, tunnelDirection);
		// Projecting out the tunnel direction keeps steering purely sideways, so the step is at
		// most MaxVerticle*deltaTime long, and shorter when the camera faces partly along the
		// tunnel.
		LamperSteering *= MaxVerticle * deltaTime;
		
		RaycastHit hit;
		int layerSteering = ( 1 << LayerMask.NameToLayer("Wall"));
		// The ray covers one full step plus the avoidance margin, so a wall anywhere in that span
		// counts as a hit.
		bool collisionWithWallSteering = Physics.Raycast(LamperTransform.position, LamperSteering.normalized, out hit, LamperSteering.magnitude + WallAvoidanceDistance, layerSteering);
		if (collisionWithWallSteering) {
			Vector3 wallNormal = Vector3.ProjectOnPlane(hit.normal, tunnelDirection);
			LamperTransform.position = hit.point + LamperSteering.normalized * -WallAvoidanceDistance;
			// The wall normal is flattened into the cross-section first, so removing its component
			// leaves only the part of the steering that runs along the wall.
			LamperSteering = Vector3.ProjectOnPlane(LamperSteering, wallNormal);
		}
		LamperTransform.position += LamperSteering;


		//forvard Motion
		MoveDistance = deltaTime * ForwardSpeed * GM.TunnelDirection;
		int layerForwardMotion = ( 1 << LayerMask.NameToLayer("Wall"));
		bool collisionWithWall = Physics.Raycast (LamperTransform.position,
		                                                        GM.TunnelDirection,
		                                                        out hit,
		                                                        MoveDistance.magnitude + WallAvoidanceDistance,
		                                                        layerForwardMotion);
		
		// Exit-tagged colliders on the Wall layer don't block forward motion.
		if (collisionWithWall && hit.transform.tag != "Exit") {
			Debug.DrawRay(LamperTransform.position,Vector3.ProjectOnPlane(GM.TunnelDirection,hit.normal),Color.magenta);
			Vector3 proj = Vector3.ProjectOnPlane(GM.TunnelDirection , hit.normal).normalized;
			
			float scale = Vector3.Project(proj, GM.TunnelDirection).magnitude;
			// The scale stretches the slid direction so its component along the tunnel still
			// equals the planned step. If the slid unit vector has a forward component of 0.5 and
			// MoveDistance is 0.2 long, scale is 0.4 and the lamper still advances 0.2, given a
			// unit-length TunnelDirection.
			scale = MoveDistance.magnitude / scale;
			
			// A wall facing straight back along the tunnel gives a zero projection, and
			// MoveDistance then stays unchanged.
			if (proj != Vector3.zero) {
				proj = proj * scale;
				MoveDistance = proj;
			}
			// The snap back from the wall happens even when no slide direction exists.
			LamperTransform.position = hit.point + GM.TunnelDirection.normalized * -WallAvoidanceDistance;
		}

		LamperTransform.position += MoveDistance;

		distanceTraveled += MoveDistance.magnitude;
		GM.distance = (int)distanceTraveled;
		// Speed grows by 1 per 40 seconds until forwardSpeed passes MaxSpeed, so it can end
		// slightly above MaxSpeed.
		if (forwardSpeed <= MaxSpeed)
		{
			forwardSpeed += deltaTime / 40;
		}
	}
}
