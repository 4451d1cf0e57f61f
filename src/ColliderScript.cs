using UnityEngine;

/// <summary>
/// Sits on a child collider of the player and passes the transform of whatever it touches to every
/// subscribed handler.
/// </summary>
public class ColliderScript : MonoBehaviour {

	public delegate void HitHandler(Transform hitTransform);

	private event HitHandler HitEvent;

	public void Subscribe(HitHandler handler){
		HitEvent += handler;
	}

	void OnTriggerEnter(Collider other){
		RaiseHit(other.transform);
	}

	void OnCollisionEnter(Collision other){
		RaiseHit(other.transform);
	}

	private void RaiseHit(Transform hitTransform){
		if(HitEvent != null){
			HitEvent(hitTransform);
		}
	}
}
