/*
 * Shows a display copy of the object that was selected last, as long as it has the same tag as the
 * copy already on the stand. Notification events of kind Selected reach HandleSelect. HandleSelect
 * destroys the current copy, instantiates the selected object as a child at local origin with zero
 * rotation, keeps the original name, and disables every MonoBehaviour in the copy.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Xml.Schema;
using Random = UnityEngine.Random;

public class SelectedStandLogicListener : LogicListener
{
    public GameObject CurrentlySelectedLamper;

    public override void LogicEventHandler(Dictionary<string, object> logicEvent)
    {
        if (logicEvent.ContainsKey("Type"))
        {
            string type = (string)logicEvent["Type"];

            switch (type)
            {
                case "Notification":
                    HandleNotification(logicEvent);
                    break;
            }
        }
    }

    static Dictionary<string, int> datas;

    static Dictionary<string, int> backup;

    void HandleNotification(Dictionary<string, object> logicEvent)
    {
        string notification = (string)logicEvent["Notification"];

        switch (notification)
        {
            case "Selected":
                HandleSelect(logicEvent);
                break;
        }
    }

    void HandleSelect(Dictionary<string, object> logicEvent)
    {
        var selectedObject = (GameObject)logicEvent["Selected"];
        
        // CurrentlySelectedLamper must already be assigned, and a selection with any other tag is
        // ignored.
        if (selectedObject.tag == CurrentlySelectedLamper.tag)
        {
            Destroy(CurrentlySelectedLamper);
            CurrentlySelectedLamper = Instantiate(selectedObject);
            CurrentlySelectedLamper.name = selectedObject.name;

            CurrentlySelectedLamper.transform.parent = transform;
            CurrentlySelectedLamper.transform.localPosition = Vector3.zero;
            CurrentlySelectedLamper.transform.localRotation = Quaternion.Euler(Vector3.zero);

            // The clone carries the selected object's scripts, and enabled ones would run their
            // Update on the display copy.
            var scripts = CurrentlySelectedLamper.GetComponentsInChildren<MonoBehaviour>();

            for (int i = 0, length = scripts.Length; i < length; i++)
            {
                scripts[i].enabled = false;
            }
        }
    }
}
