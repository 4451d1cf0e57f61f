/*
 * Ends the logo stage when its logic raises a Start action, passing NextStage on under "Next",
 * which JJGame reads to choose the following stage.
 */
using UnityEngine;
using System.Collections.Generic;

public class LogoStage : Stage
{
	/// <summary>
	/// Defaults to "pony" and can be changed in the inspector.
	/// </summary>
	public string NextStage = "pony";

	private string nextStage;

	protected override Dictionary<string, object> TerminationInfo {
		get {
			Dictionary<string, object> info = new Dictionary<string, object>();
			info["Next"] = NextStage;
			return info;
		}
	}

	public LogoStage () : base(new Dictionary<string, object>()) {}

	protected override void LogicEventHandler (Dictionary<string, object> info)
	{
		// An event without a Type entry throws here.
		string type = (string)info ["Type"];
		
		switch (type) {
		case "Action":
			string action = (string)info[type];
			switch(action){
			case "Start":
				Terminated();
				break;
			}
			break;

		default:
			break;
		}
	}
}
