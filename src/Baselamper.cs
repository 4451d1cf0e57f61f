/*
 * Base for the flying player. Subclasses supply MoveLamper, and this class sorts every hit into an
 * obstacle, a power-up or a collectable, while also keeping the score, timed power-ups, speed
 * boost and camera distance. Hits arrive from the sphere cast in CheckCollision, from child
 * ColliderScript subscriptions and from OnCollisionEnter, and all of them end in
 * HandleHitTransform. An obstacle either kills the player through Die or is crushed for a bounty,
 * depending on its type and the active power-ups. Completing a combo of collectables raises the
 * score multiplier and starts a shielded speed boost, which Update decays along a curve while
 * pulling the camera closer. Init must run before any hit or Update, because it resolves the
 * particle holders, shield, GameManager and default follow distance they use.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using AM;
using DL;
using UnityEngine;

public abstract class Baselamper : ILamper
{
    /*
     * Score calculation stuff
     */
    private const float multiplierDistance = 2f;
    private const float bonusSingleCollectable = .01f;
    private const float bonusComboCollectable = .05f;
    /// <summary>
    /// Score multiplier from collectables. It starts at 1 and only grows, by bonusSingleCollectable
    /// per combo item and by bonusComboCollectable per completed combo.
    /// </summary>
    private float multiplierCollectable = 1;

    /*
     * Movement stuff
     */
    public float MaxSpeed = 20f;
    public float MaxVerticle = 10f;
    public float MaxHorizontal = 10f;
    public Vector3 MoveDistance = Vector3.zero;
    public Vector3 LamperSteering = Vector3.zero;
    public float forwardSpeed = 10f;

    /*
     * Speedboost stuff
     */
    public float speedBoost = 0;

    public float SpeedBoostInitialBoost = 10f;
    public float SpeedBoostDuration = 10f;
    public float SpeedBoostFOVModifier = .9f;
    public float SpeedBoostDampening = .3f;
    public float SpeedBoostCameraDistanceModifier = 1.4f;

    /// <summary>
    /// Seconds left on the current speed boost; Update counts it down and clamps it at 0.
    /// </summary>
    private float SpeedBoostDurationLeft;
    /// <summary>
    /// Boost value at the moment the last combo completed. Update scales it by
    /// SpeedBoostDegrationCurve and uses it as the 100% point for the camera pull.
    /// </summary>
    private float InitialSpeedBoost;
    public AnimationCurve SpeedBoostDegrationCurve;
    public GameObject SpawnOnDeath;
    public bool showGizmos = true;

    protected float SpeedBoost
    {
        get{
            return speedBoost;
        }

        set{
            speedBoost = value;
        }
    }

    public float ForwardSpeed
    {
        get
        {
            // Effective speed for movement code: the base forward speed plus whatever boost Update
            // computed this frame.
            return (forwardSpeed + SpeedBoost);
        }
        set
        {
            forwardSpeed = value;
        }
    }

    /*
     * Collision stuff
     */
    //The minimum distance from a wall the Lamper should stop
    public float WallAvoidanceDistance = 0.5f;
    /// <summary>
    /// Set while a combo speed boost runs; HandleObstacle ignores every obstacle while it is true.
    /// </summary>
    public bool invincibility;

    public float HitRadius; //The exterior boundry of the LAMPER
    public Vector3 HitOffset;

    /*
     * Particle stuff
     */
    public GameObject ParticleSystemsHolder;
    GameObject SoftPowerUpParticleSystemHolder;
    GameObject HardPowerUpParticleSystemHolder;
    GameObject lamperShield;
    
    
    // Power Up Stuff
    public float SoftPowerUpDuration = 10f;

    public float HardPowerUpDuration = 10f;

    /*
     * Sound attributes.
     */
    public AudioClip powerUp;
    public AudioClip powerDown;
    public AudioClip deathSound;

    /*
     * Camera Follow stuff
     */
    public GameObject CameraHolder;

    /// <summary>
    /// Resolves the ICamera component from CameraHolder on first use and caches it, so CameraHolder
    /// must be assigned before Init reads followDistance.
    /// </summary>
    protected ICamera Camera{
        get{
            if (camera == null) {
                camera = CameraHolder.GetComponent<ICamera> ();
            }
            
            return camera;
        }
    }

    //ColliderStuff
    private ICamera camera;
    private ColliderScript[] childColliderScripts;

    /// <summary>
    /// Countdown coroutine that SetPowerUp starts; it receives the particle holder to switch off
    /// when time runs out.
    /// </summary>
    delegate IEnumerator PowerUp (GameObject particleSystemHolder);

    protected GameManager GM;

    //internal local store
    private float bonusBounty;
    /// <summary>
    /// Follow distance captured in Init; Update eases back to it whenever no boost is active.
    /// </summary>
    private float DefaultFollowDistance;
    private Transform lamperTransform;
    private float defaultcamdistance;
    
    // Exposed Score attributes.
    public float distanceTraveled;

    public float rawMultiplierCollectable{
        get{
            return multiplierCollectable;
        }
    }

    /// <summary>
    /// Example: distanceTraveled 100 with a multiplier of 1.15 gives ScoreDistance 200 and
    /// ScoreFinal 230.
    /// </summary>
    public float ScoreFinal {
        get{
            return ScoreDistance * multiplierCollectable;
        }
    }

    public float ScoreDistance {
        get {
            return distanceTraveled * multiplierDistance;
        }
    }

    private int collectedCollectables;

    private bool hardPowerUp;

    public bool HardPowerUp {
        get {
            return hardPowerUp;
        }
        set {
            // Going through SetPowerUp restarts the countdown on each pickup, so a second pickup
            // resets the full duration rather than adding to it.
            SetPowerUp (value, ref hardPowerUpCountDown, CountdownHardPowerUp, out hardPowerUp, HardPowerUpParticleSystemHolder);
        }
    }

    private bool softPowerUp;

    public bool SoftPowerUp {
        get {
            return softPowerUp;
        }
        set {
            SetPowerUp (value, ref softPowerUpCountDown, CountdownSoftPowerUp, out softPowerUp, SoftPowerUpParticleSystemHolder);
        }
    }

    int SoftPowerUpCollected;
    int HardPowerUpCollected;

    //ReadOnly members
    public float SoftPowerUpTimeLeftReadOnly;
    public float HardPowerUpTimeLeftReadOnly;
    
    protected Vector3 CurrentPosition {
        get {
            return LamperTransform.position;
        }
    }

    protected Transform LamperTransform {
        get {
            if (lamperTransform == null) {
                lamperTransform = transform;
            }

            return lamperTransform;
        }
    }

    private IEnumerator hardPowerUpCountDown;
    private IEnumerator softPowerUpCountDown;

    /// <summary>
    /// Sets the flag, stops any running countdown and starts a fresh one only when activating;
    /// deactivating just stops the timer and hides the effect. The particle holder must already
    /// have been found by Init, or the SetActive call throws.
    /// </summary>
    void SetPowerUp(bool active, ref IEnumerator countDown, PowerUp powerUp, out bool result, GameObject particleSystemHolder){
        result = active;

        if (countDown != null) {
            StopCoroutine (countDown);
        }

        if (active) {
            countDown = powerUp (particleSystemHolder);
            StartCoroutine (countDown);
        }

        particleSystemHolder.SetActive (result);
    }

    /// <summary>
    /// Waits one second before each tick and publishes the seconds left before decrementing. With a
    /// duration of 10 the read-only value shows 10, 9 … 1 and the power-up ends after about 10
    /// seconds; a duration of 2.5 ticks 2.5, 1.5, 0.5 and ends after 3. The read-only value keeps
    /// its last tick afterwards.
    /// </summary>
    private IEnumerator CountdownHardPowerUp(GameObject particleSystemHolder){
        float secondsLeft = HardPowerUpDuration;

        while (secondsLeft > 0) {
            yield return new WaitForSeconds(1);
            HardPowerUpTimeLeftReadOnly = secondsLeft;
            secondsLeft--;
        }

        // Writes the backing field directly, so ending the power-up does not go back through
        // SetPowerUp and stop this same coroutine.
        hardPowerUp = false;
        particleSystemHolder.SetActive (false);
    }

    /// <summary>
    /// Same timing as CountdownHardPowerUp, using SoftPowerUpDuration and
    /// SoftPowerUpTimeLeftReadOnly.
    /// </summary>
    private IEnumerator CountdownSoftPowerUp(GameObject particleSystemHolder){
        float secondsLeft = SoftPowerUpDuration;

        while (secondsLeft > 0) {
            yield return new WaitForSeconds(1);
            SoftPowerUpTimeLeftReadOnly = secondsLeft;
            secondsLeft--;
        }

        softPowerUp = false;
        particleSystemHolder.SetActive (false);
    }
    
    void Start()
    {
        Init();
    }

    protected virtual void Init()
    {
        SoftPowerUpParticleSystemHolder = ChildcareHelper.FindChild(ParticleSystemsHolder, "SoftPowerUpParticleSystemHolder");
        HardPowerUpParticleSystemHolder = ChildcareHelper.FindChild(ParticleSystemsHolder, "HardPowerUpParticleSystemHolder");
        lamperShield = ChildcareHelper.ReturnFirstTaggedChildren(gameObject, "Shield");

        GetComponent<Animator>().SetTrigger("fly");

        collectedCollectables = 0;
        GM = GameManager.instance;
        
        // Every child ColliderScript feeds HandleHitTransform, so hits on child colliders follow
        // the same obstacle, power-up, collectable order as cast and collision hits.
        childColliderScripts = GetComponentsInChildren<ColliderScript>();
        for (int i = 0, length = childColliderScripts.Length; i < length; i++) {
            ColliderScript cs = childColliderScripts [i];
            cs.Subscribe(HandleHitTransform);
        }
        
        DefaultFollowDistance = Camera.followDistance;
    }

    public abstract void MoveLamper();
    
    /// <summary>
    /// Records the GameManager's distance as the score, clears the boost field, and plays the death
    /// animation and sound. Clearing isAlive stops Update from calling MoveLamper.
    /// </summary>
    public virtual void Die()
    {
        // Store the score.
        ScoreManager.instance.InsertScore (GameManager.instance.distance);

        // Kill the player
        speedBoost = 0;
        GetComponent<Animator>().SetTrigger("death");
        GetComponent<AudioSource>().PlayOneShot(deathSound, 1f);
        GameManager.instance.isAlive = false;
    }

    protected virtual void CheckCollision()
    {
        Vector3 position = CurrentPosition;
        // The sphere sweeps from the current position along this frame's movement plus steering,
        // for the full length of that vector, so objects the player would pass through this frame
        // are caught before it moves.
        Vector3 delta = (MoveDistance + LamperSteering);
        float distance = Vector3.Distance(position + delta, position);
        
        // The mask contains only the layer named IgnorePhysics, so only colliders on that layer
        // are reported.
        int ignorePhysicsLayerMask = 1 << LayerMask.NameToLayer ("IgnorePhysics");
        RaycastHit[] hits = Physics.SphereCastAll (position, HitRadius, delta.normalized, distance, ignorePhysicsLayerMask);
        HandleHit (hits);
    }

    protected virtual void HandleHit(RaycastHit[] hits)
    {
        for (int i = 0, length = hits.Length; i < length; i++) {
            RaycastHit hit = hits [i];
            Transform hitTransform = hit.transform;
            HandleHitTransform (hitTransform);
        }
    }

    protected virtual void HandleHitTransform(Transform hitTransform){
        // Short-circuit order matters. A transform handled as an obstacle is never checked as a
        // power-up or collectable, and a power-up tag stops the collectable check. With
        // invincibility on, HandleObstacle returns false and the hit falls through to the other
        // two.
        bool handled = HandleObstacle(hitTransform) || HandlePowerUp(hitTransform) || HandleCollectable (hitTransform);
    }
    
    protected virtual bool HandleCollectable(Transform hitTransform){
        AbstractItem item = hitTransform.GetComponent<AbstractItem> ();
        
        if (item != null) {
            Collect (item);
            // This count is what the death report carries as items picked up.
            collectedCollectables++;
            return true;
        }

        return false;
    }

    protected virtual bool HandlePowerUp(Transform hitTransform){
        // Power-ups are recognised by tag alone; any other tag returns false.
        bool hit = true;

        switch (hitTransform.tag) {
        case "SoftPowerUp":
            SoftPowerUp = true;
            SoftPowerUpCollected++;
            break;
        case "HardPowerUp":
            HardPowerUp = true;
            HardPowerUpCollected++;
            break;
        default:
            hit = false;
            break;
        }

        return hit;
    }

    protected virtual bool HandleObstacle(Transform hitTransform){
        if (invincibility) {
            return false;
        }

        // Looked up in parents, so a hit on any child collider of the obstacle counts.
        Obstacle obstacle = hitTransform.GetComponentInParent<Obstacle> ();
        if (obstacle != null) {
            bool die = false;

            switch (obstacle.Type) {
            case ObstacleType.Fixed:
                die = HandleFixedObstacle(obstacle);
                break;
            case ObstacleType.Hard:
                die = HandleHardObstacle(obstacle);
                break;
            case ObstacleType.Soft:
                die = HandleSoftObstacle(obstacle);
                break;
            case ObstacleType.Spider:
                die = HandleSpiderObstacle(obstacle);
                break;
            }

            // On death, a Web-tagged hit also marks the player as caught and lets the web catch
            // this object. The cause and power-up totals are reported before Die runs.
            if (die) {
                if(hitTransform.tag == "Web")
                {
                    GameManager.instance.caughtInWeb = true;
                    hitTransform.GetComponentInParent<Web>().Catch(this.gameObject);
                }
                ReportPlayerDeath (hitTransform.name);
                ReportPowerUp("Soft", SoftPowerUpCollected);
                ReportPowerUp("Hard", HardPowerUpCollected);
                Die ();
            } else {
                // Surviving an obstacle crushes it instead.
                Crush (obstacle);
            }

            return true;
        }
        return false;
    }

    private void ReportPowerUp(string type, int quantity)
    {
        AnalysisEvent design = new AnalysisEvent ("PowerUp");
        design.AddLayer (type);
        design.Value = quantity;
        AnalysisManager.ReportDesign (design);
    }

    private void ReportPlayerDeath(string cause){
        AnalysisEvent design = new AnalysisEvent ("KilledBy");
        design.AddLayer (cause);
        // Packs ScoreDistance into x and the collected item count into y of the event location.
        design.Location = new Vector3(ScoreDistance, collectedCollectables);
        AnalysisManager.ReportDesign (design);
    }

    protected virtual bool HandleFixedObstacle(Obstacle obstacle){
        return true;
    }

    protected virtual bool HandleHardObstacle(Obstacle obstacle){
        return !HardPowerUp;
    }

    protected virtual bool HandleSoftObstacle(Obstacle obstacle){
        return !SoftPowerUp;
    }

    /// <summary>
    /// A spider kills unless both power-ups are active at once.
    /// </summary>
    protected virtual bool HandleSpiderObstacle(Obstacle obstacle){
        return (!HardPowerUp || !SoftPowerUp);
    }

    private void Crush (Obstacle obstacle){
        // The crushed flag makes the animation, sound and bounty apply once per obstacle.
        if (!obstacle.crushed) {
            Animator[] animators = obstacle.GetComponentsInParent<Animator>();
            
            for (int length = animators.Length, j = 0; j < length; j++) {
                Animator animator = animators[j];
                animator.logWarnings = false;

                if(animator != null){
                    animator.SetTrigger("Crush");
                }
            }
            
            DeLogger.Debug("Crushed " + obstacle.name);

            // Crush sound.
            GetComponent<AudioSource>().PlayOneShot(obstacle[Obstacle.CrushSoundKey]);

            bonusBounty += obstacle.Bounty;
            obstacle.crushed = true;
        }
    }
    
    /// <summary>
    /// Each collect that reports a Combo key adds .01 to the multiplier, and reaching ComboLimit
    /// adds .05 more and starts the boost. Example: a 10-item combo with limit 10 takes the
    /// multiplier from 1 to 1.15. When Combo is present, ComboLimit must be too, and both must be
    /// boxed ints, or the lookup and casts throw.
    /// </summary>
    protected virtual Dictionary<string,object> Collect (AbstractItem item){
        Dictionary<string,object> infoAboutCombo = item.Collect(gameObject);
        
        if (infoAboutCombo != null && infoAboutCombo.ContainsKey ("Combo")) {
            multiplierCollectable += bonusSingleCollectable;
            
            int combo = (int)infoAboutCombo["Combo"];
            int comboLimit = (int)infoAboutCombo["ComboLimit"];

            if(combo == comboLimit)
            {
                // Give speedboost to the Lamper
                multiplierCollectable += bonusComboCollectable;
                // Adds to any leftover boost and records the sum as the new 100% value; the shield
                // and invincibility last until Update runs the timer out.
                SpeedBoost += SpeedBoostInitialBoost;
                InitialSpeedBoost = SpeedBoost;
                SpeedBoostDurationLeft = SpeedBoostDuration;
                invincibility = true;
                lamperShield.SetActive(true);
                GetComponent<AudioSource>().PlayOneShot(powerUp);
            }
        }
        
        return infoAboutCombo;
    }
    
    void OnCollisionEnter(Collision other)
    {
        HandleHitTransform (other.transform);
    }
    
    void Update () {
        if (GM.isAlive) {
            MoveLamper ();
        }

        // Computed from the time left before this frame's decrement. On the first Update after a
        // combo completes, the time left equals the full duration, so this is 0 and SpeedBoost is
        // set to 0 for that frame. With duration 10 and 6 seconds left it is 0.4, so SpeedBoost
        // becomes InitialSpeedBoost times the curve at 0.4. Once the timer sits at 0 this stays at
        // 1, so SpeedBoost holds at InitialSpeedBoost times the curve's value at 1.
        float speedBoostCompletionPercent = (SpeedBoostDuration - SpeedBoostDurationLeft) / SpeedBoostDuration;
        SpeedBoostDurationLeft -= Time.deltaTime;

        // Take care of speed boost
        if (SpeedBoostDurationLeft < 0) {
            SpeedBoostDurationLeft = 0;

            // Only the first frame past expiry turns the shield off and plays the power-down
            // sound, since invincibility is cleared here.
            if(invincibility)
            {
                invincibility = false;
                lamperShield.SetActive(false);
                GetComponent<AudioSource>().PlayOneShot(powerDown);
            }
        }

        if (speedBoostCompletionPercent > 0) {
            SpeedBoost = InitialSpeedBoost * SpeedBoostDegrationCurve.Evaluate (speedBoostCompletionPercent);
        } else {
            SpeedBoost = 0;
        }

        // Each frame moves a SpeedBoostDampening share of the remaining gap toward the target.
        // Example: default 5, modifier 1.4 and full boost give a target of 3.6, so from 5 the next
        // value is 4.58.
        if (SpeedBoost > 0) {
            float pct = SpeedBoost / InitialSpeedBoost;
            Camera.followDistance = Mathf.Lerp (Camera.followDistance, DefaultFollowDistance - (SpeedBoostCameraDistanceModifier * pct), SpeedBoostDampening);
        } else {
            Camera.followDistance = Mathf.Lerp (Camera.followDistance, DefaultFollowDistance, SpeedBoostDampening);
        }
    }
}
