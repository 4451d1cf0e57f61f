using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Base class for a tunnel segment. Child classes give the entry and exit points. Lookups of child
/// objects are made lazily and cached.
/// </summary>
public abstract class Pipe : MonoBehaviour {

	public abstract Vector3 EntryPoint { get; }
	public abstract Vector3 ExitPoint { get; }

	//holds reference to parent object of all the spawn points
	private GameObject obstacleSpawnPointsHolder;
	//holds each spawn point as an element in the list
	private List<GameObject> obstacleSpawnPoints;
	//the reference to pipe game object
	private GameObject pipeGameObject;
	private Transform pipeTransform;
	private MeshRenderer pipeMeshRenderer;

	public GameObject ObstacleSpawnPointsHolder {
		get {
			if(obstacleSpawnPointsHolder == null){
				// Spawn points are expected under the first child tagged "ObstacleSpawnPoint".
				obstacleSpawnPointsHolder = ChildcareHelper.ReturnFirstTaggedChildren(PipeGameObject, "ObstacleSpawnPoint");
			}
			return obstacleSpawnPointsHolder;
		}
	}

	/// <summary>
	/// Each read returns a fresh queue, so dequeuing never consumes the cached list.
	/// </summary>
	public Queue<GameObject> ObstacleSpawnPoints {
		get {
			if(obstacleSpawnPoints == null){
				obstacleSpawnPoints = ChildcareHelper.ReturnFirstLevelOfChildren(ObstacleSpawnPointsHolder);
			}
			//Using a queue so that users don't mess with the original list
			return new Queue<GameObject>(obstacleSpawnPoints);
		}
	}

	public GameObject PipeGameObject {
		get {
			if(pipeGameObject == null){
				pipeGameObject = gameObject;
			}
			return pipeGameObject;
		}
	}

	public Transform PipeTransform {
		get {
			if(pipeTransform == null){
				pipeTransform = transform;
			}
			return transform;
		}
	}

	/// <summary>
	/// Bounds come from the first MeshRenderer in the children, so the segment's extent depends on
	/// which mesh is found first.
	/// </summary>
	public MeshRenderer PipeMeshRenderer {
		get {
			if(pipeMeshRenderer == null){
				pipeMeshRenderer = GetComponentInChildren<MeshRenderer>();
			}
			return pipeMeshRenderer;
		}
	}


	/*** Utility Methods ***/
	public float GetPipeBeginZPosition(){
		// Bounds are in world space, so the begin and end points are the centre minus or plus half
		// the depth. A pipe at z 10 with 4 units of depth spans z 8 to 12.
		return PipeTransform.position.z - PipeMeshRenderer.bounds.extents.z;
	}
	
	public float GetPipeEndZPosition(){
		return PipeTransform.position.z + PipeMeshRenderer.bounds.extents.z;
	}
	
	public float GetPipeZSize(){
		return PipeMeshRenderer.bounds.size.z;
	}

	private static readonly Vector3 DefaultPoint = new Vector3(float.MinValue, float.MinValue, float.MinValue);
}
