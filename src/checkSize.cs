using UnityEngine;

/// <summary>
/// Caches the first MeshRenderer on itself or its children. Update does nothing.
/// </summary>
public class checkSize : MonoBehaviour {
    MeshRenderer render;
	// Use this for initialization
	void Start () {
        render = gameObject.GetComponentInChildren<MeshRenderer>();
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
