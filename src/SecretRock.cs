/*
 * Toggles GameManager's debug mode when this object stays the notified target for three seconds.
 * It listens for Notification events of kind Target. If the target is this object, it restarts the
 * TimeOut coroutine; otherwise it sets cancel, so a pending timeout does nothing. When the wait
 * ends without a cancel, the rock turns red and DebugMode flips.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SecretRock : LogicListener 
{
    bool cancel = false;

    IEnumerator TimeOut()
    {
        yield return new WaitForSeconds(3);
        if (!cancel)
        {
            GetComponent<Renderer>().material.color = Color.red;
            GameManager.instance.DebugMode = !GameManager.instance.DebugMode;
        }
    }

    public override void LogicEventHandler(Dictionary<string, object> logicEvent)
    {
        if (logicEvent.ContainsKey("Type"))
        {
            string type = (string)logicEvent["Type"];

            if (type == "Notification")
            {
                string notification = (string)logicEvent["Notification"];

                if (notification == "Target")
                {
                    GameObject target = (GameObject)logicEvent["Target"];
                    if (target == gameObject)
                    { 
                        // Clearing cancel after starting the coroutine is fine, because the
                        // coroutine only reads it after its wait. Each targeting restarts the
                        // timer.
                        StopCoroutine("TimeOut");
                        StartCoroutine("TimeOut");
                        cancel = false;
                    }
                    else
                    {
                        // Targeting any other object cancels the pending toggle, but the coroutine
                        // keeps running until its wait ends.
                        cancel = true;
                    }
                }
            }
        }
    }
}
