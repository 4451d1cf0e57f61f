/*
 * Polls input every frame and turns a press and release into either a swipe or a click, raised
 * through InputEvent. Start calls Initiate, which binds the mouse or touch versions of the check
 * and record delegates once, based on whether a mouse is present. Update calls Check: a press
 * stores the down location, and a release stores the up location, tries CheckSwipe first and
 * CheckClick only if no swipe was counted, then zeroes both locations. Subclasses narrow the area
 * through IsHitting, which accepts every point here, and react through OnClick and OnSwipe.
 */
using DL;
using System.Collections.Generic;
using UnityEngine;

public class UIComponent : MonoBehaviour
{
	/// <summary>
	/// The detail map always holds UIComponent, the GameObject, and InputEventType; clicks also add
	/// TouchStart and TouchEnd positions.
	/// </summary>
	public delegate void InputHandler(Dictionary<string, object> detail);
	public delegate bool UIComponentCheck();
	public delegate void UserEvent();

	public enum InputEventType {
		Click,

		Swipe,
		SwipeUp,
		SwipeDown,
		SwipeLeft,
		SwipeRight,

		Press
	}

	public event InputHandler InputEvent;

	/// <summary>
	/// Compared with screen-position differences, so a swipe needs its dominant axis to move
	/// strictly more than 2 pixels.
	/// </summary>
	public const float DEFAULT_SWIPE_TOLERANCE = 2f;

	/// <summary>
	/// Null until Initiate runs; an override of Initiate must call the base or assign all five, or
	/// Check throws.
	/// </summary>
	protected UIComponentCheck IsClicked;
	protected UIComponentCheck IsDown;
	protected UIComponentCheck IsUp;

	protected UserEvent OnDown;
	protected UserEvent OnUp;

	/// <summary>
	/// Screen positions; a touch position is two-dimensional and widens to z = 0.
	/// </summary>
	protected Vector3 inputDownLocation;
	protected Vector3 inputUpLocation;

	protected float swipeTolerance = DEFAULT_SWIPE_TOLERANCE;

	void Start() {
		Initiate();
	}

	void Update() {
		Check();
	}

	protected virtual void Initiate(){
		// Chosen once at Start, so a mouse connected later does not switch the input mode.
		IsClicked = (Input.mousePresent) ? new UIComponentCheck(IsMouseClicked) : new UIComponentCheck(IsTapped);
		IsDown = (Input.mousePresent) ? new UIComponentCheck(IsMouseDown) : new UIComponentCheck(IsFingerDown);
		IsUp = (Input.mousePresent) ? new UIComponentCheck(IsMouseUp) : new UIComponentCheck(IsFingerUp);
		OnDown = (Input.mousePresent) ? new UserEvent(OnMouseDown) : new UserEvent(OnTouchStart);
		OnUp = (Input.mousePresent) ? new UserEvent(OnMouseUp) : new UserEvent(OnTouchEnd);
	}

	protected virtual void Check() {
		// If press and release both report in one frame, only the press branch runs.
		if (IsDown()) {
			OnDown();	
		} else if (IsUp()) {
			OnUp();
			// Short-circuit order: once a swipe counts, CheckClick is never called, so one gesture
			// raises a swipe or a click but not both. Example: down (100,100), up (150,110) gives
			// dx 50 over dy 10, so SwipeRight and no click.
			bool wasCounted = CheckSwipe();
			wasCounted = wasCounted || CheckClick();
			// Zeroing here means each gesture starts from fresh locations.
			ClearInputLocations();
		}
	}

	protected virtual bool CheckSwipe() {
		bool wasCounted = false;
		// Because IsHitting accepts every point here, any drag over the tolerance counts as a
		// swipe.
		if(IsHitting(inputDownLocation) && IsHitting(inputUpLocation) && IsSwiped(inputDownLocation, inputUpLocation)) {
			DeLogger.Debug("Swiped", "UIComponent");
			InputEventType inputEventType = GetSwipeDirection(inputDownLocation, inputUpLocation);
			Dictionary<string, object> detail = new Dictionary<string, object>();
			detail["UIComponent"] = gameObject;
			detail ["InputEventType"] = inputEventType;
			RaiseInputEvent(detail);
			wasCounted = true;
			// OnSwipe runs even without subscribers, unlike OnClick, which CheckClick gates on a
			// listener.
			OnSwipe();
		}
		return wasCounted;
	}

	protected virtual bool CheckClick() {
		bool wasCounted = false;
		// A click is only counted, and OnClick only runs, while InputEvent has at least one
		// subscriber.
		if(IsClicked() && InputEvent != null) {
			DeLogger.Debug("Clicked", "UIComponent");
			Dictionary<string, object> detail = new Dictionary<string, object>();
			detail["UIComponent"] = gameObject;
			detail ["InputEventType"] = InputEventType.Click;
			detail ["TouchStart"] = inputDownLocation;
			detail ["TouchEnd"] = inputUpLocation;
			RaiseInputEvent(detail);
			wasCounted = true;
			OnClick();
		}
		return wasCounted;
	}

