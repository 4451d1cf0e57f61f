using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Sits on the head camera. Each frame it casts a ray along the view and announces a "Target"
/// notification whenever the object looked at changes, nothing included.
/// </summary>
public class GazeLogicSpeaker : LogicSpeaker {

	private GameObject lastTarget;

	void Update() {
		RaycastHit hit;
		GameObject target = null;
		if (Physics.Raycast(transform.position, transform.forward, out hit)) {
			target = hit.collider.gameObject;
		}

		if (target != lastTarget) {
			lastTarget = target;
			Dictionary<string, object> info = new Dictionary<string, object>();
			info["Type"] = "Notification";
			info["Notification"] = "Target";
			info["Target"] = target;
			RaiseLogicEvent(info);
		}
	}
}
