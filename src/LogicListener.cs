using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// An abstract class extracted from general logic types within the game, and actually ***used** within
/// the game. Objects maintain states corresponding to commands issued to them as logic progression takes place. 
/// </summary>
public abstract class LogicListener : LogicSpeaker
{
    public abstract void LogicEventHandler(Dictionary<string, object> logicEvent);
	
	// CONSTRUCTORS
    protected LogicListener()
    { }
    // END OF CONSTRUCTORS

    void Start()
    {
    }

	/// <summary>
	/// It is not necessary to define Start() for every class that derives from LogicListener.
	/// </summary>
	void Awake()
	{
		// Unity calls the most derived private Awake, so Entity's Awake replaces this one and
		// still reaches Initiate through the override chain.
		Initiate();
	}

	/// <summary>
    /// Initiate method for GameObject life simulation, AND if needed as a constructor or a resource loader. 
    /// </summary>
    public override void Initiate()
    {
		base.Initiate();
        // Subscribes after base.Initiate has looked up logic; throws if no Logic object exists in
        // the scene.
        ConnectToLogic();
    }

    public virtual void Terminate()
    {
        // Without this the Logic event keeps a reference to a destroyed listener and still calls
        // its handler.
        DisconnectFromLogic();
    }

    protected virtual void ConnectToLogic()
    {
        if (logic == null) {
            throw new UnityException("Logic is not found in current scene. ");
        }

        logic.LogicEvent += LogicEventHandler;
    }

    protected virtual void DisconnectFromLogic()
    {
        if (logic != null) {
            logic.LogicEvent -= LogicEventHandler; 
        }
    }

}
