/*
 * A fill bar for one selectable character. It starts full when its sibling "Player" object matches
 * the character stored in GameManager, and it fills while the current target is its own selection
 * collider. It empties whenever another object announces itself as selected, so only one character
 * bar stays chosen. When full, it plays the character's intro clip and broadcasts its own
 * GameObject as the selection.
 */
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(AudioSource))]
public class CharacterSelectProgressbar : ProgressBar {

	public AudioClip characterIntro;
	private AudioSource[] aSources;
	private AudioSource effectsSource;
	private AudioSource introSource;

	private void Start(){
		GameObject character = ChildcareHelper.ReturnFirstTaggedChildren (gameObject.transform.parent.gameObject, "Player");
		aSources = GetComponents<AudioSource>();
		// At least two AudioSource components are needed: index 0 plays the fill and select
		// effects, and index 1 plays the intro clip.
		effectsSource = aSources[0];
		introSource = aSources[1];
		// With no stored character, defaultSelected keeps its inspector value.
		if(GameManager.instance.selectedLamper == string.Empty){
			return;
		}
		if(character.name == GameManager.instance.selectedLamper){
			defaultSelected = true;
		}else{
			defaultSelected = false;
		}
	}

	private void FixedUpdate(){
		base.FixedUpdate();
	}
	
	public override void LogicEventHandler(Dictionary<string, object> info){
		string eventType = (string) info["Type"];
		switch(eventType){
			case "Notification":
				string notificationType = (string) info[eventType];
				switch(notificationType){
					case "Target":
						GameObject target = (GameObject) info["Target"];
						isSelecting = (target != null) && (target.transform.parent != null) && (target == selectionCollider);
						if(isSelecting && GetComponent<AudioSource>() != null){
							effectsSource.PlayOneShot(filling);
						}
					break;
					case "Selected":
						if(info.ContainsKey("Selected")){
							GameObject selectedObject = (GameObject) info["Selected"];
							// Another bar was chosen, so this one empties and can be filled again.
							if(selectedObject != gameObject){
								ResetProgressBar();
							}else if(GetComponent<AudioSource>() != null){
								effectsSource.PlayOneShot(selected);
							}
						}
					break;
				}
			break;
		}
	}
	
	protected override void Selected(){
		isSelected = true;
		introSource.PlayOneShot(characterIntro);
		selectedParticleEffect.SetActive(true);
		selectingParticleEffect.SetActive(false);
		Dictionary<string, object> aInfo = new Dictionary<string, object>();
		aInfo["Type"] = "Notification";
		aInfo["Notification"] = "Selected";
		aInfo["Selected"] = gameObject;
		AsyncRaiseLogicEvent(aInfo);
	}
}
