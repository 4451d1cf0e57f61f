using UnityEngine;

public class LogoEntity : Entity {

	public override void Enter ()
	{
		base.Enter ();

		// The animator must have an "Enter" trigger on its base layer.
		state.SetTrigger("Base Layer.Enter");
	}
}
