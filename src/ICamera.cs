/*
 * Base for the camera scripts: it holds the target and the follow distances, and a field of view
 * whose setter passes the value to every Camera on this object and its children. The first value
 * seen is remembered as the default.
 */
using UnityEngine;

public class ICamera : MonoBehaviour {
	public GameObject Target;
	
	float? fieldOfView;
	public float FieldOfView {
		get {
			if(fieldOfView == null) {
				fieldOfView = this.GetComponent<Camera>().fieldOfView;
				
				if(defaultFieldofView == null) {
					defaultFieldofView = fieldOfView;
				}
			}
			
			return (float) fieldOfView;
		}
		set {
			// The default is this camera's value before the first change.
			if(defaultFieldofView == null) {
				defaultFieldofView = this.GetComponent<Camera>().fieldOfView;
			}
			fieldOfView = value;
			Camera[] cameras = ChildrenCameras;
			for(int i=0, l=cameras.Length; i<l; i++) {
				cameras[i].fieldOfView = value;
			}
		}
	}
	
	Camera[] childrenCameras;
	Camera[] ChildrenCameras {
		get {
			// Cached on first use, so cameras added as children afterwards are not updated.
			if(childrenCameras == null) {
				childrenCameras = this.GetComponentsInChildren<Camera>();
			}
			return childrenCameras;
		}
	}
	
	float? defaultFieldofView;
	public float DefaultFieldofView {
		get {
			if(defaultFieldofView == null) {
				defaultFieldofView = this.GetComponent<Camera>().fieldOfView;
			}
			return (float) defaultFieldofView;
		}
	}
	
	public float WallAvoidanceDistance = 1.0f;
	public float followDistance = 2.0f;
	public float Height = 0.5f;
}
