/*
 * Plays an obstacle's fly-by sound when this object collides with anything carrying an Obstacle
 * component.
 */
using UnityEngine;

public class FlyByAudioPlayer : MonoBehaviour {

	void OnCollisionEnter(Collision other)
	{
		Obstacle obstacle = other.gameObject.GetComponent<Obstacle>() ;
		
		if (obstacle != null)
		{	
			obstacle.PlaySound ( Obstacle.FlyBy, true );
		}
	
	}
}
