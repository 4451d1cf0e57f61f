using UnityEngine;
using System.Collections;

public class AmIAlive : MonoBehaviour {

    /// <summary>
    /// Static, so it stays set across scene loads and later instances skip starting the coroutine.
    /// </summary>
    static bool ran = false; //we only want this to run once per game session


	// Use this for initialization
	void Start () {
        //have we run the check yet?
	    if(!ran) {
            //set the flag so we dont do it again
            StartCoroutine(aliveCheck(this.gameObject));
            ran = true; //toggle the flag to true
        }
	}

   /// <summary>
   /// Never ends; it lives as long as the first object that started it.
   /// </summary>
   IEnumerator aliveCheck(GameObject obj) {
        while (true) {
            yield return null;
        }
        

    }
	
	// Update is called once per frame
	void Update () {
	
	}
}
