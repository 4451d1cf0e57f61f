/*
 * Supplies the game's stage flow: the first stage is the component found under the name "Stage",
 * and each following stage is named by the "Next" entry in the finished stage's termination info.
 */
using UnityEngine;
using System.Collections.Generic;

public class JJGame : Game {

	protected override Stage InitialStage {
		get {
			return SearchHelper.SafeSearchComponent<Stage>("Stage");
		}
	}

	protected override string GetNextStage (Dictionary<string, object> info)
	{
		return (string)info["Next"];
	}

	// Use this for initialization
	void Awake () {
	}
}
