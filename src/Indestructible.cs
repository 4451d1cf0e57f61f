/*
 * Keeps the first object of each name alive across scene loads; later objects with a name already
 * seen destroy themselves.
 */
using UnityEngine;
using System.Collections.Generic;


public class Indestructible : MonoBehaviour {
	
	private static HashSet<string> targets = new HashSet<string>();
	
	void Start(){
		DontDestroyOnLoad(this);
	    
	    bool isNew = targets.Add(name);
        if(!isNew)
        {
            Destroy(gameObject);
        }
        
	}
	
}
