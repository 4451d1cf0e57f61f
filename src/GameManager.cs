/*
 * Keeps one persistent, game-wide object that holds run data (positions, score, coins, flags) and
 * handles global keys. The static instance property creates a GameManager object on first access
 * if none exists. Awake keeps the first instance across scene loads and destroys later duplicates.
 * Each level load resets the run data and reapplies debug mode to objects tagged Debug. Load
 * routes a scene change through the Logic object as an Action event when one is found, and
 * otherwise loads the scene directly.
 */
using System;
using System.Collections.Generic;
using AM;
using UnityEngine;

public class GameManager : MonoBehaviour {
    /// <summary>
    /// Lazily creates a new object named GameManager when no instance exists yet, so callers never
    /// receive null.
    /// </summary>
    public static GameManager instance {
        get {
                if (_instance == null) {
                        GameObject go = new GameObject();
                        go.name = "GameManager";
                        _instance = go.AddComponent<GameManager>();
                }
                return _instance;
        }
    }

    public GameObject QuitMessageHolder;
    public GameObject player;
    public GameObject camera;
    public string selectedLamper;
    private GameObject diveCamera;

    private static GameManager _instance = null;

    public int startPosition;
    public int endPosition;
    public int totalDistance;
    public int score;
    public int coins;
    public int distance;
    public bool isAlive = true;
    public bool readyToPlay;
    public Vector3 TunnelDirection;

    public string currentStage;
    public string[] gameLevels;

    public bool needOri;
    public bool killBySpider;
    public bool caughtInWeb;

    private float YRotation;

    public static bool doneCountdown;

    private bool levelLoadingStarted;
    private bool debugMode = false;

    public bool calibrated = false;
    private Quaternion OrientationOffset = Quaternion.identity;

    private GameObject calibrationDisplay;

    public GameObject DiveCamera {
        get {
                if (diveCamera == null) {
                        diveCamera = GameObject.FindGameObjectWithTag("MainCamera");
                }
                return diveCamera;
        }
        set {
                diveCamera = value;
        }
    }

	/// <summary>
	/// Only a real change calls SwitchDebugMode, so setting the same value twice does not touch the
	/// scene.
	/// </summary>
	public bool DebugMode
	{
		get { return debugMode; }
		set {
			if (debugMode != value) {
				debugMode = value;
				SwitchDebugMode(debugMode);
			}
		}
	}

	/// <summary>
	/// Debug-tagged objects that were hidden; FindGameObjectsWithTag returns only active objects,
	/// so these must be remembered to show them again.
	/// </summary>
	private HashSet<GameObject> disabledDebugObjects = new HashSet<GameObject>();

	/// <summary>
	/// Turning on reactivates both the currently found and the remembered objects, then forgets the
	/// remembered ones; turning off hides the found ones and adds them to the set.
	/// </summary>
	private void SwitchDebugMode(bool active) 
	{
		GameObject[] objects = GameObject.FindGameObjectsWithTag("Debug");
		
		foreach (GameObject obj in objects) {
			if (obj != null) {
				obj.SetActive (active);
			}
		}

		if (active) {
			foreach (GameObject obj in disabledDebugObjects) {
				if (obj != null) {
					obj.SetActive (active);
				}
			}

			disabledDebugObjects.Clear ();
		} else {
			disabledDebugObjects.UnionWith(objects);
		}
	}

    void Awake() {

        // The first instance wins: it persists across loads, keeps the screen awake, reports a
        // Start design event with the current time and hides debug objects. A later GameManager
        // destroys its own object.
        if (_instance == null) {
            _instance = this;
            DontDestroyOnLoad(_instance);
            Screen.sleepTimeout = SleepTimeout.NeverSleep;
            AnalysisManager.ReportDesign(new AnalysisEvent("Start"){Value = Time.time});
            SwitchDebugMode(false);
        }
        else if (_instance != this) {
            Destroy(gameObject);
        }
    }


    void Start() {
        // Resets run data for the first scene as well, then records the stage name for the two
        // known scenes.
        OnLevelWasLoaded();
        if (Application.loadedLevelName == "MainMenu") {
            currentStage = "MainMenu";
        }

        if (Application.loadedLevelName == "Gameplay") {
            currentStage = "Gameplay";
        }

        _instance.isAlive = true;
        _instance.caughtInWeb = false;
    }

    /// <summary>
    /// Resets the run, clears the loading flag and reapplies the current debug setting to objects
    /// found in the newly loaded scene.
    /// </summary>
    void OnLevelWasLoaded() {
        ResetGame();
        levelLoadingStarted = false;

		SwitchDebugMode(DebugMode);
    }

    void OnApplicationFocus(bool focusStatus) {
        if (focusStatus == false) {
            SendTimePlayedEvent();
        }
    }

    private void SendTimePlayedEvent() {
      AnalysisManager.ReportDesign(new AnalysisEvent("TimePlayed"){Value = Time.realtimeSinceStartup});
    }

    void Update() {
				
	  // Only one key is handled per frame, in this priority. Escape first shows QuitMessageHolder,
	  // and quits on a second press while it is still shown.
	  if (Input.GetKeyDown((KeyCode.F3))) {
		    DebugMode = !DebugMode;
      } else if (Input.GetKeyDown((KeyCode.Alpha0))) {
          Load("MainMenu");
      } else if (Input.GetKeyDown((KeyCode.Escape))) {
          if (QuitMessageHolder.activeSelf) {
              Application.Quit();
          }else {
              QuitMessageHolder.SetActive(true);
          }
      }
    }


    /// <summary>
    /// Example: Load("MainMenu") with a Logic object present raises {Type: Action, Action: Start,
    /// Stage: Loading, Destination: MainMenu} and does not load the scene here; without a Logic
    /// object the scene loads at once.
    /// </summary>
    public void Load(string name) {
        if (_instance == null) {
          return;
        }

        _instance.currentStage = name;
        Logic logic = SearchHelper.SafeSearchComponent<Logic>("Logic");
        if (logic != null) {
            var logicEvent = new Dictionary<string, object>();
            logicEvent["Type"] = "Action";
            logicEvent["Action"] = "Start";
            logicEvent["Stage"] = "Loading";
            logicEvent["Destination"] = name;
            logic.RaiseLogicEvent(logicEvent);
        }else {
            Application.LoadLevel(name);
        }
    }

    void ResetGame() {
        startPosition = 0;
        endPosition = 0;
        totalDistance = 0;
        score = 0;
        coins = 0;
        distance = 0;
        isAlive = true;
        readyToPlay = false;
        needOri = false;
        killBySpider = false;
        caughtInWeb = false;
        isAlive = true;
    }

    /// <summary>
    /// The score is three per unit of distance: starting at z 10 with the player at z 50 gives
    /// distance 40 and score 120.
    /// </summary>
    public int GetScore() {
        _instance.score = _instance.GetCurrentDistance() * 3;
        return _instance.score;
    }

    public void CalculateDistance() {
        // -(start - end) equals end - start; e.g. going from 5 to 25 gives 20.
        _instance.distance = -(_instance.startPosition - _instance.endPosition);
    }

    public int GetCurrentDistance() {
        _instance.distance = -(_instance.startPosition - (int) _instance.player.transform.position.z);
        return _instance.distance;
    }
}
