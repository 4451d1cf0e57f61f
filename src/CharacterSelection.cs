/*
 * Collects the character models from grandchildren whose name contains "Lamper", puts a copy of
 * the current choice on the stand, and broadcasts the chosen character and its camera name. The
 * choice comes first from GameManager.selectedLamper, falling back to "LamperOriginal", and later
 * from "Selected" notifications. The object named in such a notification must share a parent with
 * its character model. UpdateStand writes each choice back to GameManager.
 */
using System.Collections.Generic;
using UnityEngine;

public class CharacterSelection : LogicListener {

	[HideInInspector]
	public string selectedCharacter;
	[HideInInspector]
	public string selectedCamera;

	public List <GameObject> LamperList;
	public GameObject characterStand;

	private void Start(){
		LamperList = new List<GameObject>();
		Init();
	}

	private void Init(){
		List<GameObject> children = ChildcareHelper.ReturnFirstLevelOfChildren(gameObject);
		for(int i = 0; i < children.Count; i++){
			List<GameObject> grandchildren = ChildcareHelper.ReturnFirstLevelOfChildren(children[i]);
			for(int j = 0; j < grandchildren.Count; j++){
				if(grandchildren[j].name.Contains("Lamper")){
					LamperList.Add(grandchildren[j]);
					grandchildren[j].GetComponent<Animator>().SetTrigger("stand");
				}
			}
		}

		for(int i = 0; i < LamperList.Count; i++){
			if(GameManager.instance.selectedLamper != string.Empty){
				// After a match goes through UpdateStand, selectedLamper is no longer empty, so
				// later iterations take this branch even when the fallback was used.
				if(LamperList[i].name == GameManager.instance.selectedLamper){
					selectedCharacter = LamperList[i].name;
					UpdateStand(LamperList[i]);
					// The camera name is the character name plus "Camera", e.g. "LamperOriginal"
					// gives "LamperOriginalCamera".
					selectedCamera = selectedCharacter + "Camera";
				}
			}else{
				if(LamperList[i].name == "LamperOriginal"){
					selectedCharacter = LamperList[i].name;
					UpdateStand(LamperList[i]);
					selectedCamera = selectedCharacter + "Camera";
				}
			}
		}
		EmitCurrentSelectedLamperDetails();
	}

	public override void LogicEventHandler(Dictionary<string, object> info){
		string eventType = (string) info["Type"];
		switch(eventType){
			case "Notification":
				string notificationType = (string) info[eventType];
				switch(notificationType){
					case "Selected":
						if(info.ContainsKey("Selected")){
							GameObject selected = (GameObject) info["Selected"];
							List<GameObject> siblings = ChildcareHelper.ReturnFirstLevelOfChildren(selected.transform.parent.gameObject);
							// Every sibling whose name contains "Lamper" is handled; with several,
							// each replaces the stand copy in turn and the last one wins.
							for(int i = 0; i < siblings.Count; i++){
								if(siblings[i].name.Contains("Lamper")){
									selectedCharacter = siblings[i].name;
									siblings[i].GetComponent<Animator>().SetTrigger("select");
									UpdateStand(siblings[i]);
									selectedCamera = selectedCharacter + "Camera";
								}
							}
							EmitCurrentSelectedLamperDetails();
						}
					break;
				}
			break;
		}
	}

	private void UpdateStand(GameObject obj){
		if(characterStand.transform.childCount >= 0){
			ChildcareHelper.DestroyChildren(characterStand, "favorite");
		}
		// The copy takes the stand's position and rotation and is parented to it, while the
		// original's name, not the copy's, is stored.
		GameObject newCharacter = Instantiate(obj, characterStand.transform.position, characterStand.transform.rotation) as GameObject;
		newCharacter.transform.parent = characterStand.transform;
		GameManager.instance.selectedLamper = obj.name;
	}

	private void EmitCurrentSelectedLamperDetails(){
		Dictionary<string, object> aInfo = new Dictionary<string, object>();
		aInfo["Type"] = "Notification";
		aInfo["Notification"] = "SelectedCharacter";
		aInfo["Character"] = selectedCharacter;
		aInfo["Camera"] = selectedCamera;
		AsyncRaiseLogicEvent(aInfo);
	}


}
