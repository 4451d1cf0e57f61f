using UnityEngine;

/// <summary>
/// Counts frames per second of real time and draws the last count in the bottom-right corner; it
/// survives scene loads.
/// </summary>
public class FPSHelper : MonoBehaviour
{
    private float timeA;
    public int fps;
    public int lastFPS;
    public GUIStyle textStyle;

    GUIStyle style = new GUIStyle();


    // Use this for initialization
    void Start()
    {
        style.normal.textColor = Color.white;
        style.fontSize = 50;
        timeA = Time.realtimeSinceStartup;

        DontDestroyOnLoad(this);
    }

    // Update is called once per frame
    void Update()
    {
        // 1 second
        if (Time.realtimeSinceStartup - timeA <= 1)
        {

            fps++;
        }
        else
        {
            // The frame that crosses the one-second mark is counted here, hence the plus one.
            lastFPS = fps + 1;
            timeA = Time.realtimeSinceStartup;
            fps = 0;

        }
    }

    void OnGUI()
    {
        GUI.Label(new Rect(Screen.width - 200, Screen.height - 100, 30, 30), string.Empty + lastFPS, style);
    }
}
