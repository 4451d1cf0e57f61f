/*
 * A scroll object that reacts to "Target" notifications. When it is the target it unrolls, and
 * when another object is targeted it rolls back. Unrolling plays a sound, sets the animator's
 * "open" flag, eases the scroll toward MoveToOffset, snaps it there, and fades in its text.
 * Rolling clears the flag, fades the text out, and eases the scroll back to where it started. The
 * running coroutines share isUnRolled and fadingOut, so starting the opposite motion stops the
 * current one within a frame.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class HighScoreScroll : LogicListener
{
    /// <summary>
    /// This starts true, matching the text being made fully transparent in Start, so no fade-in
    /// runs until an unroll sets it false.
    /// </summary>
    private bool fadingOut = true;
    private bool isUnRolled;
    private bool isCoroutineActive;
    public AudioClip UnrollSound;
    private Animator animator;
    private TextMesh[] text;
    private string triggerName = "open";
    /// <summary>
    /// This is used as an absolute world position, not an offset from the start position.
    /// </summary>
    public Vector3 MoveToOffset;
    private Quaternion StartRotation;
    /// <summary>
    /// The same x and y Euler angles as the start, with the z tilt set to zero.
    /// </summary>
    private Quaternion ToRotation;
    private Vector3 StartPosition;

    public override void LogicEventHandler(Dictionary<string, object> logicEvent)
    {
        if (logicEvent.ContainsKey("Type"))
        {
            string type = (string)logicEvent["Type"];
            switch (type)
            {
                case "Notification":
                    HandleNotification(logicEvent);
                    break;
            }
        }
    }

    private void HandleNotification(Dictionary<string, object> logicEvent)
    {
        string notification = (string)logicEvent["Notification"];

        switch (notification)
        {
            case "Target":
                HandleSelect(logicEvent);
                break;
        }
    }

    private void HandleSelect(Dictionary<string, object> logicEvent)
    {
        GameObject selected = (GameObject)logicEvent["Target"];
        if (selected == gameObject)
        {
            // Unroll
            isUnRolled = true;
            // isUnRolled is set before the coroutine starts because Unroll quits as soon as it
            // sees it false after a frame.
            StartCoroutine(Unroll());
        }
        else
        {
            // Roll
            StartCoroutine(Roll());
            // Roll checks the flag only after its first yield, so clearing it here still takes
            // effect. Any running Unroll sees false on its next frame and stops.
            isUnRolled = false;
        }
    }

    void Start()
    {
        StartRotation = transform.rotation;
        ToRotation = Quaternion.Euler(transform.eulerAngles.x, transform.eulerAngles.y, 0);

        StartPosition = transform.position;

        animator = GetComponentInChildren<Animator>();
        // Every child TextMesh is hidden at startup by setting its colour to Color.clear, and the
        // fades then work only on alpha.
        text = GetComponentsInChildren<TextMesh>();
        foreach (TextMesh tMesh in text)
        {
            tMesh.color = Color.clear;
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetKey(KeyCode.A))
        {
            // This uses the Animator on this object itself rather than the child animator found in
            // Start.
            gameObject.GetComponent<Animator>().SetTrigger("openScroll");
        }
    }

    IEnumerator Unroll()
    {
        // Play unroll sound
        if (GetComponent<AudioSource>() != null)
        {
            GetComponent<AudioSource>().PlayOneShot(UnrollSound);
        }
        // Start unroll animation
        if (animator != null)
        {
            animator.SetBool("open", true); ;
        }
        // Clearing fadingOut before the move stops any fade-out coroutines left over from an
        // earlier roll.
        fadingOut = false;
        // Move to open position
        while (Vector3.Distance(transform.position, MoveToOffset) > 0.1f)
        {
            // Each frame the scroll covers 10% of the remaining distance. From 5 units away it
            // takes 38 frames to get within the 0.1 threshold, and then it snaps into place.
            transform.position = Vector3.Lerp(transform.position, MoveToOffset, 0.1f);
            transform.rotation = Quaternion.Lerp(transform.rotation, ToRotation, 0.1f);
            yield return null;

            if (isUnRolled == false)
            {
                isCoroutineActive = false;
                yield break;
            }
        }
        isUnRolled = true;
        transform.position = MoveToOffset;
        transform.rotation = ToRotation;
        isCoroutineActive = false;
        // Fade in text
        foreach (TextMesh tMesh in text)
        {
            // Fade-in starts only after arrival. A roll sets fadingOut true, which stops it.
            StartCoroutine(FadeInText(tMesh));
        }
    }

    IEnumerator Roll()
    {
        if (animator != null)
        {
            animator.SetBool("open", false);
        }
        // Setting this stops any fade-in still running from an unroll.
        fadingOut = true;
        foreach (TextMesh tMesh in text)
        {
            StartCoroutine(FadeOutText(tMesh));
        }
        // Go back to start position
        while (Vector3.Distance(transform.position, StartPosition) > 0.01f)
        {
            // The easing is the same, but the threshold is tighter at 0.01. From 5 units away that
            // takes 59 frames.
            transform.position = Vector3.Lerp(transform.position, StartPosition, 0.1f);
            transform.rotation = Quaternion.Lerp(transform.rotation, StartRotation, 0.1f);
            yield return null;
            if (isUnRolled == true)
            {
                isCoroutineActive = false;
                yield break;
            }
        }
        isUnRolled = false;
        transform.position = StartPosition;
        transform.rotation = StartRotation;
        isCoroutineActive = false;
    }

    IEnumerator FadeInText(TextMesh tMesh)
    {
        // The alpha rises by 0.01 per step with at least 0.01 s between steps. Going from 0 to 1
        // takes 100 steps, so at least one second.
        while (fadingOut == false && tMesh.color.a < 1)
        {
            Color color = tMesh.color;
            float alpha = Mathf.MoveTowards(color.a, 1, 0.01f);
            tMesh.color = new Color(color.r, color.g, color.b, alpha); ;
            yield return new WaitForSeconds(0.01f);
        }
    }

    IEnumerator FadeOutText(TextMesh tMesh)
    {
        while (fadingOut == true && tMesh.color.a > 0)
        {
            Color color = tMesh.color;
            // A step of 0.1 takes full opacity to zero in 10 steps, ten times faster than the
            // fade-in.
            float alpha = Mathf.MoveTowards(color.a, 0, 0.1f);
            tMesh.color = new Color(color.r, color.g, color.b, alpha); ;
            yield return new WaitForSeconds(0.01f);
        }
    }

    void OnDrawGizmos()
    {
        // In the editor this draws a cyan line from the scroll to its unroll target and a
        // 0.3-radius sphere at that target.
        Gizmos.color = new Color(0,1,1,0.5f);
        Gizmos.DrawLine(transform.position, MoveToOffset);
        Gizmos.DrawSphere(MoveToOffset, 0.3f);
    }
}
