using UnityEngine;

public class anim_randStartTime : MonoBehaviour {

	// Use this for initialization
	void Start () {
        //random generator
        float frameStart = Random.value;

        //get currentstate
        Animator an = gameObject.GetComponent<Animator>();
        int currentStateHash = an.GetCurrentAnimatorStateInfo(0).nameHash;

        // Restarts the current layer-0 state at a random normalized time from 0 to 1 so copies do
        // not animate in sync.
        an.Play(currentStateHash, 0, frameStart);


	}
}
