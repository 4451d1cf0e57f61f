/*
 * Shows the player's DefaultLamper rawMultiplierCollectable value on the attached TextMesh. It
 * refreshes only every few physics steps and blanks the text when no game manager, player or
 * DefaultLamper is found.
 */
using UnityEngine;

[RequireComponent (typeof(TextMesh))]
public class DisplayScoreMultiplier : MonoBehaviour {
	
	private TextMesh text;

	public int UpdateFrequency;
	private int updateCount;

	private string Content{
		get{ return this.text.text; }
		set{ this.text.text = value;    }
	}

	private float ScoreMultiplier
	{	
		get{
			if (GameManager.instance != null && GameManager.instance.player != null){

				DefaultLamper dl = GameManager.instance.player.GetComponent<DefaultLamper>();

				if(dl != null)
				{
					return dl.rawMultiplierCollectable;
				}     
			}
			return -1    ;
		}
	}    

	// Use this for initialization
	void Start () {
		this.text = GetComponent<TextMesh> ();
	}
	
	void FixedUpdate ()
	{
		// The count is post-incremented, so with UpdateFrequency 3 the text refreshes on the fifth
		// step and the count then restarts: one refresh every UpdateFrequency + 2 steps.
		if (updateCount++ > UpdateFrequency) {
		
			float multiplier = ScoreMultiplier;

			if (multiplier != -1)	Content = multiplier.ToString ();
			else	Content = string.Empty ;
			
			updateCount = 0 ;
		}
	}
}
