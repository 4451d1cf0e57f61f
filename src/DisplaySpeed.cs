/*
 * Shows the player's DefaultLamper ForwardSpeed on the attached TextMesh every UpdateFrequency + 2
 * physics steps. The text is blank when the game manager, player or DefaultLamper is missing.
 */
using UnityEngine;

[RequireComponent (typeof(TextMesh))]
public class DisplaySpeed : MonoBehaviour {
	
	private TextMesh text;

	public int UpdateFrequency;
	private int updateCount;

	private string Content{
		get{ return this.text.text; }
		set{ this.text.text = value;    }
	}

	private float Speed
	{	
		get{
			if (GameManager.instance != null && GameManager.instance.player != null){

				DefaultLamper dl = GameManager.instance.player.GetComponent<DefaultLamper>();

				if(dl != null)
				{
					return dl.ForwardSpeed;
				}     
			}
			// -1 is the not-found value that FixedUpdate checks, so a real speed of exactly -1
			// would also show as empty text.
			return -1    ;
		}
	}    

	// Use this for initialization
	void Start () {
		this.text = GetComponent<TextMesh> ();
	}
	
	void FixedUpdate ()
	{
		if (updateCount++ > UpdateFrequency) {
		
			float speed = Speed;

			if (speed != -1)	Content = speed.ToString ();
			else	Content = string.Empty ;
			
			updateCount = 0 ;
		}
	}
}
