/*
 * Moves this object each frame toward a target tagged LamperTarget on the chosen axes and keeps it
 * within radiusLimit of the z axis. It also pushes the object forward along z and tilts it
 * according to its sideways motion. Update records the frame's movement in directionVector and the
 * offset from the axis in distanceFromCenter, and CalculateRotation turns those into a target
 * rotation. Nothing moves while GameManager reports the player dead.
 */
using UnityEngine;

public class FollowPosition : MonoBehaviour {
	//	Follower variables
	private Transform followObject;
	public float moveYZSpeed = 1f;
	public float moveXSpeed = 5f;
	/// <summary>
	/// Each flag chooses whether that axis follows the target or keeps its current value.
	/// </summary>
	public bool x, y, z;
	private FollowCamera MainCamera;
	public float radiusLimit = 1.5f;
	//	Tilt variables
	private float angleX, angleZ;
	private float distanceFromCenter, minD;
	private Vector3 idealEuler = Vector3.zero;
	private Vector3 correctRotation = Vector3.zero;
	private Vector3 directionVector = Vector3.zero;
	private Vector3 newPosition = Vector3.zero;
	private Vector3 oldPosition = Vector3.zero;
	private Vector3 centerPoint = Vector3.zero;
	private float dirVecMag;

	void Start ()
	{
		MainCamera = GameObject.FindGameObjectWithTag("MainCamera").GetComponent<FollowCamera>();
		followObject = GameObject.FindGameObjectWithTag("LamperTarget").transform;
	}

	void Update ()
	{
		if (GameManager.instance.isAlive == false) {
			return;
		}
		oldPosition = gameObject.transform.position;
		newPosition.x = x ? followObject.position.x : transform.position.x;
		newPosition.y = y ? followObject.position.y : transform.position.y;
		newPosition.z = z ? followObject.position.z : transform.position.z;
		
		// The z difference is negated here, and CalculateRotation reads this vector to choose the
		// tilt direction.
		directionVector = new Vector3 (newPosition.x - oldPosition.x, newPosition.y - oldPosition.y, -(newPosition.z - oldPosition.z));       
		dirVecMag = directionVector.magnitude;

		// The center is the point on the z axis level with this object.
		centerPoint = new Vector3 (0, 0, transform.position.z);
		
		Vector3 centerToPerson = newPosition - centerPoint;
		distanceFromCenter = centerToPerson.magnitude;
		float distance = moveYZSpeed * Time.deltaTime;
		minD = distance;

		if (centerToPerson.magnitude > radiusLimit) {

			// When the target lies outside radiusLimit, the goal moves to the limit in the
			// target's direction. It may then shift back toward the target by one step, so it can
			// overshoot the limit by up to moveYZSpeed*deltaTime.
			Vector3 limitPos = centerPoint + centerToPerson.normalized * radiusLimit;
			limitPos.z = newPosition.z;
			
			newPosition = Vector3.MoveTowards(limitPos, newPosition, distance);
			
		}		
		// Movement toward the goal is capped at moveYZSpeed units per second.
		transform.position = Vector3.MoveTowards(transform.position, newPosition, distance);

		if (GameManager.instance.caughtInWeb == false) {
			Vector3 newPos = transform.position;
			// Forward motion pauses while caughtInWeb is set.
			newPos.z += moveXSpeed * Time.deltaTime;
			transform.position = newPos;
		}

		// Speed grows by 1 per 40 seconds until it passes 20.
		if(moveXSpeed <= 20){
			moveXSpeed += Time.deltaTime / 40;
		}
		CalculateRotation ();
	}
	
	void CalculateRotation ()
	{

		// Movement below 0.1 either way on an axis counts as none and sets that tilt to zero.
		if(directionVector.z >= 0.1f){
			// Tilt grows 100 degrees per unit of distance from the center and is clamped at 35, so
			// 0.2 gives 20 and 0.35 or more gives 35.
			angleZ = 5 * (distanceFromCenter*20);
			if(angleZ>35){
				angleZ=35;
			}
		}
		else if(directionVector.z < -0.1f){
			angleZ = -5 * (distanceFromCenter*20);
			if(angleZ<-35){
				angleZ=-35;
			}
		}
		else{
			angleZ = 0;
		}
		
		if(directionVector.x >= 0.1f){
			angleX =  -5 * (distanceFromCenter*20);
			if(angleX < -35){
				angleX=-35;
			}
		}
		else if(directionVector.x < -0.1f){
			angleX = 5 * (distanceFromCenter*20);
			if(angleX > 35){
				angleX=35;
			}
		}
		else{
			angleX = 0;
		}
		
		correctRotation = new Vector3(angleX,-90,angleZ);
		
		idealEuler.x = correctRotation.x;
		idealEuler.z = correctRotation.z;
		idealEuler.y = correctRotation.y;
		// Create a new quaternion and convert idealEuler variables to Euler angles
		Quaternion targetRotation = Quaternion.Euler(idealEuler);          
		// Lerping with deltaTime*3 eases toward the target rotation instead of snapping, and yaw
		// stays at -90.
		gameObject.transform.rotation = Quaternion.Lerp(gameObject.transform.rotation,targetRotation, Time.deltaTime*3);
	}
}
