/*
 * Copies rotations between objects grouped by an integer. Each instance adds itself to a shared
 * static list for its group at Start. Every frame, a source pushes its scaled Euler angles to all
 * members of its group, itself included, and each member takes only the axes that its
 * ReceiveFilter leaves nonzero.
 */
using System.Collections.Generic;
using UnityEngine;

public class RotationSynchronizer : MonoBehaviour {

	private static Dictionary<int, List<RotationSynchronizer>> syncDictionary;

	public int group;
	public bool isSource;
	public Vector3 EmitAmplifier;
	public Vector3 ReceiveFilter;

	private Transform objectTransform;

	private Transform ObjectTransform {
		get {
			if (objectTransform == null) {
				objectTransform = this.transform;
			}
			return objectTransform;
		}
	}

	/// <summary>
	/// Example: angles of (10,20,30) with an EmitAmplifier of (1,0,2) are emitted as (10,0,60).
	/// </summary>
	private Vector3 Rotation {
		get {
			Vector3 eulerAngles = ObjectTransform.rotation.eulerAngles;
			eulerAngles.x *= EmitAmplifier.x;
			eulerAngles.y *= EmitAmplifier.y;
			eulerAngles.z *= EmitAmplifier.z;
			return eulerAngles;
		}
		set {
			Vector3 eulerAngles = ObjectTransform.rotation.eulerAngles;
			if(ReceiveFilter.x != 0) {
				eulerAngles.x = value.x;
			}
			if(ReceiveFilter.y != 0) {
				eulerAngles.y = value.y;
			}
			if(ReceiveFilter.z != 0) {
				eulerAngles.z = value.z;
			}
			ObjectTransform.rotation = Quaternion.Euler(eulerAngles);
		}
	}

	void Awake () {
		if (syncDictionary == null) {
			syncDictionary = new Dictionary<int, List<RotationSynchronizer>>();
		}
	}

	void Start () {
		if(!syncDictionary.ContainsKey(group)) {
			syncDictionary[group] = new List<RotationSynchronizer>();
		}
		syncDictionary[group].Add(this);
	}

	void Synchronize() {
		List<RotationSynchronizer> syncs = syncDictionary [group];
		List<int> cleanNullIndexes = new List<int> ();

		for (int i = 0, l = syncs.Count; i < l; i++) {
			// Unity reports destroyed members as null. Their indexes are collected here and
			// removed afterwards in reverse order, so that one removal does not shift the indexes
			// still waiting to be removed.
			if(syncs[i] == null) {
				cleanNullIndexes.Add(i);
			} else {
				syncs[i].Rotation = Rotation;
			}
		}

		for(int i = cleanNullIndexes.Count-1, l = 0; i >= l; i--) {
			syncs.RemoveAt(cleanNullIndexes[i]);
		}
	}
	
	// Update is called once per frame
	void Update () {
		if(isSource) {
			Synchronize();
		}
	}
}
