/*
 * Fills the parent Pipe with empty SpawnPoint children spaced distance units apart along local z,
 * and gives each one a SleepWhenAwayFromPlayer. Example: a pipe 100 long with distance 24 gives 4
 * points, 2 in each direction, at z -48, -24, 0 and 24.
 */
using UnityEngine;

public class SpawnSpawnPoints : MonoBehaviour {
    public int distance = 24;

	void Awake () {
        Pipe pipe = GetComponentInParent<Pipe>();

        float pipeLength = pipe.GetPipeZSize();

        int spawnPointCount = (int)(pipeLength / distance);
        int spawnPointsInEachDirection = spawnPointCount / 2;
        
        for (int i = -spawnPointsInEachDirection; i < spawnPointsInEachDirection; i++)
        {
            Spawn(i);
        }
    }
	
	void Spawn (float z) {
        var spawnPoint = new GameObject("SpawnPoint");
        spawnPoint.AddComponent<SleepWhenAwayFromPlayer>();

        var spawnPointTransform = spawnPoint.transform;

        spawnPointTransform.parent = transform;

        spawnPointTransform.localPosition = new Vector3(0, 0, z * distance);
    }
}
