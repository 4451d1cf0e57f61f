using UnityEngine;

/// <summary>
/// Exposes two AudioSources through statics so any script can play them without a reference.
/// </summary>
public class SoundManager : MonoBehaviour {
	
	public GameObject coinSound;
	
	public GameObject deadPlayer;
	
	public static AudioSource coinCollection;
	public static AudioSource deadSound;

	// Use this for initialization
	void Awake () {
		// Both fields must be assigned, or Awake throws.
		coinCollection = coinSound.GetComponent<AudioSource>();
		deadSound = deadPlayer.GetComponent<AudioSource>();
	}
	
	void Start () {
	
	}

	// Update is called once per frame
	void Update () {
	
	}
}
