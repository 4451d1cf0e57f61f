/*
 * Reacts to logic events by fading this game object through FadeHelper. It fades once on the first
 * Enter action, fades out and back in on a Defeat notification, and fades out on a Return
 * notification, then raises a Ready notification of its own. Follow-up work runs in the fade
 * callbacks, so it happens only once a fade finishes.
 */
using UnityEngine;
using System.Collections.Generic;

public class FlashLogicListener : LogicListener {
	
	public float FadeInSpeed = 3f; //off -> on
	public float FadeOutSpeed = 3f; //on -> off

	/// <summary>
	/// Makes repeated Enter actions fade only once.
	/// </summary>
	private bool entered = false;

	public override void LogicEventHandler (Dictionary<string, object> info)
	{
		if(info.ContainsKey("Type"))
		{
			string infoType = (string)info["Type"];
			
			switch(infoType)
			{
			case "Notification":
				// The value is read under the key named by the type, for example
				// info["Notification"]; a missing key or a non-string value throws.
				string notification = (string)info[infoType];
				switch(notification)
				{
				case "Defeat":
					HandleDefeat();
					break;

				case "Return":
					HandleReturn();
					break;

				default:
					break;
				}
				break;

			case "Action":
				string action = (string)info[infoType];
				switch(action){
				case "Enter":
					HandleEnter();
					break;
				}
				break;

			default:
				break;
			}
		}
	}

	#region event handlers
	//Upon Enter Event
	void HandleEnter(){
		if (!entered) {
			FadeIn(null, true);
			entered = true;
		}
	}

	//Upon Exit Event
	void HandleExit ()
	{
		FadeIn(delegate(){
			Dictionary<string, object> info = new Dictionary<string, object>();       
			info["Type"] = "Notification";
			info["Notification"] = "Ready";
			RaiseLogicEvent(info);
		}, true);
	}

	void HandleDefeat(){
		// The first fade passes false for destroyTweenAlpha, and the second fade, started from its
		// callback, passes true.
		FadeOut (delegate() { 
			FadeIn(null,true);
		}, false);
	}

	void HandleReturn(){
		// Ready is raised from the callback, so listeners hear it only after the fade has
		// completed.
		FadeOut(delegate(){
			Dictionary<string, object> info = new Dictionary<string, object>();       
			info["Type"] = "Notification";
			info["Notification"] = "Ready";
			RaiseLogicEvent(info);
		}, true);
	}


	//utility
	void FadeIn (FadeHelper.FadeHelperCallback cb = null, bool destroyTweenAlpha = true)
	{
		FadeHelper.FadeOut (gameObject, FadeInSpeed, cb, destroyTweenAlpha);
	}

	void FadeOut (FadeHelper.FadeHelperCallback cb = null, bool destroyTweenAlpha = true)
	{
		FadeHelper.FadeIn (gameObject, FadeOutSpeed, cb, destroyTweenAlpha);
	}
	#endregion
}
