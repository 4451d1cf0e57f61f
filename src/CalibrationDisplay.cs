/*
 * Waits for the device to be held still for five seconds of real time while a TextMesh counts down
 * from 5. When the count reaches zero, it marks GameManager as calibrated and hides its own
 * GameObject. Each frame, Update reads the normalized accelerometer x and y, decides whether the
 * latest step counts as still, and then either adds to stableTimer or zeroes it. The remaining
 * whole seconds go through CountdownVal, whose setter refreshes the text. Start calls reset once.
 */
using UnityEngine;

public class CalibrationDisplay : MonoBehaviour {


    int prevCountdownVal = 6;
    int countdownVal = 5;
    public TextMesh numberMesh;
    float xAccel;
    float lastXAccel;
    float lastStableXAccel;
    float moveThreshold = 0.05f;
    float driftThreshold = 0.1f;

    float yAccel;
    float lastYAccel;
    float lastStableYAccel;

    float stableTimer;
    float stableStartTime;

    public int CountdownVal
    {
        get
        {
            return countdownVal;
        }
        set
        {
            
            countdownVal = value;
            // prevCountdownVal is only ever set to 6, and the countdown stays below that, so
            // updateCountdown runs on every assignment, which means once per frame from Update.
            if (countdownVal != prevCountdownVal)
            {
                updateCountdown();
            }
        }
    }
    void Start () {
        reset();
	}

    public void reset()
    {
        prevCountdownVal = 6;
        stableTimer = stableStartTime = 0;
        CountdownVal = 5;
    }
        
	// Update is called once per frame
	void Update () {
        bool didStabilize = true;
        lastXAccel = xAccel;
        lastYAccel = yAccel;
        xAccel = Input.acceleration.normalized.x;
        yAccel = Input.acceleration.normalized.y;

        if (Mathf.Abs(lastXAccel - xAccel) > moveThreshold)
        {
            lastStableXAccel = xAccel;
            didStabilize = false;
        }

        if (Mathf.Abs(lastYAccel - yAccel) > moveThreshold)
        {
            lastStableYAccel = yAccel;
            didStabilize = false;
        }


        // Compares the last step with the distance from the anchor that was set at the last large
        // move. Example: anchor 0.2, last 0.31, now 0.35 gives |0.04 - 0.15| = 0.11, which is over
        // 0.1, so slow drift counts as movement.
        if (Mathf.Abs(Mathf.Abs(xAccel - lastXAccel) - Mathf.Abs(xAccel - lastStableXAccel)) > driftThreshold)
        {
            didStabilize = false;
        }

        if (Mathf.Abs(Mathf.Abs(yAccel - lastYAccel) - Mathf.Abs(yAccel - lastStableYAccel)) > driftThreshold)
        {
            didStabilize = false;
        }






        if (didStabilize == true)
        {
            // Real seconds, so the countdown ignores game slow-down and a pause.
            stableTimer += stableStartTime + Time.unscaledDeltaTime;
        }
        else
        {
            stableTimer = stableStartTime = 0;
        }
        
        // Example: stableTimer 3.4 gives 5 - 3 = 2, and any value from 5.0 up to under 6.0 gives
        // 0, which ends the calibration.
        CountdownVal = 5 - Mathf.FloorToInt(stableTimer);
    }

    void updateCountdown()
    {
        if (CountdownVal == 0)
        {
            GameManager.instance.calibrated = true;
            gameObject.SetActive(false);
        }
        else
        {
            numberMesh.text = "" + CountdownVal;
        }
    }
}
