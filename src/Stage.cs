/*
 * Base for a stage. It wires its Logic's events to its own handler and to analytics, then starts
 * the Logic. On Terminated, it passes the subclass's termination info to subscribers.
 */
using UnityEngine;
using System.Collections.Generic;

public abstract class Stage : MonoBehaviour {
	protected Dictionary<string, object> info;

	protected abstract Dictionary<string, object> TerminationInfo { get; }

	public Stage (Dictionary<string, object> info)
	{
		this.info = info;
	}

	protected Logic Logic {
		get {
			// Searched anew on every access.
			return SearchHelper.SafeSearchComponent<Logic>("Logic", this.gameObject);
		}
	}

	#region initiation
	public virtual void Initiate (Dictionary<string, object> terminationInfo)
	{
		// Handlers are attached before Initiate and Launch, so events raised while launching, such
		// as an Enter action, already reach them.
		Logic.LogicEvent += LogicEventHandler;
		Logic.LogicEvent += LogAnalytic;
		Logic.Initiate (terminationInfo);
		Logic.Launch ();
	}
	#endregion

	#region termination
	public delegate void StageTerminationHandler (Dictionary<string, object> info);
	public event StageTerminationHandler StageTerminateEvent;
	
	public virtual void Terminated ()
	{
		if(StageTerminateEvent != null){
			// TerminationInfo is built at this moment; with no subscriber, nothing happens.
			StageTerminateEvent(this.TerminationInfo);
		}
	}
	#endregion

	#region event handling
	protected abstract void LogicEventHandler (Dictionary<string, object> info);

	public virtual void LogAnalytic (Dictionary<string, object> info)
	{
		// Only Notification and Action events are reported: the level name, then the type, then
		// the value stored under the type's key, for example Action then Start.
		AM.AnalysisEvent e = new AM.AnalysisEvent(Application.loadedLevelName);
		if(info.ContainsKey("Type")){
			string type = (string)info["Type"];
			if(type == "Notification" || type == "Action"){
				
				e.AddLayer(type);
				e.AddLayer((string)info[type]);
				
				AM.AnalysisManager.ReportDesign(e);
			}
		}
	}
	#endregion
}
