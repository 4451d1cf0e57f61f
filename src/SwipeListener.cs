/*
 * If the press and release points recorded by UIComponent count as a swipe, raises an input event
 * carrying the direction, this GameObject and both points. It then logs up or down swipes and
 * calls OnSwipe. Returns false when a swipe was handled, and true otherwise.
 */
using UnityEngine;
using System.Collections.Generic;

public class SwipeListener : ShapelessUIElement
{
    protected override bool CheckSwipe()
    {
        bool notSwiped = true;
        if (IsSwiped(inputDownLocation, inputUpLocation))
        {
            InputEventType input = GetSwipeDirection(inputDownLocation, inputUpLocation);
            Dictionary<string, object> dict = new Dictionary<string, object>();
            dict["InputEventType"] = input;
            dict["UIComponent"] = gameObject;
            dict["SwipeStart"] = inputDownLocation;
            dict["SwipeEnd"] = inputUpLocation;
            RaiseInputEvent(dict);
            notSwiped = false;

            if (input == UIComponent.InputEventType.SwipeUp)
            {
                Debug.Log("Up");
            }
            else if (input == UIComponent.InputEventType.SwipeDown)
            {
                Debug.Log("Down");
            }

            OnSwipe();
        }

        return notSwiped;
    }
}
