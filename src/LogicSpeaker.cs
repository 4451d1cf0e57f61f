using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// LogicSpeaker extract logic related functions such as event generation and dispatch to make derived classes
/// more attentive to their own work and not be distracted. 
/// 
/// LogicSpeaker = LogicGenerator
/// </summary>
public class LogicSpeaker : MonoBehaviour
{
    // SECTION OF CONSTRUCTORS // 
    public LogicSpeaker()
    {}

    // END OF SECTION OF CONSTRUCTORS //

    // SECTION OF PROPERTIES //
    /// <summary>
    /// The logic object is obtainable within Current Scene.
    /// </summary>
    protected Logic logic;
    // END OF SECTION OF PROPERTIES

    // SECTION OF UNITY MONOBEHAVIOUR METHODS //

    void Start()
    {
    }

    void Awake()
    {
        Initiate();
    }
    // END OF SECTION OF UNITY MONOBEHAVIOUR METHODS
 
    public virtual void Initiate()
    {
        // Every speaker looks up the scene's Logic object on Awake; the result may be null if the
        // scene has none, and RaiseLogicEvent then throws.
        logic = SearchHelper.SafeSearchComponent<Logic>("Logic");
    }

    protected virtual void RaiseLogicEvent(Dictionary<string, object> info)
    {
        logic.RaiseLogicEvent(info);
    }

    /// <summary>
    /// Should be used carefully and for cases where immediate dispatch of logic is not required.
    /// For example : An object's state-change need to generate a logicevent, but such generation and dispatch
    ///  should not effect the program flow, it may be useful to dispatch the event *after* that such animation is
    ///  done, so the current event do not effect on the current flow of program (Busy Loop, ect.).
    /// </summary>
    protected virtual void AsyncRaiseLogicEvent(Dictionary<string, object> info)
    {
        // Coroutines cannot start on a disabled or inactive behaviour, so in that case the event
        // is silently dropped.
        if (enabled && gameObject.activeInHierarchy) {
            StartCoroutine(AsyncRaiseLogicEventEnum(info));
        }
    }

    IEnumerator AsyncRaiseLogicEventEnum(Dictionary<string, object> info)
    {
        // Waiting one frame delays dispatch until after the current handler chain and frame logic
        // finish.
        yield return null;

        logic.RaiseLogicEvent(info);
    }
}
