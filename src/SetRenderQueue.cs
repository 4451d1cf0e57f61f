using UnityEngine;

/// <summary>
/// Sets the render queue on this object's material on wake. Reading .material gives this renderer
/// its own material instance.
/// </summary>
public class SetRenderQueue : MonoBehaviour {

	public int renderQueue;

	// Use this for initialization
	void Awake () {		
		gameObject.GetComponent<Renderer>().material.renderQueue = renderQueue;
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
