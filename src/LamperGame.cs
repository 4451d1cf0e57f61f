/*
 * Game whose first stage is the Stage found in the scene, and whose next scene is read from the
 * info's "Next" entry.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Lamper Game
/// </summary>
public class LamperGame : Game
{
    public LamperGame()
    { }

    protected override Stage InitialStage
    {
        get { return SearchHelper.SafeSearchComponent<Stage>("Stage"); }
    }

    protected override string GetNextStage(Dictionary<string, object> info)
    {
        return (string)info["Next"];
    }
}
