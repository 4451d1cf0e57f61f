using UnityEngine;
using System.Collections;

/// <summary>
/// Wraps a TextMesh, raising TextChangedEvent on change and rebuilding a BoxCollider to fit the new
/// text.
/// </summary>
[RequireComponent(typeof(TextMesh))]
public class Text : MonoBehaviour {

    public delegate void TextChanged(string content);
    public event TextChanged TextChangedEvent;

    private TextMesh textMesh;

    public string Content
    {
        get
        {
            return textMesh.text;
        }
        set
        {
            textMesh.text = value;
            if (TextChangedEvent != null)
            {
                TextChangedEvent(value);
            }
            StartCoroutine(Refresh());
        }
    }

    /// <summary>
    /// Alternates between 0 and 1, so only every other Content change rebuilds the collider here.
    /// </summary>
    int refresh = 0;

    IEnumerator Refresh ()
    {
        yield return null;//Needed two frames to align text when content is not changed at the same time as a font
        if (refresh == 0)
        {
            refresh++;
            RefreshCollider();
        }
        else
        {
            refresh--;
        }
        yield return null;
    }
    
    public Text[] EquivalentTexts;

    public bool GenerateCollider = true;
	
	void Awake ()
    {
        if (GenerateCollider)
        {
            // Added in Awake so the collider exists before any Start runs.
            gameObject.AddComponent<BoxCollider>();
        }
        textMesh = GetComponent<TextMesh>();
    }

    void Start ()
    {
        // Content from equivalent texts is copied straight into the mesh without raising this
        // text's own event, so mirroring never chains.
        foreach (Text eqText in EquivalentTexts)
        {
            eqText.TextChangedEvent += delegate(string content)
            {
                textMesh.text = content;
                RefreshCollider();
            };
        }
    }
	
    /// <summary>
    /// The collider is replaced rather than resized so the new BoxCollider fits the current mesh
    /// bounds. Destroy takes effect at frame end.
    /// </summary>
    public void RefreshCollider ()
    {
        BoxCollider collider = gameObject.GetComponent<BoxCollider>();
        if (collider != null)
        {
            Destroy(collider);
        }
        if (GenerateCollider)
        {
            gameObject.AddComponent<BoxCollider>();
        }
    }
}
