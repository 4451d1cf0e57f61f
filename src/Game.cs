using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Meta entity of current game.
/// </summary>
public abstract class Game : MonoBehaviour
{
    private static Game game;

    private Stage currentStage;

    protected Game()
    { }

    protected abstract Stage InitialStage
    {
        get;
    }

    public static Game GetInstance()
    {
        return game;
    }

    // Current stage entity.
	private Stage CurrentStage
	{
		get {
            if (currentStage == null) {
                currentStage = SearchHelper.SafeSearchComponent<Stage>("Stage");
            }
            return currentStage;
		}
		// Assigning a stage loads the scene named after the stage's GameObject instead of storing
		// it.
		set {
            StartLoadLevelCoroutine(value.name);
		}
	}

    protected abstract string GetNextStage(Dictionary<string, object> info);

    private Dictionary<string, object> terminationInfo = new Dictionary<string, object>();

    private void StartLoadLevelCoroutine(string name)
    {
        StartCoroutine(LoadLevel(name));
    }

    IEnumerator LoadLevel(string name)
    {
        AsyncOperation op = Application.LoadLevelAsync(name);
        op.allowSceneActivation = true;
        // Only the first frame of the load is waited for; stage setup continues in
        // OnLevelWasLoaded.
        yield return null;
    }

    // Use this for initialization
    void Start ()
    {
        // The first Game persists across scenes; copies that come with later scenes remove
        // themselves.
        if (game == null) {
            Initiate();
        } else {
            // "this"ness checked here.
            Destroy(gameObject);
        }
    }

    // Update is called once per frame
    void Update ()
    {
        Check();
    }
	
    /// <summary>
    /// Game should not be initialized, whatever, twice.
    /// </summary>
    protected virtual void Initiate()
    {
        DontDestroyOnLoad(this);
        game = this;

        // InitialStage is searched directly because the CurrentStage setter would start a scene
        // load instead of assigning.
        currentStage = InitialStage;
        currentStage.StageTerminateEvent += StageTerminateEventHandler;

        CurrentStage.Initiate(terminationInfo);
    }

    protected virtual void StageTerminateEventHandler(Dictionary<string, object> info)
    {
        // Unsubscribes before the scene changes, so the old stage does not keep the game as a
        // listener.
        CurrentStage.StageTerminateEvent -= StageTerminateEventHandler;
        string name = GetNextStage(info);
        // A null or empty next-stage name ends the game instead of loading a scene.
        if (!string.IsNullOrEmpty(name)) {
            currentStage = null;
            // The termination info is passed on as the next stage's initial data.
            terminationInfo = info;
            StartLoadLevelCoroutine(name);

        } else {
            // Terminate game here
            Terminate();
        }
    }

    private void OnLevelWasLoaded(int lv)
    {
        // Duplicate Game objects that are about to be destroyed must not subscribe to the new
        // stage.
        if (this == game) {

            // currentStage was set to null before loading, so this getter searches the new scene
            // for its "Stage".
            CurrentStage.StageTerminateEvent += StageTerminateEventHandler;

            CurrentStage.Initiate(terminationInfo);
            
        }
    }

    /// <summary>
    /// Each game has its own terms and conditions. Subclasses should override it as required.
    /// </summary>
    protected virtual void Check()
    {
        
    }

    /// <summary>
    /// Whole game is done. Terminates here.
    /// </summary>
    protected virtual void Terminate()
    {
        Application.Quit();
    }
}
