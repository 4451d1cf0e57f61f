/*
 * Loads the scene named "MainMenu" through Application.LoadLevel when LoadNextScene runs.
 */
using UnityEngine;

public class LoadSceneOnLogoFinish : MonoBehaviour
{
    private void LoadNextScene()
    {
        Application.LoadLevel("MainMenu");
    }
}
