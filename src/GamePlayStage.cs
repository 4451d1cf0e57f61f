/*
 * A stage that waits for a "Start" action, records the requested next stage and destination, loads
 * the character and camera prefabs named after the current player, and then terminates. Its
 * TerminationInfo hands these, plus the camera's current rotation, to the next logic.
 * GamePlayLogic.Initiate reads the Character, Camera and StartRotation keys from it.
 */
using System.Collections.Generic;
using UnityEngine;

public class GamePlayStage : Stage
{
    private Quaternion startRotation;

    private string loadingScene;
    private string destination;
    GameObject character;
    GameObject camera;

    public GamePlayStage() : base(new Dictionary<string, object>())
    {
    }

    /// <summary>
    /// This is built fresh on each read from the fields and the current scene. The fields are
    /// therefore only meaningful after a "Start" action has set them.
    /// </summary>
    protected override Dictionary<string, object> TerminationInfo
    {
        get
        {
            Dictionary<string, object> terminationInfo = new Dictionary<string, object>();
            terminationInfo["Selected"] = GameObject.FindGameObjectWithTag("Player").name;
            terminationInfo["Next"] = loadingScene;
            terminationInfo["Destination"] = destination;
            terminationInfo["Character"] = character;
            terminationInfo["Camera"] = camera;
            GameObject cameraWrapper = GameObject.FindGameObjectWithTag("MainCameraWrapper");
            if (cameraWrapper != null)
            {
                // StartRotation is added only when a wrapper tagged "MainCameraWrapper" exists.
                // GamePlayLogic checks ContainsKey and otherwise uses the identity rotation.
                terminationInfo["StartRotation"] = cameraWrapper.transform.rotation;
            }
            return terminationInfo;
        }
    }

    protected override void LogicEventHandler(Dictionary<string, object> info)
    {
        string type = (string)info["Type"];
        switch (type)
        {
            case "Action":
                string action = (string)info["Action"];
                switch (action)
                {
                    case "Start":
                        loadingScene = (string)info["Stage"];
                        destination = (string)info["Destination"];

                        // The prefabs are loaded before Terminated() so that the character and
                        // camera fields are already filled when termination happens.
                        GetCharacterAndCamera();
                        Terminated();
                        break;
                }
                break;
        }
    }
    private void GetCharacterAndCamera()
    {
        // For a player named "X", this loads "Prefabs/Lampers/X" and "Prefabs/Cameras/XCamera".
        // Resources.Load returns null when no prefab exists at that path.
        character = Resources.Load<GameObject>("Prefabs/Lampers/" + GameManager.instance.player.name);
        camera = Resources.Load<GameObject>("Prefabs/Cameras/" + GameManager.instance.player.name + "Camera");
    }
}
