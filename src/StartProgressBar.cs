/*
 * A fill bar that starts the game: it fills while the current target is its selection collider.
 * When full, it sends a "Start" action whose "Destination" is sceneToLoad, the same key
 * LoadingLogic reads.
 */
using System.Collections.Generic;
using UnityEngine;

public class StartProgressBar : ProgressBar {

	public string sceneToLoad = "Gameplay";

	public override void LogicEventHandler(Dictionary<string, object> info){
		string eventType = (string) info["Type"];
		switch(eventType){
			case "Notification":
				string notificationType = (string) info[eventType];
				switch(notificationType){
					case "Target":
						GameObject target = (GameObject) info["Target"];
						// The target must have a parent and be this bar's own collider; any other
						// target stops filling.
						isSelecting = (target != null) && (target.transform.parent != null) && (target == selectionCollider);
						if(isSelecting && GetComponent<AudioSource>() != null){
							GetComponent<AudioSource>().PlayOneShot(filling);
						}
					break;
				}
			break;
		}
	}
	
	protected override void Selected(){
		isSelected = true;
		selectedParticleEffect.SetActive(true);
		selectingParticleEffect.SetActive(false);
		Dictionary<string, object> aInfo = new Dictionary<string, object>();
		aInfo["Type"] = "Action";
		aInfo["Action"] = "Start";
		aInfo["Destination"] = sceneToLoad;
		AsyncRaiseLogicEvent(aInfo);
	}
}
