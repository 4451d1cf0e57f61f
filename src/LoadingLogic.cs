/*
 * Starts loading at once: the requested "Destination" is copied into "Next" on the termination
 * info, which is then sent inside a "Start" action event.
 */
using System.Collections.Generic;

public class LoadingLogic : Logic{
	
	public override void Initiate(Dictionary<string, object> terminationInfo){
		base.Initiate(terminationInfo);
		terminationInfo["Next"] = (string) terminationInfo["Destination"];
		Dictionary<string, object> info = new Dictionary<string, object>();
		info["Type"] = "Action";
		info["Action"] = "Start";
		info["Info"] = terminationInfo;
		RaiseLogicEvent(info);
	}
	
	protected override void Check(){
	}
	
	
}
