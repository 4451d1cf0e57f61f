/*
 * Music that persists across scene loads: it fades in on start, and when a scene with a different
 * index loads, it fades out and destroys itself.
 */
using UnityEngine;

public class MenuMusicPlayer : MonoBehaviour{
	
	private int loadedLevel;
	
	void Awake(){
		loadedLevel = Application.loadedLevel;
	}
	
	void Start(){
		DontDestroyOnLoad(gameObject);
		StartCoroutine(AudioManager.AudioFade(GetComponent<AudioSource>(), 0, 1, 2, null));
	}
	
	void OnLevelWasLoaded(int level) {
		if(level != loadedLevel){
			StartCoroutine(AudioManager.AudioFade(GetComponent<AudioSource>(), 1, 0, 1, delegate(){
				Destroy(gameObject);
			}));
		}			
	}
	
}
