/*
 * Reacts to PipeEntered notifications by calling SleepFirstLevelOfChildren on this object, passing
 * true whenever the entered pipe's tag differs from ChosenPipeTag.
 */
using UnityEngine;
using System.Collections.Generic;


public class ActiveInChosenPipe : LogicListener
{
    public string ChosenPipeTag;

    public ActiveInChosenPipe()
    {

    }

    public override void LogicEventHandler(Dictionary<string, System.Object> logicEvent)
    {
        if (logicEvent.ContainsKey("Type"))
        {
            string type = (string)logicEvent["Type"];

            if (type == "Notification")
            {
                // From here the Notification key, and for PipeEntered the Pipe key, must exist and
                // hold strings, or the indexer or cast throws.
                string notification = (string)logicEvent["Notification"];

                if (notification == "PipeEntered")
                {
                    string enteredPipeTag = (string)logicEvent["Pipe"];
                    ChildcareHelper.SleepFirstLevelOfChildren(gameObject, enteredPipeTag != ChosenPipeTag);
                }
            }
        }
    }
}
