/*
 * On a left click, casts a ray through the third entry of Camera.allCameras and, if this object's
 * collider is hit, lowers Count on the spawner under its MenuItem ancestor.
 */
using UnityEngine;

public class RemovePrefabOnClick : MonoBehaviour {

	private SpawnPrefabOnClick spawner;

	private GameObject MenuItem {
		get {
			Transform transform = base.transform;
			// Climbs to the first ancestor, or this object itself, whose name ends in MenuItem, or
			// to the root if none does.
			while (transform.parent != null && !transform.name.EndsWith ("MenuItem")) {
				transform = transform.parent;
			}
			return transform.gameObject;
		}
	}

	// Use this for initialization
	void Start () {
		spawner = MenuItem.GetComponentInChildren<SpawnPrefabOnClick> ();
	}
	
	// Update is called once per frame
	void Update () {
		if (Input.GetMouseButtonDown (0)) {
			CheckRayCast (2);
		}
	}

	private void CheckRayCast(int cameraID) {
		Ray ray = Camera.allCameras[cameraID].ScreenPointToRay(Input.mousePosition);
		RaycastHit[] hits = Physics.RaycastAll(ray);
		foreach (RaycastHit hit in hits) {
			if(hit.collider == this.GetComponent<Collider>()) {
				RemovePrefab ();
			}
		}
	}

	private void RemovePrefab() {
		spawner.Count--;
	}
}
