/*
 * Turns looking at this object into a timed selection driven by logic events. An "Enter" action
 * builds an outline-shaded copy with its scripts removed. After that, "Target" notifications
 * naming this object start a coroutine that fills the stare bar. At 100 the object becomes
 * selected, its siblings are unselected through the parent's MeshSelectorController, and a
 * "Selected" notification is raised. The copy, the isSelecting flag and selectionTimer are shared
 * by the event handlers, the coroutine and StopSelecting.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class FireFlyLogicListener : LogicListener
{
    public GameObject ParticleEffectOnClick;
    public StareBarScaler stareProgressBar;

    private Shader OutlineShader;
    private GameObject copy;

    private float selectionTimer = 0f;

    private bool sel;

    private bool isSelecting;

    private static Dictionary<string, int> db;
    private static Dictionary<string, int> dd;

    /// <summary>
    /// Setting true shows the particle effect and fills the bar at once. Setting false hides the
    /// effect and calls StopSelecting, which clears the bar because selected is already false by
    /// then.
    /// </summary>
    public bool selected
    {
        get { return sel; }
        set
        {
            sel = value;
            ParticleEffectOnClick.SetActive(value);
            if (value)
            {
                stareProgressBar.setFullImmediately();
            }
            else
            {
                StopSelecting();
            }
        }
    }

    private void Enter()
    {
        OutlineShader = (Shader)Resources.Load("Shaders/outlineShader", typeof(Shader));
        // A later Enter replaces the earlier copy.
        if (copy != null)
        {
            Object.Destroy(copy);
        }
        // The copy carries this component too, but ChangeShader destroys every script on it, so
        // the copy only renders and never handles events.
        copy = Object.Instantiate(this.gameObject);
        copy.name = this.name;
        copy.transform.position = this.gameObject.transform.position;
        copy.transform.rotation = this.gameObject.transform.rotation;

        //disable all other scripts on the copy object
        ChangeShader(copy, this.OutlineShader);

        // The outline copy is visible right away only if this object was already selected.
        copy.SetActive(selected);
    }

    public void StopSelecting()
    {
        selectionTimer = 0;
        isSelecting = false;
        // A selected object keeps its full bar; only an unfinished stare is cleared.
        if (!selected)
        {
            stareProgressBar.fillPercent = 0;
        }
        // The coroutine is stopped by name, matching the string form used in StartCoroutine.
        this.StopCoroutine("ProcessSelecting");
    }

    /// <summary>
    /// Expects Enter to have run, since copy is dereferenced here.
    /// </summary>
    public void Unselect()
    {
        selected = false;
        StopSelecting();
        copy.SetActive(false);
    }

    private void ChangeShader(GameObject target, Shader shader)
    {
        Renderer[] renderers = target.GetComponentsInChildren<Renderer>();
        foreach (Renderer childRenderer in renderers)
        {
            // Reading material gives each renderer its own material instance, so the shader change
            // does not touch the shared asset.
            childRenderer.material.shader = shader;
        }

        MonoBehaviour[] scripts = target.GetComponentsInChildren<MonoBehaviour>();
        foreach (MonoBehaviour script in scripts)
        {
            Object.Destroy(script);
        }
    }

    public override void LogicEventHandler(Dictionary<string, object> logicEvent)
    {
        // Events with no Type, or with a Type other than Action or Notification, are ignored.
        if (logicEvent.ContainsKey("Type"))
        {
            string type = (string)logicEvent["Type"];

            switch (type)
            {
                case "Action":
                    HandleAction(logicEvent);
                    break;

                case "Notification":
                    HandleNotification(logicEvent);
                    break;
            }
        }
    }

    private void HandleAction(Dictionary<string, object> logicEvent)
    {
        // Assumes the event has a string Action entry; a missing key throws.
        string action = (string)logicEvent["Action"];

        if (action == "Enter")
        {
            Enter();
        }
    }

    private void HandleNotification(Dictionary<string, object> logicEvent)
    {
        string notification = (string)logicEvent["Notification"];

        switch (notification)
        {
            case "Target":
                HandleTarget(logicEvent);
                break;
        }
    }

    private void HandleTarget(Dictionary<string, object> logicEvent)
    {
        GameObject target = (GameObject)logicEvent["Target"];
        // Target notifications are ignored until Enter has built the copy. Looking at one of the
        // controller's bounding objects stops every selection.
        if (copy != null)
        {
            MeshSelectorController controller = this.gameObject.transform.parent.gameObject.GetComponent<MeshSelectorController>();
            // The isSelecting check stops a repeated Target from starting a second coroutine while
            // one is already running.
            if (target == this.gameObject && !isSelecting)
            {
                controller.stopSelectingAllOthers(this.gameObject.name);
                isSelecting = true;
                StartCoroutine("ProcessSelecting", logicEvent);
            }
            else if (controller.boundingObjects.Contains(target))
            {
                controller.stopSelectingAllFireflies();
            }
        }
    }

    private void Selected(Dictionary<string, object> logicEvent)
    {
        // Clearing isSelecting lets a later stare start again after this object is unselected.
        selected = true;
        isSelecting = false;

        this.gameObject.transform.parent.gameObject.GetComponent<MeshSelectorController>().unselectAllOtherFireflies(this.gameObject.name);

        Dictionary<string, object> notification = new Dictionary<string, object>();
        notification["Type"] = "Notification";
        notification["Notification"] = "Selected";
        notification["Selected"] = this.gameObject;
        AsyncRaiseLogicEvent(notification);
    }

    /// <summary>
    /// Runs once per frame until selected. When the timer reaches 100, Selected sets selected to
    /// true, so the loop exits after this yield.
    /// </summary>
    IEnumerator ProcessSelecting(Dictionary<string, object> logicEvent)
    {
        while (!selected)
        {
            // Real time: 25 per second reaches 100 after four seconds of staring.
            selectionTimer += 25 * Time.unscaledDeltaTime;
            stareProgressBar.fillPercent = selectionTimer;
            if (selectionTimer >= 100f)
            {
                copy.SetActive(true);
                Selected(logicEvent);
            }
            yield return new WaitForEndOfFrame();
        }
    }
}
