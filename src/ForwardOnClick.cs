/*
 * Moves a chosen camera forward each physics step while the left mouse button, pressed over this
 * object's collider, stays held.
 */
using UnityEngine;

public class ForwardOnClick : MonoBehaviour {

	public GameObject camera;

	public float speed = 1f;

	private bool march;

	void Update () {
		if (Input.GetMouseButtonDown (0)) {
			CheckRayCast(2);
		} else if (Input.GetMouseButtonUp (0)) {
			march = false;
		}

	}

	void CheckRayCast(int cameraID)
	{
		// Casts through the third entry of Camera.allCameras, so at least three cameras must be
		// active.
		Ray ray = Camera.allCameras[cameraID].ScreenPointToRay(Input.mousePosition);
		RaycastHit[] hits = Physics.RaycastAll (ray);
		foreach (RaycastHit hit in hits) {
			if (hit.collider == this.GetComponent<Collider>()) {
				march = true;
			}
		}
	}
	
	void FixedUpdate(){
		if (march) {
			MoveCameraForward();
		}
	}

	void MoveCameraForward()
	{
		camera.transform.position += camera.transform.forward * speed;
	}
}
