/*
 * Puts this object's first level of children to sleep when the object is more than 50 units along
 * z from a point 25 units ahead of the player, and wakes them otherwise. The check runs in Start
 * and again on each logic event of type Action with the action Sleep. Each assignment to Sleep
 * stops the previous sleep coroutine and starts a new one from ChildcareHelper, so only the latest
 * state is applied. The player object is cached in a static field that all instances share.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SleepWhenAwayFromPlayer : LogicListener
{
    const float SleepDistance = 50;
    static GameObject player;
    GameObject Player
    {
        get
        {
            if (player == null)
                player = GameManager.instance.player;
            return player;
        }
    }

    Transform playerTransform;
    Transform PlayerTransform
    {
        get
        {
            if (playerTransform == null)
                playerTransform = Player.transform;
            return playerTransform;
        }
    }

    public bool sleep;

    bool Sleep
    {
        get
        {
            return sleep;
        }
        set
        {
            sleep = value;
            if (sleepProcess != null)
                StopCoroutine(sleepProcess);
            sleepProcess = ChildcareHelper.AsyncSleepFirstLevelOfChildren(gameObject, sleep);
            StartCoroutine(sleepProcess);
        }
    }
    IEnumerator sleepProcess;

    Renderer[] renderers;
    private Animator[] animators;
    private ParticleSystem[] systems;
    private MonoBehaviour[] scripts;

    private List<GameObject> children;

    float PlayerZ
    {
        // Example: a player at z 100 gives 125. An object at z 180 is then 55 away and sleeps,
        // while one at z 170 is 45 away and stays awake.
        get { return PlayerTransform.position.z + 25; }
    }

    public float distance;

    float Distance
    {
        get { return Mathf.Abs(PlayerZ - objectTransform.position.z); }
    }

    Transform objectTransform;

    void Awake()
    {
        Initiate();

        objectTransform = transform;
        
        renderers = GetComponentsInChildren<Renderer>();
        animators = GetComponentsInChildren<Animator>();
        systems = GetComponentsInChildren<ParticleSystem>();
        scripts = GetComponentsInChildren<MonoBehaviour>();
    }

    void Start ()
    {
        if (player == null)
            player = GameManager.instance.player;
        Sleep = Distance > SleepDistance;
    }

    public override void LogicEventHandler (Dictionary<string, object> logicEvent)
    {
        // Events can reach a destroyed or inactive listener, and those are skipped. The public
        // distance field keeps the last value that was measured.
        if (this != null && gameObject != null && gameObject.activeInHierarchy && logicEvent.ContainsKey ("Type")) {
            string type = (string)logicEvent ["Type"];
            if (type == "Action") {
                string action = (string)logicEvent ["Action"];
                if (action == "Sleep") {
                    distance = Distance;
                    Sleep = Distance > SleepDistance;
                }
            }
        }
    }
}
