/*
 * Instantiates each prefab in the array when the scene starts; LoadAsFolder instead instantiates
 * every GameObject found under the Resources path in target.
 */
using UnityEngine;

public class LoadPrefab : MonoBehaviour{
	
	public string target;
	public GameObject[] prefabs;
	
	void Start(){
		LoadIndividuals();
	}
	
	void LoadIndividuals(){
		for(int i = 0, j = prefabs.Length; i < j; i++){
			Instantiate(prefabs[i]);
		}
	}
	
	void LoadAsFolder(){
		GameObject[] gameobjects = Resources.LoadAll<GameObject>(target);
		for ( int i = 0, j = gameobjects.Length; i < j; i++ ){
			Instantiate(gameobjects[i]);
		}		
	}
}
