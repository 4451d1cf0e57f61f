using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// A pool of obstacle sequences. Its children are the sequences, a sequence's children are its
/// steps (one spawn point each) and a step's children are the obstacles, laid out in the step's
/// local space. Sequences are handed out whole and come back one obstacle at a time.
/// </summary>
public class ObstacleSequenceLogicListener : LogicListener {

	private struct Home {
		public Transform Step;
		public Vector3 LocalPosition;
		public Quaternion LocalRotation;
	}

	private List<GameObject[][]> sequences = new List<GameObject[][]>();
	private Dictionary<GameObject, Home> homes = new Dictionary<GameObject, Home>();
	private HashSet<GameObject> away = new HashSet<GameObject>();

	/// <summary>
	/// Records where every obstacle lives before anything is handed out.
	/// </summary>
	public override void Initiate() {
		base.Initiate();
		foreach (GameObject sequence in ChildcareHelper.ReturnFirstLevelOfChildren(gameObject)) {
			List<GameObject> steps = ChildcareHelper.ReturnFirstLevelOfChildren(sequence);
			GameObject[][] stepObstacles = new GameObject[steps.Count][];
			for (int i = 0; i < steps.Count; i++) {
				stepObstacles[i] = ChildcareHelper.ReturnFirstLevelOfChildren(steps[i]).ToArray();
				foreach (GameObject obstacle in stepObstacles[i]) {
					Home home = new Home();
					home.Step = steps[i].transform;
					home.LocalPosition = obstacle.transform.localPosition;
					home.LocalRotation = obstacle.transform.localRotation;
					homes[obstacle] = home;
				}
			}
			sequences.Add(stepObstacles);
		}
	}

	public override void LogicEventHandler(Dictionary<string, object> logicEvent) {
	}

	/// <summary>
	/// Picks at random a sequence whose obstacles are all back home and returns one array per step
	/// with that step's obstacles, or null when none is.
	/// </summary>
	public GameObject[][] GetRandomObstacleSequenceFromPool() {
		List<GameObject[][]> available = sequences.FindAll(IsHome);
		if (available.Count == 0) {
			return null;
		}
		GameObject[][] chosen = available[Random.Range(0, available.Count)];
		GameObject[][] result = new GameObject[chosen.Length][];
		for (int i = 0; i < chosen.Length; i++) {
			// Obstacles destroyed while out never come back and are left out.
			result[i] = System.Array.FindAll(chosen[i], obstacle => obstacle != null);
			away.UnionWith(result[i]);
		}
		return result;
	}

	/// <summary>
	/// Puts an obstacle back under its own step at its original local position and rotation, active.
	/// </summary>
	public void ReturnToPool(GameObject obstacle) {
		Home home;
		if (obstacle == null || !homes.TryGetValue(obstacle, out home)) {
			return;
		}
		Transform obstacleTransform = obstacle.transform;
		obstacleTransform.parent = home.Step;
		obstacleTransform.localPosition = home.LocalPosition;
		obstacleTransform.localRotation = home.LocalRotation;
		obstacle.SetActive(true);
		away.Remove(obstacle);
	}

	private bool IsHome(GameObject[][] sequence) {
		foreach (GameObject[] step in sequence) {
			foreach (GameObject obstacle in step) {
				if (obstacle != null && away.Contains(obstacle)) {
					return false;
				}
			}
		}
		return true;
	}
}
