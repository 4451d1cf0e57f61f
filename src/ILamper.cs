using UnityEngine;

/// <summary>
/// The interface for lamper.
/// </summary>
public class ILamper : MonoBehaviour {
	/// <summary>
	/// Act for lamper
	/// </summary>
	protected virtual void Move(){
	}

	/// <summary>
	/// Checks the collisions.
	/// </summary>
	protected virtual void CheckCollisions(){
	}
}
