/*
 * When awakened, copies the inspector's two flags into AnalysisManager's static switches, where
 * they stay until set again.
 */
using UnityEngine;

public class AnalysisManagerInitialConditionController : MonoBehaviour 
{
    public bool LogAnalysisInfo = true;
    public bool DebugAnalysisInfo = true;

	// Use this for initialization
	void Awake () 
    {
        AM.AnalysisManager.DebugAnalysisInfo = DebugAnalysisInfo;
        AM.AnalysisManager.LogAnalysisInfo = LogAnalysisInfo;
	}
}
