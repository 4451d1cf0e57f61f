/*
 * Pins this object each frame to a point in a camera's viewport for a side-by-side split view. It
 * then shifts the object by fixed local offsets and can scale it by the screen size relative to a
 * 1280x768 reference.
 */
using UnityEngine;

public class DiveGUI : MonoBehaviour {

	public Camera camera;
	
	public float PercentFromRight ;
	public float FixedFromLeft ;
	
	public float PercentFromBottom ;
	public float FixedFromBottom ;

	public bool isRightCamera ;
	
	public float OriginalWidth = 1280f ;
	public float OriginalHeight = 768f ;
	public bool enableScale = true ;

	void Start () {
	}
	
	void Update () {
		Anchor() ;
	}

	void Anchor()
	{		
		// Viewport x is halved into the left half: PercentFromRight 0.8 gives 0.4, and the
		// right-camera branch moves it to 0.9. A z of 0.25 places the point a quarter unit in
		// front of the camera.
		Vector3 anchor = new Vector3((PercentFromRight/2), PercentFromBottom, 0.25f) ;

		if (isRightCamera == true)
		{
			anchor.x += 0.5f ;
		}
		else
		{
		}

		this.transform.position = camera.ViewportToWorldPoint(anchor) ;

		Vector3 pos = this.transform.localPosition ;
		pos.x += FixedFromLeft ;
		pos.y += FixedFromBottom ;

		this.transform.localPosition = pos ;

 		if (enableScale == true)
		{	
			// At 1920x768 the scale becomes (1.5, 1, 1). It is set fresh each frame, not
			// multiplied onto the old scale.
			Vector3 currentScale = Vector3.Scale (new Vector3 (1, 1, 1), new Vector3 (Screen.width / OriginalWidth, Screen.height / OriginalHeight, 1)) ;
			this.transform.localScale = currentScale ; 
		}
  	}
}
