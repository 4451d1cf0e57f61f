/*
 * Writes the executing assembly's version string to this object's TextMesh every UpdateFrequency +
 * 2 physics steps. Start must run first so that the TextMesh is fetched before the first write.
 */
using System.Reflection;
using UnityEngine;

public class DisplayVersionNumber : MonoBehaviour
{
    private TextMesh text;

    public int UpdateFrequency;
    private int updateCount;
    private string version;

    private string Content
    {
        get { return this.text.text; }
        set { this.text.text = value; }
    }

    public string Version
    {
        get
        {
            // The version is read by reflection only on first access and cached, because it cannot
            // change while the program runs.
            if (version == null)
            {
                version = Assembly.GetExecutingAssembly().GetName().Version.ToString();
            }
            return version;
        }
    }

    // Use this for initialization
    void Start()
    {
        this.text = GetComponent<TextMesh>();
    }

    void FixedUpdate()
    {
        if (updateCount++ > UpdateFrequency)
        {
            if (Version != null)
                Content = Version;
            else
                Content = string.Empty;

            updateCount = 0;
        }
    }
}
