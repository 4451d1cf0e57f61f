using UnityEngine;
using System.Collections;

/// <summary>
/// Plays the music. The first use creates an "AudioManager" object with an AudioSource that is
/// kept across scenes; a second copy removes itself.
/// </summary>
[RequireComponent(typeof(AudioSource))]
public class AudioManager : MonoBehaviour {

	public delegate void FadeCallback();

	public float FadeDuration = 1f;

	private static AudioManager _instance;

	public static AudioManager instance {
		get {
			if (_instance == null) {
				GameObject go = new GameObject();
				go.name = "AudioManager";
				_instance = go.AddComponent<AudioManager>();
			}
			return _instance;
		}
	}

	void Awake() {
		if (_instance == null) {
			_instance = this;
			DontDestroyOnLoad(gameObject);
		} else if (_instance != this) {
			Destroy(gameObject);
		}
	}

	/// <summary>
	/// Fades the current song out, then plays the new one looped and fades it in to volume. A new
	/// switch replaces one still under way.
	/// </summary>
	public void SwitchSongs(AudioClip song, float volume) {
		StopAllCoroutines();
		StartCoroutine(SwitchSongsRoutine(song, volume));
	}

	IEnumerator SwitchSongsRoutine(AudioClip song, float volume) {
		AudioSource source = GetComponent<AudioSource>();
		if (source.isPlaying) {
			// The fade out keeps its pace from whatever volume is left, so quick switches still end.
			yield return StartCoroutine(AudioFade(source, source.volume, 0, FadeDuration * source.volume, null));
		}
		source.clip = song;
		source.loop = true;
		source.volume = 0;
		source.Play();
		yield return StartCoroutine(AudioFade(source, 0, volume, FadeDuration, null));
	}

	/// <summary>
	/// Moves the volume from one value to another over duration seconds of game time, ends exactly
	/// at the target, then calls the callback when there is one.
	/// </summary>
	public static IEnumerator AudioFade(AudioSource source, float from, float to, float duration, FadeCallback callback) {
		float elapsed = 0;
		while (elapsed < duration) {
			source.volume = Mathf.Lerp(from, to, elapsed / duration);
			yield return null;
			elapsed += Time.deltaTime;
		}
		source.volume = to;
		if (callback != null) {
			callback();
		}
	}
}
