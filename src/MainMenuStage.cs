/*
 * Collects the player's choices in the main menu and ends the stage on a Start action. A
 * SelectedCharacter notification loads the chosen lamper and camera prefabs from Resources. Start
 * records the Destination and terminates. TerminationInfo then packs the destination, both prefabs
 * and the dive camera wrapper's current rotation for the next stage.
 */
using UnityEngine;
using System.Collections.Generic;
using DL;

public class MainMenuStage : Stage {

	private string loadingStage;
	private string destination;

	public AnimationCurve no;
	public GameObject DiveCameraWrapper;
	
	private GameObject character = null;
	private GameObject camera = null;

	/// <summary>
	/// Built at termination time, so it holds the latest selection; character and camera stay null
	/// if no selection arrived.
	/// </summary>
	protected override Dictionary<string, object> TerminationInfo {
		get {
			Dictionary<string, object> info = new Dictionary<string, object>();
			info ["Next"] = destination;
			info ["Character"] = character;
			info ["Camera"] = camera;
			// DiveCameraWrapper must be assigned, or this line throws.
			info ["StartRotation"] = DiveCameraWrapper.transform.rotation;
			return info;
		}
	}

	public MainMenuStage () : base(new Dictionary<string, object>()) {}

	protected override void LogicEventHandler (Dictionary<string, object> info)
	{
		string type = (string)info ["Type"];
		switch (type) {
		case "Action":
			string action = (string)info[type];
			switch(action){
			case "Start":
				// Stored before Terminated so TerminationInfo sees the new value; an action
				// without a Destination entry throws.
				destination = (string)info ["Destination"];
				Terminated();
				break;
			}
			break;

		case "Notification":
			string notification = (string)info["Notification"];
			switch(notification){
				
			// emits a pointer to the selected game object character
			case "SelectedCharacter":
				if(info.ContainsKey("Character") && info.ContainsKey("Camera")){
					string charName = (string)info["Character"];
					string cameraName = (string)info["Camera"];

					// Resources.Load returns null when no prefab exists at the path.
					character = Resources.Load<GameObject>("Prefabs/Lampers/" + charName);
					camera = Resources.Load<GameObject>("Prefabs/Cameras/" + cameraName);

				}
				else{
					// Selections missing either name are only logged and leave any earlier choice
					// in place.
					DeLogger.Log("Not getting the required components from the emitted event", "MainMenuStage : Called from: CharacterSelection.cs", false);
				}
				break;

			default:
				break;
			}
			break;
		default:
			break;
		}
	}
}
