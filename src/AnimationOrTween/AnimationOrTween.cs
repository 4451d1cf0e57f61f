/*
 * Declares the triggers for playback, a signed play direction (Reverse -1, Toggle 0, Forward 1),
 * and enable and disable conditions whose signs match that direction.
 */
using UnityEngine;

namespace AnimationOrTween {
	public enum Trigger {
		OnClick,
		OnHover,
		OnPress,
		OnHoverTrue,
		OnHoverFalse,
		OnPressTrue,
		OnPressFalse,
		OnActivate,
		OnActivateTrue,
		OnActivateFalse,
		OnDoubleClick,
		OnSelect,
		OnSelectTrue,
		OnSelectFalse,
	}

	public enum Direction {
		Reverse = -1,
		Toggle = 0,
		Forward = 1
	}

	public enum EnableCondition {
		DoNothing = 0,
		EnableThenPlay = 1,
		IgnoreDisabledState = 2
	}

	public enum DisableCondition {
		DisableAfterReverse = -1,
		DoNotDisable = 0,
		DisableAfterForward = 1
	}
}
