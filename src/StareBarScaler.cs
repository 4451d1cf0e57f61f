/*
 * Drives a progress bar built from child 0 (the bar), child 1 (the fill) and an optional child 2
 * (a sparkle particle). Callers set fillPercent. Each frame, UpdateFillPercent clamps it to 0 to
 * 100 and moves the shown currentFillPercent toward it by at most 5 points. While that value is
 * moving, adjustFillBar rescales the fill and slides it along the bar's rotated axis. The sparkle
 * pulses when the target reaches 99 and rearms below 90. setFullImmediately and
 * setEmptyImmediately jump the bar, and holdBarAtFull also locks it at 100.
 */
using UnityEngine;

public class StareBarScaler : MonoBehaviour
{
    public bool alwaysVisible; // set to true in inspector if bar should be always visible

    private GameObject progressBarBar;
    private GameObject progressBarFill;
    private GameObject sparkleParticle;

    private bool visible;
    private bool holdAtFull = false;
    private bool sparklesAlreadyTriggered = false;

    public bool Visible {  
        get { return visible; }
        set {
            visible = value;
            progressBarBar.GetComponent<Renderer>().enabled = value;
            progressBarFill.GetComponent<Renderer>().enabled = value;
        }
    }

    public float fillPercent;
    private float currentFillPercent = 1;
    private float maxWidth = 0.67f;

    private float xOrigin;
    private float yOrigin;
    private float zOrigin;
    private float xScale;
    private float yScale;
    private float zScale;

    private float diagonalWidth;
    private bool fillPercentUpdating;

    private float rotationY;

    // Use this for initialization
    void Start()
    {
        foreach (Transform child in this.transform)
        {
            int siblingIndex = child.GetSiblingIndex();

            switch (siblingIndex)
            {
                case 0:
                    progressBarBar = gameObject.transform.GetChild(0).gameObject;
                    break;
                case 1:
                    progressBarFill = gameObject.transform.GetChild(1).gameObject;
                    break;
                case 2:
                    sparkleParticle = gameObject.transform.GetChild(2).gameObject;
                    break;
                default:
                    break;
            }
        }

        rotationY = transform.rotation.eulerAngles.y;

        // Takes the half-diagonal of the bar's collider in the x-z plane, scaled by 81/85.
        // Example: extents 0.3 and 0.4 give 0.5, which becomes about 0.476.
        diagonalWidth = Mathf.Sqrt(Mathf.Pow(progressBarBar.GetComponent<Collider>().bounds.extents.x, 2) + Mathf.Pow(progressBarBar.GetComponent<Collider>().bounds.extents.z, 2)) * 81 / 85; //the bar has a fixed length but the size of the object is larger than the bar because of the base
        setOrigin();
        
        // A target under 90 starts the bar hidden unless alwaysVisible is set, which overrides the
        // visibility that setOrigin just applied.
        if (fillPercent < 90)
        {
            Visible = alwaysVisible;
        }

        if (progressBarBar != null)
        {
            // Render queue 4000 is Unity's overlay range, so the bar draws after regular geometry,
            // and the sparkle at 4005 draws after the bar.
            progressBarBar.GetComponent<Renderer>().material.renderQueue = 4000;
        }
        if (progressBarFill != null)
        {
            progressBarFill.GetComponent<Renderer>().material.renderQueue = 4000;
        }
        if (sparkleParticle != null)
        {
            sparkleParticle.GetComponent<ParticleSystem>().GetComponent<Renderer>().material.renderQueue = 4005;
        }
    }

    // Update is called once per frame
    void Update()
    {

        UpdateFillPercent();

        if (fillPercentUpdating)
        {
            adjustFillBar();
        }
    }


    /// <summary>
    /// The origin is the bar's position shifted by diagonalWidth along its rotated x axis, and
    /// adjustFillBar moves the fill back from there by the filled fraction. Example: rotation 0 and
    /// 50% puts the fill half a diagonal from the bar's position in x. Call this again after the
    /// bar moves or turns.
    /// </summary>
    public void setOrigin()
    {
        rotationY = transform.rotation.eulerAngles.y;
        
        xOrigin = progressBarBar.transform.position.x + Mathf.Cos(Mathf.Deg2Rad * rotationY) * diagonalWidth;
        yOrigin = progressBarBar.transform.position.y;
        zOrigin = progressBarBar.transform.position.z - Mathf.Sin(Mathf.Deg2Rad * rotationY) * diagonalWidth;
        xScale = Mathf.Cos(Mathf.Deg2Rad * rotationY);
        zScale = Mathf.Sin(Mathf.Deg2Rad * rotationY);

        adjustFillBar();
    }

    private void UpdateFillPercent()
    {
        if (fillPercent > 100)
        {
            fillPercent = 100;
        }
        if (fillPercent < 0)
        {
            fillPercent = 0;
        }
        if (fillPercent == currentFillPercent)
        {
            return;
        }
        // Once the bar is held at full, any new target is overwritten with 100.
        if (holdAtFull)
        {
            fillPercent = currentFillPercent = 100;
            return;
        }

        fillPercentUpdating = true;

        // Example: showing 20 with a target of 33 moves to 25, then 30, then 33 on the third
        // frame.
        if (Mathf.Abs(fillPercent - currentFillPercent) <= 5)
        {
            currentFillPercent = fillPercent;
        }
        else if (currentFillPercent < fillPercent)
        {
            currentFillPercent += 5;
        }
        else
        {
            currentFillPercent -= 5;
        }
    }

    private void adjustFillBar()
    {
        Visible = currentFillPercent > 0 || alwaysVisible;

        Vector3 localScale = progressBarFill.transform.localScale;
        // The width grows linearly up to maxWidth at 100%, so 50% gives 0.335.
        localScale.x = (currentFillPercent / 100f) * maxWidth;
        progressBarFill.transform.localScale = localScale;

        Vector3 position = new Vector3(xOrigin, yOrigin, zOrigin);
        position.x = xOrigin - xScale * ((currentFillPercent / 100f) * diagonalWidth);
        position.z = zOrigin + zScale * ((currentFillPercent / 100f) * diagonalWidth);
        
        progressBarFill.transform.position = position;

        // Updates stop once the shown value reaches the target. The immediate setters set the flag
        // so their jump is drawn on the next frame.
        if (fillPercent == currentFillPercent)
        {
            fillPercentUpdating = false;
        }

        // The pulse rearms only after the target drops below 90, so hovering near 99 pulses once.
        if (sparklesAlreadyTriggered && fillPercent < 90 && sparkleParticle != null)
        {
            sparklesAlreadyTriggered = false;
        }

        if (sparkleParticle != null && fillPercent >= 99 && !sparklesAlreadyTriggered)
        {
            sparkleParticle.GetComponent<Animator>().SetTrigger(Animator.StringToHash("trigger_pulse"));
            sparklesAlreadyTriggered = true;
        }
    }

    public void setFullImmediately()
    {
        fillPercent = currentFillPercent = 100;
        // The null checks allow a call before Start has looked up the children.
        if (progressBarBar != null)
            progressBarBar.GetComponent<Renderer>().enabled = true;
        if (progressBarFill != null)
            progressBarFill.GetComponent<Renderer>().enabled = true;
        fillPercentUpdating = true;
    }

    public void holdBarAtFull()
    {
        setFullImmediately();
        holdAtFull = true;
    }

    public void setEmptyImmediately()
    {
        fillPercent = currentFillPercent = 0;
        fillPercentUpdating = true;
    }
}
