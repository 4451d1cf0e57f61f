using UnityEngine;

public class util_setTargetFrameRate : MonoBehaviour
{

    // Use this for initialization
    void Awake()
    {
        // Caps the application at 60 frames per second from the first frame.
        Application.targetFrameRate = 60;
    }
}
