using UnityEngine;

public class FollowCamera : MonoBehaviour {
	//this is a gameobject variable to help set the cameras follow target
	private Transform target;

	//this is a vector value to modify the way we want the camera to look at
	private Vector3 lookAt;

	//we can adjust these to modify how close the camera follows and how high it is over the player
	public float followDistance;
	public float followHeight;

	//this is a boolean value that will controll weither or not the camera will follow the player
	private bool shouldFollow = true;

	//this shows whether Init has run
	public bool didInit = false;

	//this controlls whether or not this is firstRun
	private bool firstRun = true;

	//this controls the camera follow radius!. dont allow the camera to go farther than this radius, or it will look dumb
	public float radiusLimit = 1.5f;

	//this is the vector3 that we will use to determine the camera position
	Vector3 newPosition = Vector3.zero;
	Vector3 limitedPosition = Vector3.zero;
	Vector3 centerPoint = Vector3.zero;
	Vector3 directionVector = Vector3.zero;
	
	// Use this for initialization
	void Start () {
		Init();

	}
	
	void Init(){
		target = GameObject.FindGameObjectWithTag("Player").transform;
		// Two-argument constructor leaves z at 0: followHeight goes into x and the
		// distance-adjusted z into y.
		gameObject.transform.position = new Vector3 (followHeight, target.position.z - followDistance);
		didInit = true;
		
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void LateUpdate(){
		if(shouldFollow){
			newPosition = new Vector3(target.position.x, target.position.y + followHeight, target.position.z - followDistance);
			
			//this is the 0.0 position vector3
			centerPoint = new Vector3(0, 0, newPosition.z);
			
			//find the point on the sphere from our newPosition
			directionVector = newPosition - centerPoint;
			
			//limit the amount the camera will follow the player
			limitedPosition = centerPoint + (directionVector.normalized * radiusLimit);
			
			//if we are further away from the player than we want, use our limted position
			if(directionVector.magnitude > radiusLimit){
				newPosition = limitedPosition;
			}
		
			// With a step of 50 units per frame this effectively snaps to newPosition.
			gameObject.transform.position = Vector3.MoveTowards(gameObject.transform.position, newPosition, 50f);
		}
	}
	
	public void stopFollowPlayer(){
		shouldFollow = false;
	}
	
	public void startFollowPlayer(){
		shouldFollow = true;
	}
}
