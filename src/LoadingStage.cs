/*
 * Ends as soon as a "Start" action arrives, passing on the dictionary carried in its "Info" entry
 * as the stage's termination info.
 */
using System.Collections.Generic;

public class LoadingStage : Stage {

	private Dictionary<string, object> terminationInfo;
	
	public LoadingStage() : base(new Dictionary<string, object>()) {}
	
	protected override Dictionary<string, object> TerminationInfo{
		get{ return terminationInfo; }
	} 
	
	protected override void LogicEventHandler(Dictionary<string, object> info){
		string eventType = (string) info["Type"];
		switch(eventType){
			case "Action":
				string actionType = (string) info[eventType];
				switch(actionType){
					case "Start":
						// This is stored before Terminated() runs, so TerminationInfo already
						// returns it.
						terminationInfo = (Dictionary<string, object>) info["Info"];
						Terminated();
					break;
				}	
			break;
		}
	}	
	
}
