/*
 * Fills while the object's pitch points up (or down, when LookUpToCharge is false) and is not near
 * level. When full, it switches particle emission and broadcasts its message as the chosen option.
 */
using System.Collections.Generic;
using UnityEngine;

public class MotionProgressBar : ProgressBar {

	public string message;
	public bool LookUpToCharge = true;

	private float tolerance = 10f;

	private float xRotation {
		get { return transform.rotation.eulerAngles.x; }
	}

	private bool LookingUp {
		get {
			// Euler x runs from 0 to 360 degrees, with up near 270 and down near 90; e.g. x = 300
			// gives 30 against 210, so it counts as up.
			float distanceUp = Mathf.Abs(270 - xRotation);
			float distanceDown = Mathf.Abs(90 - xRotation);
			return LookUpToCharge ? distanceUp < distanceDown : distanceUp > distanceDown;
		}
	}

	private bool LookingCenter {
		get {
			float distance1 = Mathf.Abs(360 - xRotation);
			float distance2 = xRotation;
			// Level means within 10 degrees of 0 or 360, e.g. x = 355 gives distance1 = 5.
			return distance1 < tolerance || distance2 < tolerance;
		}
	}

	protected override void FixedUpdate () {
		isSelecting = LookingUp && !LookingCenter;
		base.FixedUpdate();
	}

	public override void LogicEventHandler(Dictionary<string, object> info){
	}

	protected override void Selected(){
		isSelected = true;
		if(!selectedParticleEffect.GetComponent<ParticlePlayground.PlaygroundParticlesC>().emit){
			selectedParticleEffect.GetComponent<ParticlePlayground.PlaygroundParticlesC>().Emit(true);
		}
		selectingParticleEffect.GetComponent<ParticlePlayground.PlaygroundParticlesC>().Emit(false);
		Dictionary<string, object> aInfo = new Dictionary<string, object>();
		aInfo["Type"] = "Notification";
		aInfo["Notification"] = "Selected";
		aInfo["Choice"] = message;
		AsyncRaiseLogicEvent(aInfo);
	}
}
