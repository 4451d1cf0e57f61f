/*
 * Drives the logo stage through logic events. Launch announces an Enter action. It tracks state
 * transitions of the entity named "Logo", and reaching "ToStatic" after "Exit" raises a Return
 * notification. A Ready notification is answered with a Start action, which LogoStage handles by
 * terminating. Between Return and Ready, a listener such as FlashLogicListener can run its fade
 * and then raise Ready.
 */
using UnityEngine;
using System.Collections.Generic;

public class LogoLogic : Logic {

	/// <summary>
	/// Set by the Logo's Exit state; ToStatic transitions before that raise nothing.
	/// </summary>
	private bool readyToEnd = false;

	#region Launch
	public override void Launch ()
	{
		base.Launch();

		Dictionary<string, object> info = new Dictionary<string, object>();            
		info["Type"] = "Action";
		info["Action"] = "Enter";
		// Sent through the same event the stage subscribed to before calling Launch, so the stage
		// handler and analytics see it.
		RaiseLogicEvent(info);
	}
	#endregion

	#region victory
	protected override void Check ()
	{
	}
	#endregion

	#region LogicEventHandling

	protected override void InLogicEventHandler (Dictionary<string, object> info)
	{
		base.InLogicEventHandler (info);

		// A missing Type fails with a descriptive UnityException rather than a lookup error.
		if (!info.ContainsKey ("Type")) {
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
		// Entity state events must carry the entity, which is then matched by its game object
		// name.
		if (!info.ContainsKey ("Entity")) {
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
				readyToEnd = true;
				break;

			case "ToStatic":
				// Return is raised only on a ToStatic that comes after an Exit.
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