	protected virtual void RaiseInputEvent(Dictionary<string, object> detail) {
		if (InputEvent != null) {
			InputEvent(detail);
		}
	}

	protected virtual void OnClick() {}

	protected virtual void OnSwipe() {}

	protected virtual void ClearInputLocations() {
		inputDownLocation = Vector3.zero;
		inputUpLocation = Vector3.zero;
	}

	protected virtual bool IsMouseDown() {
		return Input.GetMouseButtonDown(0);
	}

	protected virtual bool IsMouseUp() {
		return Input.GetMouseButtonUp(0);
	}

	protected virtual bool IsFingerDown() {
		// The touchCount check guards GetTouch(0), which needs at least one touch; only the first
		// touch is ever read.
		return IsUserTapping() && Input.GetTouch(0).phase == TouchPhase.Began;
	}

	protected virtual bool IsFingerUp() {
		return IsUserTapping() && Input.GetTouch(0).phase == TouchPhase.Ended;
	}

	protected virtual void OnTouchStart() {
		if (IsUserTapping()) {
			inputDownLocation = Input.GetTouch(0).position;
		}
	}

	protected virtual void OnTouchEnd() {
		if (IsUserTapping()) {
			inputUpLocation = Input.GetTouch(0).position;
		}
	}

	protected virtual void OnMouseDown() {
		inputDownLocation = Input.mousePosition;
	}

	protected virtual void OnMouseUp() {
		inputUpLocation = Input.mousePosition;
	}

	/// <summary>
	/// Horizontal wins only when strictly larger than vertical; on a tie the vertical test decides.
	/// Example: dx 5, dy 5 fails the horizontal test, then 5 &gt; 2 makes it a vertical swipe.
	/// </summary>
	protected virtual bool IsSwiped(Vector3 from, Vector3 to) {
		Camera cam = Camera.allCameras[0];

		float horizontalSize = to.x - from.x;
		float horizontalAbsolute = Mathf.Abs(horizontalSize);
		float verticalSize = to.y - from.y;
		float verticalAbsolute = Mathf.Abs(verticalSize);
		bool wasHorizontalSwipe = horizontalAbsolute > verticalAbsolute && horizontalAbsolute > swipeTolerance;
		bool wasVerticalSwipe = !wasHorizontalSwipe && verticalAbsolute > swipeTolerance;

		return wasHorizontalSwipe || wasVerticalSwipe;
	}

	/// <summary>
	/// Repeats the IsSwiped test to choose the direction, and returns plain Swipe when neither axis
	/// passes. Screen y grows upward, so dy 5 from the tie example gives SwipeUp.
	/// </summary>
	protected virtual InputEventType GetSwipeDirection(Vector3 from, Vector3 to) {
		float horizontalSize = to.x - from.x;
		float horizontalAbsolute = Mathf.Abs(horizontalSize);
		float verticalSize = to.y - from.y;
		float verticalAbsolute = Mathf.Abs(verticalSize);
		bool wasHorizontalSwipe = horizontalAbsolute > verticalAbsolute && horizontalAbsolute > swipeTolerance;
		bool wasVerticalSwipe = !wasHorizontalSwipe && verticalAbsolute > swipeTolerance;
		InputEventType type = InputEventType.Swipe;
		if(wasHorizontalSwipe) {
			type = (horizontalSize > 0) ? InputEventType.SwipeRight : InputEventType.SwipeLeft;
		} else if(wasVerticalSwipe) {
			type = (verticalSize > 0) ? InputEventType.SwipeUp : InputEventType.SwipeDown;
		} 
		return type;
	}

	/// <summary>
	/// Any left-button release that IsHitting accepts counts, with no distance limit; CheckSwipe
	/// runs first and filters out drags.
	/// </summary>
	protected virtual bool IsMouseClicked() {
		return IsMouseLeftButtonClicked() && IsHitting(Input.mousePosition);
	}

	/// <summary>
	/// Tests the current touch position, not the stored down and up locations.
	/// </summary>
	protected virtual bool IsTapped() {
		return IsUserTapping() && IsUserFinishedTapping() && IsHitting(GetTouchLocation());
	}

	protected virtual bool IsMouseLeftButtonClicked() {
		return Input.GetMouseButtonUp(0);
	}

	protected virtual bool IsUserTapping() {
		return Input.touchCount > 0;
	}

	protected virtual bool IsUserFinishedTapping() {
		return Input.GetTouch(0).phase == TouchPhase.Ended;
	}

	protected virtual Vector3 GetTouchLocation() {
		return Input.GetTouch(0).position;
	}

	/// <summary>
	/// Accepts every point; subclasses override this to restrict swipes and clicks to their own
	/// area.
	/// </summary>
	protected virtual bool IsHitting(Vector3 target) {
		return true;
	}
}
