/*
 * Drives the main menu stage with the same event handling as the logo logic. It answers Ready with
 * a Start action and turns the Logo entity's Exit then ToStatic transitions into a Return
 * notification. It also restores the camera: when the termination info it receives holds a
 * StartRotation, the object tagged MainCameraWrapper takes that rotation. MainMenuStage's own
 * termination info carries such an entry.
 */
using UnityEngine;
using System.Collections.Generic;

public class MainMenuLogic : Logic {

	private bool readyToEnd = false;
	
	#region Launch
	public override void Launch ()
	{
		base.Launch();

		Dictionary<string, object> info = new Dictionary<string, object>();            
		info["Type"] = "Action";
		info["Action"] = "Enter";
		// Raised after the stage has already subscribed, so the stage handler and analytics both
		// receive this Enter action.
		RaiseLogicEvent(info);
	}
	#endregion
	
	#region victory
	protected override void Check ()
	{
	}
	#endregion
	
	#region Initiation
	public override void Initiate (Dictionary<string, object> terminationInfo)
	{
		base.Initiate (terminationInfo);

		if (terminationInfo.ContainsKey ("StartRotation")) {
			// The value must be a boxed Quaternion, or the cast throws.
			Quaternion rotation = (Quaternion)terminationInfo["StartRotation"];

			GameObject camera = GameObject.FindGameObjectWithTag ("MainCameraWrapper");
			// Without an object tagged MainCameraWrapper, the rotation is ignored.
			if (camera != null) {
				camera.transform.rotation = rotation;
			}
		}
	}
	#endregion
	
	#region LogicEventHandling
	
	protected override void InLogicEventHandler (Dictionary<string, object> info)
	{
		base.InLogicEventHandler (info);

		if (!info.ContainsKey ("Type")) {
			// A missing Type fails with a descriptive UnityException.
			throw new UnityException("Logic Event must specify its type");
		}
		
		string type = (string)info ["Type"];

		switch (type)
		{
			case "Action":
				break;
			case "Notification":
				HandleNotification(info);
				break;

			// Both event names are accepted and handled the same way.
			case "Entity State Transtion Completed":
			case "Entity State Transition Started":
				CheckEntity(info);
				break;

			default:
				break;
		}
	}
	
	protected void CheckEntity(Dictionary<string, object> info)
	{
		if (!info.ContainsKey ("Entity")) {
			// Entity state events must carry the entity, which is then matched by its game object
			// name.
			throw new UnityException("Logic StateChange Event must specify its entity");
		}
		
		//we know the check is done on the characters, so we can type cast it as characters and check its name
		GameObject e = (GameObject)info ["Entity"];
		//change to use tag
		switch (e.name) {
			
		case "Logo":
			ProcessLogoLogicEvent(info);
			break;

		default:
			break;
		}
	}

	void HandleNotification(Dictionary<string, object> info){
		// A Notification event without a Notification entry throws here.
		string notification = (string)info ["Notification"];
		
		switch(notification){
			
			//Tells the parent stage that it is ready to exit
		case "Ready":
			// The Start action is the signal MainMenuStage terminates on.
			Dictionary<string, object> actionInfo = new Dictionary<string, object>();            
			actionInfo["Type"] = "Action";
			actionInfo["Action"] = "Start";
			RaiseLogicEvent(actionInfo);
			break;

		default:
			break;
		}
	}

	void ProcessLogoLogicEvent(Dictionary<string, object> info){

		if(info.ContainsKey("StateName")){
			string stateName = (string)info["StateName"];
			switch(stateName)
			{
				case "Exit":
					// Only after this flag is set does a later ToStatic produce a Return.
					readyToEnd = true;
					break;

				case "ToStatic":
					if(readyToEnd){
						Dictionary<string, object> notificationInfo = new Dictionary<string, object>();
						notificationInfo["Type"] = "Notification";
						notificationInfo["Notification"] = "Return";
						RaiseLogicEvent(notificationInfo);
					}
					break;
			}
		}
	}

	#endregion
}
