using UnityEngine;

public class LogoEntity : Entity {

	public override void Enter ()
	{
		base.Enter ();

		// The animator must have an "Enter" trigger parameter.
		state.SetTrigger(EnterSignal);
	}
}
