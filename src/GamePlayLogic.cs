/*
 * Builds the gameplay scene from what the previous stage handed over: it clones the character and
 * camera prefabs, stores them in GameManager.instance, and links the camera and player to each
 * other. Afterwards a "Selected" notification that carries a "Choice" loads that choice, and
 * Launch announces entry with an "Enter" action event.
 */
using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;

public class GamePlayLogic : Logic
{
    public GamePlayLogic() : base()
    {
    }

    public override void Initiate(Dictionary<string, object> terminationInfo)
    {
        base.Initiate(terminationInfo);
        // Both keys must be present and hold GameObjects. GamePlayStage.TerminationInfo fills them
        // with prefabs loaded from Resources, and a missing key or a wrong type throws here.
        GameObject lamper = (GameObject)terminationInfo["Character"];
        GameObject camera = (GameObject)terminationInfo["Camera"];
        // Load character and camera and store in manager
        GameObject newPlayer = (GameObject)Object.Instantiate(lamper, new Vector3(0f, 0f, 3f), Quaternion.identity);
        // Unity adds "(Clone)" to instantiated names. Copying the prefab name keeps player.name
        // usable as the prefab key that GamePlayStage uses to load this character again.
        newPlayer.name = lamper.name;
        GameManager.instance.player = newPlayer;
        // The player spawns at z = 3, so startPosition is 3. The cast truncates any fractional z.
        GameManager.instance.startPosition = (int)newPlayer.transform.position.z;

        GameObject newCameraHolder;
        if (terminationInfo.ContainsKey("StartRotation"))
        {
            // Use to match rotation of previous camera
            newCameraHolder = Object.Instantiate(camera, Vector3.zero, (Quaternion)terminationInfo["StartRotation"]) as GameObject;
        }
        else
        {
            newCameraHolder = Object.Instantiate(camera, Vector3.zero, Quaternion.identity) as GameObject;
        }
        // The camera itself is the first child of the holder prefab. That child, not the holder,
        // becomes DiveCamera and the player's CameraHolder.
        GameObject cameraObject = ChildcareHelper.ReturnFirstChild(newCameraHolder);
        GameManager.instance.DiveCamera = cameraObject;
        // Add target camera
        GameManager.instance.DiveCamera.GetComponentInChildren<ICamera>().Target = GameManager.instance.player;
        // Set camera on new player holder
        newPlayer.GetComponent<Baselamper>().CameraHolder = cameraObject;
    }

    protected override void Check()
    {
    }

    protected override void InLogicEventHandler(Dictionary<string, object> info)
    {
        base.InLogicEventHandler(info);
        string type = (string)info["Type"];
        switch (type)
        {
            case "Notification":
                string message = (string)info["Notification"];
                switch (message)
                {
                    case "Selected":
                        if (info.ContainsKey("Choice"))
                        {
                            string choice = (string)info["Choice"];
                            GameManager.instance.Load(choice);
                        }
                        break;
                }
                break;
        }
    }

    public override void Launch()
    {
        base.Launch();
        Dictionary<string, object> action = new Dictionary<string, object>();
        action["Type"] = "Action";
        action["Action"] = "Enter";
        // The base Launch runs first, then an event with Type "Action" and Action "Enter" is
        // raised.
        RaiseLogicEvent(action);
    }
}
