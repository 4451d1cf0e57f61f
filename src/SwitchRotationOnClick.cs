/*
 * On the first touch of each gesture, turns this object by the negated y and z of the child
 * CardboardHead's local angles, so the head's current yaw and roll are countered. Start throws if
 * no CardboardHead is found among the children.
 */
using UnityEngine;

public class SwitchRotationOnClick : MonoBehaviour {

    Transform netTransform;
    Transform sensorTransform;

    void Start () {
        Component cam = null;
        if (cam == null)
        {
            cam = GetComponentInChildren<CardboardHead>();
        }
        if (cam == null)
        {
            throw new UnityException ("VR Camera Not found");
        }
        sensorTransform = cam.transform;
        netTransform = transform;
	}
	
	// Update is called once per frame
	void Update () {
        if (Input.touchCount > 0)
        {
            if (Input.GetTouch(0).phase == TouchPhase.Began)
            {
               Vector3 currentRotation =  sensorTransform.localEulerAngles;
                netTransform.rotation = Quaternion.Euler(0, -currentRotation.y, -currentRotation.z);
            }
        }
	}
}
