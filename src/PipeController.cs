/*
 * Runs an endless chain of pipe segments along the z axis, cycling ice, treasure, grass, treasure,
 * earth, treasure, lava, treasure, with one treasure pipe object reused in every second slot.
 * Update watches the player's z position. Passing the current pipe's transform moves the next pipe
 * in after it and fills it with obstacles; reaching the current pipe's beginning returns the
 * previous pipe's obstacles to its pool; passing the recorded pipe end raises PipeEntered and
 * switches music. Obstacles come from the pool matching each pipe's tag and are placed by chained
 * coroutines, one spawn point per sequence step and one step per frame. Sleep logic events go out
 * at start, after every 24 units of travel, and whenever a pipe's spawn points run out.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DL;

public class PipeController : LogicSpeaker
{
    /// <summary>
    /// Player z travel between Sleep events; Update raises one each time the player gets more than
    /// this far past the last mark.
    /// </summary>
    private const float ObstacleSpawnPointDistance = 24f;

    // Skip the first few obstacles
    public int InitialObstacleSkipCount = 2;
    /// <summary>
    /// Shared across all pipes and only counted down, so the skip applies to the first steps of the
    /// run rather than of each pipe.
    /// </summary>
    private int SkipNextObstacleCount;
    public float SpawnRandomizer = 2f;

    /// <summary>
    /// Cycle order set in InitPipe; the same treasure Pipe sits at four indices.
    /// </summary>
    private Pipe[] Pipes;
    private Pipe previousPipe;
    private Pipe previousPreviousPipe;
    public Pipe currentPipe;
    private Pipe nextPipe;
    private Pipe nextNextPipe;
    private Pipe treasurePipe;

    private int numOfPipes;
    private int pipeIndex;
    private GameObject player;
    private Transform playerTransform;

    /// <summary>
    /// z at which the next PipeEntered event and music change fire; it moves to the current pipe's
    /// end each time it triggers.
    /// </summary>
    private float nextEndOfPipe;

    private GameObject icePoolHandle;
    private GameObject grassPoolHandle;
    private GameObject earthPoolHandle;
    private GameObject lavaPoolHandle;
    private GameObject treasurePoolHandle;

    private Queue<GameObject> obstacleSpawnPositions;
    private List<GameObject> coinSpawnPositions;

    private float PreviousPlayerPosition;

    /// <summary>
    /// InitPipe has to run first, since Pipes and the skip count come from it. Afterwards current
    /// is index 0, next is index 1, nextNext is index 2, and pipeIndex is left at 2 for
    /// AssignPipes.
    /// </summary>
    protected virtual void Start()
    {
        InitPipe ();

        player = GameObject.FindGameObjectWithTag("Player");
        playerTransform = player.transform;
        PreviousPlayerPosition = playerTransform.position.z;

        RaiseSleepEvent();
        
        numOfPipes = this.Pipes.Length;
        pipeIndex = 0;
        previousPipe = null;
        currentPipe = this.Pipes[pipeIndex++];
        currentPipe.PipeTransform.position = new Vector3(0, 0, currentPipe.GetPipeEndZPosition());
        nextPipe = this.Pipes[pipeIndex++];
        nextNextPipe = this.Pipes[pipeIndex];
        obstacleSpawnPositions = currentPipe.ObstacleSpawnPoints;
        coinSpawnPositions = ChildcareHelper.ReturnFirstLevelOfChildren(ChildcareHelper.ReturnLastChild(currentPipe.PipeGameObject));
        icePoolHandle = GameObject.FindGameObjectWithTag("IceObstaclePool");
        grassPoolHandle = GameObject.FindGameObjectWithTag("GrassObstaclePool");
        earthPoolHandle = GameObject.FindGameObjectWithTag("EarthObstaclePool");
        lavaPoolHandle = GameObject.FindGameObjectWithTag("LavaObstaclePool");
        treasurePoolHandle = GameObject.FindGameObjectWithTag ("TreasureObstaclePool");
        PopulatePipe(currentPipe);
        
        nextEndOfPipe = currentPipe.GetPipeEndZPosition();
        
        AudioClip song = currentPipe.GetComponent<ChunkedPipe>().Song;
        if (song != null)
        {
            AudioManager.instance.SwitchSongs(song, 0.5f);
        }

        RaisePipeEnteredEvent();
    }

    /// <summary>
    /// Registeres pipes with controller and sets obstacle skip to initial value.  WARNING: Tags must be unique.
    /// </summary>
    protected virtual void InitPipe(){
        GameObject iceGameObjectPipe = GameObject.FindGameObjectWithTag ("IcePipe");
        GameObject grassGameObjectPipe = GameObject.FindGameObjectWithTag ("GrassPipe");
        GameObject lavaGameObjectPipe = GameObject.FindGameObjectWithTag ("LavaPipe");
        GameObject earthGameObjectPipe = GameObject.FindGameObjectWithTag("EarthPipe");
        GameObject treasureGameObjectPipe = GameObject.FindGameObjectWithTag ("TreasurePipe");
        
        Pipe icePipe = iceGameObjectPipe.GetComponent<Pipe>();
        Pipe grassPipe = grassGameObjectPipe.GetComponent<Pipe>();
        Pipe lavaPipe = lavaGameObjectPipe.GetComponent<Pipe>();
        Pipe earthPipe = earthGameObjectPipe.GetComponent<Pipe>();
        Pipe treasurePipe = treasureGameObjectPipe.GetComponent<Pipe>();
        
        // Treasure follows every themed pipe; all four of its slots hold the same object, so it is
        // repositioned rather than duplicated.
        this.Pipes = new Pipe[]{ icePipe, treasurePipe, grassPipe, treasurePipe, earthPipe, treasurePipe, lavaPipe, treasurePipe };
        SkipNextObstacleCount = InitialObstacleSkipCount;
    }
    
    protected virtual void Update()
    {
        var playerPosition = playerTransform.position.z;

        // Skipped for the first pipe, which has no previous one.
        if (playerPosition >= currentPipe.GetPipeBeginZPosition() && previousPipe != null) 
        {
            ReleasePipe(previousPipe);
        }
        
        // Compared with the pipe's transform z rather than its end, so the next pipe is placed and
        // populated while the player is still inside the current one.
        if (playerPosition >= currentPipe.transform.position.z)
        {
            SpawnNextPipe();
        } 
        
        // transitionPipeMusic moves nextEndOfPipe forward, so this fires once per pipe end. By
        // then SpawnNextPipe has already advanced currentPipe, so the event names the pipe being
        // entered.
        if (playerPosition >= nextEndOfPipe)
        {
            RaisePipeEnteredEvent();
            transitionPipeMusic();
        }
        
        // Example: with the mark at 0, Sleep fires on the first frame z exceeds 24, and the mark
        // becomes that z.
        if (playerPosition > PreviousPlayerPosition + ObstacleSpawnPointDistance)
        {
            PreviousPlayerPosition = playerPosition;
            RaiseSleepEvent();
        }

        DebugMovePipe ();
    }

    /// <summary>
    /// Backs the pipe back into the appropriatePipePool.  This checks to make sure this isn't a treasure room, because there will be no obstacle sequence listener.
    /// </summary>
    /// <param name="pipe">Pipe.</param>
    protected virtual void ReleasePipe(Pipe pipe)
    {
        // The pipe's tag must be one of the five pool tags; otherwise GetPipePool returns null and
        // the GetComponent call throws.
        GameObject pipePool = GetPipePool (pipe);
        ObstacleSequenceLogicListener sequencer = pipePool.GetComponent<ObstacleSequenceLogicListener> ();
        if (sequencer != null) {
            Queue<GameObject> spawnPoints = pipe.ObstacleSpawnPoints;
            StartCoroutine (ReturnAllObstacle (spawnPoints, sequencer));
        }
    }

    /// <summary>
    /// Returns one obstacle per frame, taking the direct children of each spawn point in the pipe's
    /// queue.
    /// </summary>
    private IEnumerator ReturnAllObstacle(Queue<GameObject> spawnPoints, ObstacleSequenceLogicListener sequencer)
    {
        foreach (GameObject spawnPoint in spawnPoints)
        {
            List<GameObject> obstacles = ChildcareHelper.ReturnFirstLevelOfChildren(spawnPoint);
            foreach (GameObject obstacle in obstacles)
            {
                sequencer.ReturnToPool(obstacle);
                yield return null;
            }
        }

        yield return null;
    }

    /*
     * Raise Logic Events
     */
    private void RaisePipeEnteredEvent()
    {
        Dictionary<string, object> enterPipeEvent = new Dictionary<string, object>();
        enterPipeEvent ["Type"] = "Notification";
        enterPipeEvent ["Notification"] = "PipeEntered";
        
        enterPipeEvent ["Pipe"] = currentPipe.tag;
        DeLogger.Debug("Entered: " + currentPipe.tag);
        AsyncRaiseLogicEvent(enterPipeEvent);
    }

    /// <summary>
    /// Keys 1 to 4 advance the chain until the current pipe has the chosen tag, then place the
    /// player at its beginning. Every themed tag occurs in the eight-slot cycle, so the loop ends
    /// within eight steps, each of which populates a pipe.
    /// </summary>
    private void DebugMovePipe()
    {
        string targetPipe = string.Empty;
        if (Input.GetKeyDown (KeyCode.Alpha1)) {
            targetPipe = "GrassPipe";
        } else if (Input.GetKeyDown (KeyCode.Alpha2)) {
            targetPipe = "IcePipe";
        } else if (Input.GetKeyDown (KeyCode.Alpha3)) {
            targetPipe = "EarthPipe";
        } else if (Input.GetKeyDown (KeyCode.Alpha4)) {
            targetPipe = "LavaPipe";
        }
        
        if (targetPipe != string.Empty) {
            while (targetPipe != string.Empty && currentPipe.tag != targetPipe) {
                this.SpawnNextPipe ();
            }
            
            Vector3 playerPosition = playerTransform.position;
            playerPosition.z = this.currentPipe.GetPipeBeginZPosition ();
            playerTransform.position = playerPosition;
        }
    }

    private void RaiseSleepEvent()
    {
        Dictionary<string, object> sleepEvent = new Dictionary<string, object>();
        sleepEvent["Type"] = "Action";
        sleepEvent["Action"] = "Sleep";

        AsyncRaiseLogicEvent(sleepEvent);
    }

    /// <summary>
    /// The activation pass uses current and next as they stand before the shift, keeping those two
    /// active and disabling all others; the window then slides by one. pipeIndex wraps with modulo:
    /// from 7, nextPipe becomes Pipes[7], the index becomes 0 and nextNextPipe is Pipes[0].
    /// </summary>
    private void AssignPipes()
    {
        //Deactivate all useless pipes
        int pLength = this.Pipes.Length;
        for (int i = 0; i < pLength; i++) 
        {
            Pipe pipe = this.Pipes[i];
            GameObject pipeGO = pipe.PipeGameObject;
            // Reference comparison, so all four treasure slots stay active while the treasure pipe
            // is current or next.
            if (pipe != currentPipe && pipe != nextPipe) 
            {
                pipeGO.SetActive(false);
            } 
            else if (!pipeGO.activeInHierarchy) 
            {
                pipeGO.SetActive(true);
            }
        }
        
        this.previousPreviousPipe = this.previousPipe;
        this.previousPipe = this.currentPipe;
        this.currentPipe = this.nextPipe;
        this.nextPipe = this.Pipes[pipeIndex++];
        pipeIndex %= this.Pipes.Length;
        this.nextNextPipe = this.Pipes[pipeIndex];
    }

    private void SpawnNextPipe()
    {
        // Places the next pipe's origin half its z size past the current pipe's end; for example,
        // current end 100 and size 40 give 120.
        float newZ = currentPipe.GetPipeEndZPosition() + nextPipe.GetPipeZSize() / 2;
        nextPipe.PipeTransform.position = new Vector3(0, 0, newZ);
        obstacleSpawnPositions = nextPipe.ObstacleSpawnPoints;
        PopulatePipe(nextPipe);

        // Must follow population, since AssignPipes replaces nextPipe.
        AssignPipes();
    }

    private int musicTransitionCount = 0;
    /// <summary>
    /// Moves the end marker to the current pipe's end and switches to that pipe's ChunkedPipe song;
    /// musicTransitionCount counts calls.
    /// </summary>
    public void transitionPipeMusic () {
        nextEndOfPipe = currentPipe.GetPipeEndZPosition ();
        AudioClip newSong = currentPipe.GetComponent<ChunkedPipe>().Song;
        AudioManager.instance.SwitchSongs (newSong, 0.5f);
        musicTransitionCount++;
    }
    
    /// <summary>
    /// Gets the pipe pool associated with a given pipe
    /// </summary>
    /// <returns>The pipe pool.</returns>
    /// <param name="pipe">Pipe.</param>
    private GameObject GetPipePool(Pipe pipe){
        // Maps a pipe tag to the pool found by tag in Start; any other tag gives null.
        GameObject poolHandle = null;
        switch (pipe.tag) {
        case "IcePipe":
            poolHandle = icePoolHandle;
            break;
        case "GrassPipe":
            poolHandle = grassPoolHandle;
            break;
        case "EarthPipe":
            poolHandle = earthPoolHandle;
            break;
        case "LavaPipe":
            poolHandle = lavaPoolHandle;
            break;
        case "TreasurePipe":
            poolHandle = treasurePoolHandle;
            break;
        }
        
        return poolHandle;
    }

    /// <summary>
    /// Initializes spawning for a pipe
    /// </summary>
    /// <param name="pipe">Pipe.</param>
    private void PopulatePipe (Pipe pipe){
        // The pool for this pipe must carry an ObstacleSequenceLogicListener, which SpawnObstacles
        // calls on every pass.
        GameObject poolHandle = GetPipePool (pipe);
        ObstacleSequenceLogicListener sequencer = poolHandle.GetComponent<ObstacleSequenceLogicListener> ();

        List<GameObject> pool = ChildcareHelper.ReturnFirstLevelOfChildren(poolHandle);

        // Each pipe's spawning gets its own queue, so populating a second pipe before the first
        // finishes leaves the first one's points to it.
        obstacleSpawnPositions = pipe.ObstacleSpawnPoints;

        StartCoroutine (SpawnObstacles (sequencer, obstacleSpawnPositions));
    }

    private IEnumerator SpawnObstacles(ObstacleSequenceLogicListener sequencer, Queue<GameObject> spawnPositions){
        // Runs until every spawn point in the queue has been dequeued; each step of a sequence
        // from the pool uses one point.
        while (spawnPositions.Count > 0) {
            // If the pool returns null, no spawn points are used and the outer loop tries again
            // next frame.
            GameObject[][] sequences = sequencer.GetRandomObstacleSequenceFromPool();
            
            int sequenceIndex = 0;
            while (sequences != null && sequenceIndex < sequences.Length) {
                GameObject[] sequence = sequences[sequenceIndex];
                GameObject spawn = GetObstacleSpawnPointObject (spawnPositions);
                Transform spawnTransform = (spawn == null) ? null : spawn.transform;
                // Each sequence is placed by its own coroutine, and the loop yields a frame
                // between steps.
                StartCoroutine(SpawnSequence(sequencer, sequence, spawnTransform));
                yield return null;
                
                sequenceIndex++;
            }
            
            yield return null;
        }
        
        // Signals the logic side once this pipe's spawn points are used up.
        RaiseSleepEvent ();
        yield return null;
    }

    private IEnumerator SpawnSequence(ObstacleSequenceLogicListener sequencer, GameObject[] sequence, Transform spawnTransform){
        // Waits one frame before placing anything.
        yield return null;
        // GetRandomAngle uses the integer Random.Range, so the angle is a whole degree from 0 to
        // 359.
        Quaternion randomRotation = Quaternion.Euler (0, 0, GetRandomAngle ());
        
        if (spawnTransform != null) 
        {
            // One z offset within plus or minus SpawnRandomizer and one rotation per sequence,
            // shared by the spawn point and all its obstacles, so they keep their layout relative
            // to each other.
            Vector3 randomOffset = new Vector3 (0, 0, Random.Range (-SpawnRandomizer, SpawnRandomizer));

            if (spawnTransform != null) {
                spawnTransform.localRotation = randomRotation;
            }
            
            for (int i = 0, sequenceLength = sequence.Length; i < sequenceLength; i++) {
                GameObject obstacle = sequence [i];
                Transform obstacleTransform = obstacle.transform;
                bool success = SpawnObstacle(obstacleTransform, spawnTransform, randomOffset);
                if(!success){
                    sequencer.ReturnToPool(obstacle);
                }
                
                yield return null;
            }
        } 
        else 
        {
            // No spawn point (skipped, or none left), so the whole sequence goes back to the pool
            // unplaced.
            for (int i = 0, sequenceLength = sequence.Length; i < sequenceLength; i++) {
                GameObject obstacle = sequence [i];
                sequencer.ReturnToPool(obstacle);
            }
        }
    }

    private bool SpawnObstacle(Transform obstacleTransform, Transform spawnTransform, Vector3 randomOffset){

        if (spawnTransform != null) 
        {
            // Setting Transform.parent keeps the world pose, so the saved local values are
            // reapplied to lay the obstacle out under the spawn point as it was under its old
            // parent, shifted by the offset. Objects named Coin keep the rotation left by the
            // reparent.
            Vector3 savedLocalPosition = obstacleTransform.localPosition;
            Quaternion savedLocalRotation = obstacleTransform.localRotation;
            obstacleTransform.parent = spawnTransform;
            
            obstacleTransform.localPosition = savedLocalPosition + randomOffset;
            if (obstacleTransform.name != "Coin") {
                obstacleTransform.localRotation = savedLocalRotation;
            }

            return true;
        }
        return false;
    }
    
    private GameObject GetObstacleSpawnPointObject(Queue<GameObject> spawnPositions){
        // Dequeues even when skipping, so skipped obstacles still use up spawn points. A step
        // beyond the last point gets none.
        GameObject obstacleSpawn = spawnPositions.Count > 0 ? spawnPositions.Dequeue () : null;

        // Example: with InitialObstacleSkipCount 2, the first two steps of the run get null here,
        // and their obstacles return to the pool.
        if (SkipNextObstacleCount != 0) 
        {
            obstacleSpawn = null;
            SkipNextObstacleCount--;
        }

        return obstacleSpawn;
    }
    
    private Vector3 GetRandomCoinSpawnPoint(){
        // The chosen point is removed so it is not picked twice; the list must be non-empty, since
        // an empty one makes index 0 invalid.
        int randomPosition = Random.Range (0, coinSpawnPositions.Count);
        Vector3 spawnPoint = coinSpawnPositions[randomPosition].transform.position;
        coinSpawnPositions.Remove(coinSpawnPositions[randomPosition]);
        return spawnPoint;
    }
    
    /// <summary>
    /// Activates every child that ReturnAllChildrenWithTransforms gathers under each pool entry.
    /// </summary>
    private void ReactivateCoinsInPool(List<GameObject> pool){
        for(int index = 0; index < pool.Count; index++)
        {
            GameObject[] coins = ChildcareHelper.ReturnAllChildrenWithTransforms(pool[index]);
            
            for (int coinIndex = 0; coinIndex < coins.Length; coinIndex++) 
            {
                coins[coinIndex].SetActive(true);
            }
        }
    }
    
    private float GetRandomAngle ()
    {
        float angle = Random.Range (0, 360);
        return angle;
    }

}
