/*
 * Wraps a TextMesh so that setting Content also raises TextChangedEvent and rebuilds a BoxCollider
 * for the new text. Refresh delays the rebuild by a frame, and the refresh counter lets only the
 * latest of several changes trigger it. Texts listed in EquivalentTexts are mirrored. When one of
 * them changes, this text copies the content and rebuilds its collider at once, without raising
 * its own event.
 */
using UnityEngine;
using System.Collections;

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
            // Example: two sets in one frame start Refresh(1) and Refresh(2), and only the second
            // finds change equal to refresh, so only it rebuilds.
            StartCoroutine(Refresh(++refresh));
        }
    }

    /// <summary>
    /// Counts the Content changes; only the latest pending change rebuilds the collider.
    /// </summary>
    int refresh = 0;

    IEnumerator Refresh (int change)
    {
        yield return null;//Needed two frames to align text when content is not changed at the same time as a font
        if (change == refresh)
        {
            RefreshCollider();
        }
        yield return null;
    }
    
    public Text[] EquivalentTexts;

    public bool GenerateCollider = true;
	
	void Awake ()
    {
        if (GenerateCollider)
        {
            gameObject.AddComponent<BoxCollider>();
        }
        textMesh = GetComponent<TextMesh>();
    }

    TextChanged mirror;

    void Start ()
    {
        mirror = delegate(string content)
        {
            textMesh.text = content;
            RefreshCollider();
        };
        foreach (Text eqText in EquivalentTexts)
        {
            eqText.TextChangedEvent += mirror;
        }
    }

    void OnDestroy ()
    {
        foreach (Text eqText in EquivalentTexts)
        {
            eqText.TextChangedEvent -= mirror;
        }
    }
	
    public void RefreshCollider ()
    {
        // Destroying and re-adding the collider lets the new BoxCollider size itself to the
        // current mesh bounds when it is created.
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
