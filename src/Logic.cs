/*
 * Base for per-scene logic components. Nothing runs until Initiate sets isInitialized; from then
 * on Update calls the subclass's Check every frame. Initiate also subscribes InLogicEventHandler
 * and a debug logger to LogicEvent, and RaiseLogicEvent delivers an info dictionary to every
 * subscriber.
 */
using DL;
using System.Collections.Generic;
using UnityEngine;

public abstract class Logic : MonoBehaviour
{
    #region Fields
    protected bool isInitialized = false;
    #endregion

    #region Properties
    #endregion

    #region Methods
    #region Event Handling

    public virtual void Initiate(Dictionary<string, object> terminationInfo)
    {
        isInitialized = true;
        LogicEvent += InLogicEventHandler;
        // Calling Initiate again adds both handlers a second time, so each event would be handled
        // and logged twice.
        LogicEvent += (Dictionary<string, object> info) =>
        {
            if (info.ContainsKey("Type"))
            {
                string type = (string)info["Type"];
                if (type == "Notification" || type == "Action")
                {
                    // For a Type of "Notification" or "Action", the dictionary must also hold a
                    // string under that same key, or this lookup throws.
                    string matter = (string)info[type];
                    DeLogger.Debug(Application.loadedLevelName + "- Type: " + type + "|Matter: " + matter, "Logic");
                }
            }
        };
    }

    public delegate void LogicEventHandler(Dictionary<string, object> info);

    

    public event LogicEventHandler LogicEvent;

    protected abstract void Check();

    #endregion

    #region Logic Execution
    void Update()
    {
        if (isInitialized)
            Check();
    }

    public virtual void Launch()
    {
    }



    protected virtual void InLogicEventHandler(Dictionary<string, object> info)
    {
    }

    public virtual void RaiseLogicEvent(Dictionary<string, object> info)
    {
        if (LogicEvent != null)
        {
            LogicEvent(info);
        }
    }
        #endregion
    #endregion
}
