using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Plays clips chosen by trigger name from a table filled in the inspector.
/// </summary>
public class SoundGeneratingObject : MonoBehaviour {
	
	[System.Serializable]
	public struct SoundTrigger
	{
		public string TriggerName;
		public AudioClip clip;
	}
	
	public SoundTrigger[] SoundTriggers;
	
	private Dictionary<string, AudioClip> SoundTriggerDictionary;
	
	// Use this for initialization
	void Start () {
		Init();
	}
	
	//so derivative class can be initialized on its own
	protected virtual void Init ()
	{
		//re-initialization doesn't know if it already has an AudioSource, so check
		if(gameObject.GetComponent<AudioSource>() == null){
			gameObject.AddComponent<AudioSource>();
		}
		SoundTriggerDictionary = new Dictionary<string, AudioClip>();
		// If two triggers share a name, the later one wins.
		for (int i = 0, count = SoundTriggers.Length; i < count; i++) {
			SoundTrigger SoundTriggerCurrent = SoundTriggers[i];
			SoundTriggerDictionary[SoundTriggerCurrent.TriggerName] = SoundTriggerCurrent.clip;
		}
	}
	
	/// <summary>
	/// With optional set to true, an unknown name is ignored. Otherwise the indexer throws on a
	/// name missing from the dictionary.
	/// </summary>
	public void PlaySound(string name, bool optional = false)
	{
		if(optional && !SoundTriggerDictionary.ContainsKey(name))
		{
			return;
		}
		GetComponent <AudioSource>().PlayOneShot(this[name]);
	}
	
	public AudioClip this[string triggerName]
	{
		get
		{
			return SoundTriggerDictionary[triggerName];
		}
		set
		{
			SoundTriggerDictionary[triggerName] = value;
		}
	}
}
