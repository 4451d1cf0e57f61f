/*
 * Asks AudioManager to switch to this object's song at the set volume once, when the object
 * starts.
 */
using UnityEngine;

public class SongSwitcher : MonoBehaviour {
    
    public AudioClip song;
    public float volume = 0.5f;

	// Use this for initialization
	void Start () {
        AudioManager.instance.SwitchSongs(song, volume);
	}
}
