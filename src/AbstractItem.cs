using UnityEngine;
using System.Collections.Generic;

public abstract class AbstractItem : MonoBehaviour {
	
	public AudioClip CollectionSound;
	
	//This is the collider method. Other should be the player GameObject.
	public abstract Dictionary<string, object> Collect(GameObject other);
	protected abstract void Initiate();

}
