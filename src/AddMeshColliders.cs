using UnityEngine;
using System.Collections.Generic;


//Meant to be placed on a managerObj that is within the scene (has a script on it as well)
public class AddMeshColliders : MonoBehaviour {

	//a list of rocktypes to help restructure the transforms
	private List<RockType> rockTypeList = new List<RockType>();

	// Use this for initialization
	void Start () {

		// Collects every object tagged "rock" once at start; rocks spawned later are not listed.
		GameObject[] rockArray = GameObject.FindGameObjectsWithTag("rock");

		for(int i = 0; i < rockArray.Length; i++){
			//create new type to hold data on each rock
			RockType thisRockType = new RockType();
			thisRockType.myTransform = rockArray[i].transform; 
			// The rock's first child, or null for a rock without children.
			thisRockType.childTransform = rockArray[i].transform.childCount > 0 ? rockArray[i].transform.GetChild(0) : null;
			thisRockType.myGameObject = rockArray[i];
			//put into list
			rockTypeList.Add(thisRockType);
		}

	}
	
	// Update is called once per frame
	void Update () {
		
	}

	public class RockType {
		public GameObject myGameObject;
		public Transform myTransform;
		public Transform childTransform;

	}
}
