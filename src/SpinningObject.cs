/*
 * Spins the object about the world Z axis by anglePerFrame degrees on each physics step. At the
 * default 0.02-second fixed step, a value of 1 gives 50 degrees per second.
 */
using UnityEngine;

public class SpinningObject : MonoBehaviour
{
    public float anglePerFrame = 1.0f;

    Vector3 rotation;
    Transform objectTransform;

    // Use this for initialization
    void Start()
    {
        objectTransform = transform;
        // Computed once in Start, so later changes to anglePerFrame have no effect.
        rotation = Vector3.forward * anglePerFrame;
    }

    void FixedUpdate ()
    {
        objectTransform.Rotate(rotation, Space.World);
	}
}
