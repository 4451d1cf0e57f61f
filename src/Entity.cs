/*
 * Drives a game object whose state lives in a Unity Animator, and turns that Animator's state and
 * transition changes into logic events. Initiate runs from Awake and requires two things: an
 * Animator on the object, and a fixed child tree. The tree is exactly one buffer_grp child holding
 * exactly one pivot_grp, whose children are anim_grp, parentanim_grp or static_grp groups; the
 * Animators of animation groups, including those under nested pivots, are collected. An Enter
 * action from logic sets InScene, which starts a coroutine that polls layer 0 each frame and fires
 * the start and complete events. Completed changes are reported, raised as logic events when
 * signalLogic is set, and cascaded as triggers to every collected child Animator.
 */
using UnityEngine;
using DL;
using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// 
/// Entity is the abstract type of all game objects that has a number of states and has logic business.
/// 
/// State Entity = Logical Entity = Entity, because we do not have any in 3D environment.
///     
/// A State is a mathematical object that has finite discrete states and transaction functions. A state machine requires a set of states and a subset of those states being the final state. 
/// The process begins at one state and one by one transit to another state through transactions within limitation of a branching factor (maximum number of transitions for a state although some say it's for the whole machine). 
/// The final state is countable and is either identified during the stating process or is identified on the fly.
/// 
/// i.e. http://www.geeksforgeeks.org/deterministic-finite-automata-introduction/
/// </summary>
/// 
public class Entity : LogicListener
{
    /// <summary>
    /// Receives an Animator hash: the state name hash on completion events, and the transition
    /// user-name hash on start events.
    /// </summary>
    public delegate void StateChangeEventHandler(int id);
    public enum StateEventType
    {
        Started, Ended
    }
    
    /// <summary>
    /// The Animator on this same game object; its layer 0 is polled as the entity's state, and
    /// Initiate throws if it is missing.
    /// </summary>
    protected Animator state = null;

    /// <summary>
    /// Animators of every animation group under the pivot, filled by PopulateAnimatorList; each
    /// completed state change is sent to all of them as a trigger.
    /// </summary>
    protected List<Animator> childAnimators;

    private Buffer buffer;

    private bool inScene = false;

    /// <summary>
    /// The running polling coroutine, kept so StartDetection can stop it before starting another.
    /// </summary>
    private IEnumerator detection;

    /// <summary>
    /// When false, RaiseLogicEvent drops state events, so reporting and cascading still happen but
    /// logic listeners are not told.
    /// </summary>
    public bool signalLogic = false;

    [Serializable]
    public struct KnownSignal
    {
        public string name;
        public string triggerName;
    }

    [Serializable]
    public struct KnownTransition
    {
        public string name;
        public string transitionName;
    }

    /// <summary>
    /// Inspector entries that extend the built-in name tables; each triggerName or transitionName
    /// is hashed, and a hash equal to one already present makes Dictionary.Add throw during
    /// Initiate.
    /// </summary>
    public KnownSignal[] AdditionalKnownSignals;
    public KnownTransition[] AdditionalKnownTransitions;

    /// <summary>
    /// Hash-to-name tables used only to name ids in reports and logic events; lookups fall back to
    /// the Unknown names rather than failing.
    /// </summary>
    protected Dictionary<int, string> knownSignals;
    protected Dictionary<int, string> knownTransitions;

    public const string StateTransitionCompleted = "Entity State Transtion Completed";
    public const string StateTransitionStarted = "Entity State Transition Started";

    protected const string EnterSignal = "Enter";
    /// <summary>
    /// State ids are hashed with the "Base Layer." prefix, unlike the transition ids below, which
    /// hash the bare transition name.
    /// </summary>
    protected readonly int EnterSignalId = Animator.StringToHash("Base Layer." + EnterSignal);

    protected const string ExitSignal = "Exit";
    protected readonly int ExitSignalId = Animator.StringToHash("Base Layer." + ExitSignal);

    protected const string StaticSignal = "Static";
    protected readonly int StaticSignalId = Animator.StringToHash("Base Layer." + StaticSignal);

    protected const string ToEnterSignal = "ToEnter";
    /// <summary>
    /// Transition ids hash the bare name because they are compared with
    /// AnimatorTransitionInfo.userNameHash, the hash of the name given to a transition.
    /// </summary>
    protected readonly int ToEnterSignalId = Animator.StringToHash(ToEnterSignal);

    protected const string ToExitSignal = "ToExit";
    protected readonly int ToExitSignalId = Animator.StringToHash(ToExitSignal);

    protected const string ToStaticSignal = "ToStatic";
    protected readonly int ToStaticSignalId = Animator.StringToHash(ToStaticSignal);

    /// <summary>
    /// Fallback names returned by the id-to-name lookups for hashes found in neither table.
    /// </summary>
    private const string UnknownTransition = "ToUnknown";
    private const string UnknownSignal = "Unknown";
    // END OF PROPERTIES.

    // SECTION OF DELEGATES

    public event StateChangeEventHandler StateTransitionCompleteEvent;
    public event StateChangeEventHandler StateTransitionStartEvent;

    // END OF SECTION OF DELEGATES // 

    // SECTION OF PROPERTIES
    //
    public bool InScene
    {
        get { return inScene; }
        // Only a false-to-true change starts polling. Setting false just clears the flag, and the
        // running loop ends on its next frame because it checks InScene; setting true while
        // already true does nothing.
        private set
        {
            if (value && inScene != value) {
                inScene = value;
                // StartCoroutine cannot run on an inactive object; OnEnable starts polling once it
                // is active.
                if (gameObject.activeInHierarchy) {
                    StartDetection();
                }
            } else {
                inScene = value;
            }
        }
    }

    // END OF SECTION OF PROPERTIES
    //  

    // SECTION OF UNITY MONOBEHAVIOUR METHODS

    // Start is called when Monobehaviour becomes active (not simply loaded in memory)
    private void Start()
    {
     
    }

    /// <summary>
    /// It is preferred to use Awake to put whatever inside Awake and keep Start only for initial the order of especial importance
    /// </summary>
    // Awake is called as soon as the owner GameObject is instantiated
    private void Awake()
    {
        // Initiate throws on a missing Logic object, a missing Animator or a malformed child tree,
        // so such an object fails when it is instantiated rather than when it enters.
        Initiate();
    }

    private void Update()
    {
    }

    // Deactivation stops the polling, so an entity still in scene polls again once active.
    private void OnEnable()
    {
        if (inScene) {
            StartDetection();
        }
    }

    // A loop left from an Exit in this frame is stopped, so only one loop polls.
    private void StartDetection()
    {
        if (detection != null) {
            StopCoroutine(detection);
        }
        detection = DetectStateChange();
        StartCoroutine(detection);
    }

    /// <summary>
    /// Only a message whose "Type" is "Action" and whose "Action" value is "Enter" has an effect,
    /// and it calls Enter. A missing key throws KeyNotFoundException, and a value that is not a
    /// string fails the cast.
    /// </summary>
    public override void LogicEventHandler(Dictionary<string, object> logicEvent)
    {
        string type = (string)logicEvent["Type"];

        switch (type)
        {
            case "Action":
                string action = (string)logicEvent[type];
                switch (action)
                {
                    case EnterSignal:
                        Enter();
                        break;
                    default:
                        break;
                }
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Instantiate is used to initiate the object (Entity) and return an instance of Entity itself which inside of scene.
    /// We generalize Instantiate as Init()
	/// </summary>
	public override void Initiate()
    {
        // The base chain finds the Logic object and subscribes LogicEventHandler to it, throwing
        // if no Logic is found, before any of the checks below run.
        base.Initiate();

        state = gameObject.GetComponent<Animator>();

        if (state == null) {
            throw new UnityException("Entity initiated with no State");
        }

        PopulateAnimatorList();

        // Handlers are attached before the name tables are built; the tables are read only when a
        // handler runs, which needs polling to have begun.
        InitiateStateChangeEvents();
        InitializeKnownSignals();
        InitializeKnownTransitions();
    }

    private void InitializeKnownSignals()
    {
        knownSignals = new Dictionary<int, string>();
        knownSignals.Add(EnterSignalId, EnterSignal);
        knownSignals.Add(ExitSignalId, ExitSignal);
        knownSignals.Add(StaticSignalId, StaticSignal);

        foreach (KnownSignal signal in AdditionalKnownSignals) {
            knownSignals.Add(Animator.StringToHash(signal.triggerName), signal.name);
        }
    }

    private void InitializeKnownTransitions()
    {
        knownTransitions = new Dictionary<int, string>();
        knownTransitions.Add(ToEnterSignalId, ToEnterSignal);
        knownTransitions.Add(ToExitSignalId, ToExitSignal);
        knownTransitions.Add(ToStaticSignalId, ToStaticSignal);

        foreach (KnownTransition transition in AdditionalKnownTransitions) {
            knownTransitions.Add(Animator.StringToHash(transition.transitionName), transition.name);
        }
    }


    private void PopulateAnimatorList()
    {
        // Exactly one first-level child is accepted, and it becomes the buffer; the Buffer and
        // Pivot constructors validate the rest of the tree and throw UnityException on any
        // deviation.
        List<GameObject> children = ChildcareHelper.ReturnFirstLevelOfChildren(gameObject);
        if (children.Count != 1) {
            throw new UnityException("Entity must have one child.");
        }
        buffer = new Buffer(children[0]);
        // Warnings are turned off on the entity's Animator and on every child Animator;
        // CascadeStateChange sets the same trigger hash on all children, whether or not their
        // controller defines it.
        state.logWarnings = false;

        childAnimators = buffer.GetAnimators();
        foreach (Animator animator in childAnimators) {
            animator.logWarnings = false;
        }
    }

    private void InitiateStateChangeEvents()
    {
        // Start handlers run in subscription order: logic event, then report. Completion handlers
        // run as report, then logic event, then the cascade to child Animators.
        StateTransitionStartEvent += RaiseStateChangeStartLogicEvent;
        StateTransitionStartEvent += ReportStateChangeStartEvent;

        StateTransitionCompleteEvent += ReportStateChangeEvent;
        StateTransitionCompleteEvent += RaiseStateChangeLogicEvent;
        StateTransitionCompleteEvent += CascadeStateChange;
    }

    protected virtual void RaiseStateChangeLogicEvent(int stateId)
    {
        string stateName = ConvertStateIdToName(stateId);
        // stateId is the hash from the polling loop; a hash missing from knownSignals is named
        // "Unknown" but is still sent with its id.
        RaiseLogicEvent(stateId, stateName, StateTransitionCompleted);
    }

    protected virtual void RaiseStateChangeStartLogicEvent(int transitionId)
    {
        string transitionName = ConvertTransitionIdToName(transitionId);
        RaiseLogicEvent(transitionId, transitionName, StateTransitionStarted);
    }   

    protected void RaiseLogicEvent(int id, string name, string type)
    {
        // The dictionary carries Type (one of the two StateTransition constants), StateId, the
        // Entity game object and StateName, and is passed straight on to logic.RaiseLogicEvent.
        if (signalLogic) {
            var dictionary = new Dictionary<string, object>();
            dictionary["Type"] = type;
            dictionary["StateId"] = id;
            dictionary["Entity"] = gameObject;
            dictionary["StateName"] = name;

            base.RaiseLogicEvent(dictionary);
        }
    }

    protected string ConvertStateIdToName(int stateId)
    {
        return ConvertIdToNameFromDictionary(stateId, UnknownSignal, knownSignals);
    }

    protected string ConvertTransitionIdToName(int transitionId)
    {
        return ConvertIdToNameFromDictionary(transitionId, UnknownTransition, knownTransitions);
    }

    /// <summary>
    /// Returns notFoundName instead of throwing when the id is absent; e.g. the hash of a state
    /// named in neither table yields "Unknown".
    /// </summary>
    protected string ConvertIdToNameFromDictionary(int id, string notFoundName, Dictionary<int, string> dictionary)
    {
        bool idFound = dictionary.ContainsKey(id);
        string nameFound = idFound ? dictionary[id] : notFoundName;
        return nameFound;
    }

    public void ReportStateChangeEvent(int id)
    {
        // For an entity named Door reaching its Enter state, this logs "Door changed state to
        // State( <hash>,Enter)".
        Report(name + " changed state to " + ToStringStateId(id));
    }

    public void ReportStateChangeStartEvent(int id)
    {
        Report(name + " started statechange: " + ToStringTransitionId(id));
    }

    private string ToStringStateId(int id)
    {
        return "State( " + id + "," + ConvertStateIdToName(id) + ")";
    }

    private string ToStringTransitionId(int id)
    {
        return "Transition( " + id + "," + ConvertTransitionIdToName(id) + ")";
    }

    /// <summary>
    /// Reads layer 0 once per frame while InScene is true. A start event fires only on the first
    /// frame a non-zero userNameHash appears, and the flag resets on the first frame without a
    /// named transition, so unnamed transitions (hash 0) never raise a start event.
    /// </summary>
    IEnumerator DetectStateChange()
    {
        bool transitionStarted = false;

        Report("Detecting StateChange for Entity: " + gameObject.name);
        
        // The starting state is saved without raising an event, so the state the entity is already
        // in is not reported as a change.
        AnimatorStateInfo currentStateInfo = state.GetCurrentAnimatorStateInfo(0);
        int savedStateId = currentStateInfo.nameHash;

        Report("Starting Id for Entity " + gameObject.name + " is " + ToStringStateId(savedStateId));

        // The loop ends on the first frame after InScene becomes false; StartDetection can also
        // stop it earlier.
        while (InScene) {
            currentStateInfo = state.GetCurrentAnimatorStateInfo(0);
            int currentStateId = currentStateInfo.nameHash;

            AnimatorTransitionInfo info = state.GetAnimatorTransitionInfo(0);
            if (info.userNameHash != 0) {
                if (!transitionStarted) {
                    StateTransitionStartEvent(info.userNameHash); 
                }
                transitionStarted = true;
            }else {
                transitionStarted = false;
            }
            
            // Example: the saved state is Static and the Animator now reports Exit, so completion
            // fires once with Exit's hash; on the next frame both match and it does not repeat.
            if (currentStateId != savedStateId) {
                if (StateTransitionCompleteEvent != null) {
                    StateTransitionCompleteEvent(currentStateId);
                }
            }
            savedStateId = currentStateId;
            yield return null;
        }

        yield return null;
    }

    /// <summary>
    /// The state hash is reused as a trigger parameter hash, so a child reacts only if it has a
    /// trigger whose name hashes to the same value as the new state.
    /// </summary>
    protected virtual void CascadeStateChange(int id)
    {
        Report(@"Cascading " + id);
        foreach (Animator child in childAnimators) {
            child.SetTrigger(id);
        }
    }

    /// <summary>
    /// Passes each message to both DeLogger.Debug and DeLogger.Log under the "Entity" tag.
    /// </summary>
    public static void Report(string str)
    {
        DeLogger.Debug(str, "Entity", true);
        DeLogger.Log(str, "Entity", true);
    }

    /// <summary>
    /// Disconnects the entity from logic.
    /// </summary>
    public override void Terminate()
    {
        base.Terminate();
    }
    
    /// <summary>
    /// The InScene assignment in this base version is what starts polling, so an override that
    /// skips it leaves the entity unpolled.
    /// </summary>
    public virtual void Enter()
    {
        Report("Entity " + base.name + " Enter");
        InScene = true;
    }

    /// <summary>
    /// Only clears InScene; the polling coroutine notices on its next frame and ends, raising no
    /// event for the exit itself.
    /// </summary>
    public virtual void Exit()
    {
        Report("Entity " + base.name + " Exit");
        InScene = false;
    }

    /// <summary>
    /// Validates the single buffer_grp level and wraps its one child as a Pivot; it holds no
    /// Animator itself.
    /// </summary>
    private class Buffer
    {
        public const string NameStart = "buffer_grp";

        Pivot pivot;

        public Buffer(GameObject buffer)
        {
            if (!buffer.name.StartsWith(NameStart)) {
                throw new UnityException("Buffer must have name starting with buffer_grp");
            }

            List<GameObject> children = ChildcareHelper.ReturnFirstLevelOfChildren(buffer);

            if (children.Count != 1) {
                Report("Buffer Constructor within Entity got no children");
                throw new UnityException("Buffer must have ONE and ONLY ONE object under for pivot");
            }

            pivot = new Pivot(children[0]);
        }

        public List<Animator> GetAnimators()
        {
            return pivot.GetAnimators();
        }
    }

    /// <summary>
    /// Parses a pivot_grp object. Each direct child must be a group whose name starts with a known
    /// prefix, or AbstractGroup.InstantiateGroup throws; groups are then sorted into animation and
    /// static sets, and only animation groups contribute Animators.
    /// </summary>
    private class Pivot
    {
        public const string NameStart = "pivot_grp";

        private HashSet<IGroup> allGroups;
        private HashSet<AbstractAnimationGroup> animationGroups;
        private HashSet<StaticGroup> staticGroups;

        public Pivot(GameObject pivotObject)
        {
            if (!IsPivot(pivotObject)) {
                throw new UnityException("PivotOffset must have name starting with pivot_grp");
            }

            allGroups = new HashSet<IGroup>();
            animationGroups = new HashSet<AbstractAnimationGroup>();
            staticGroups = new HashSet<StaticGroup>();

            List<GameObject> children = ChildcareHelper.ReturnFirstLevelOfChildren(pivotObject);
            // An empty pivot is rejected, but a pivot holding only static groups is accepted and
            // yields no Animators.
            if (children.Count <= 0) {
                throw new UnityException("Pivot must contain at least one group");
            }


            foreach (GameObject group in children)
            {
                AbstractGroup newGroup = AbstractGroup.InstantiateGroup(this, group);
                allGroups.Add(newGroup);

                Type aGroupType = typeof(AbstractAnimationGroup);
                Type sGroupType = typeof(StaticGroup);


                // anim_grp and parentanim_grp groups both carry animators; a parent group adds
                // those of its nested pivots too.
                if (aGroupType.IsInstanceOfType(newGroup)) {
                    animationGroups.Add((AbstractAnimationGroup)newGroup);
                } else if (sGroupType.IsInstanceOfType(newGroup)) {
                    staticGroups.Add((StaticGroup)newGroup);
                }
            }
        }

        public HashSet<IGroup> AllGroups {
            get { return allGroups; }
        }

        public HashSet<AbstractAnimationGroup> AnimationGroups {
            get { return animationGroups; }
        }

        public HashSet<StaticGroup> StaticGroups {
            get { return staticGroups; }
        }

        public static bool IsPivot(GameObject pivotObject) {
            return pivotObject.name.StartsWith(NameStart);
        }

        /// <summary>
        /// The order follows HashSet enumeration, so the order of cascaded triggers is not tied to
        /// the order of the hierarchy.
        /// </summary>
        public List<Animator> GetAnimators()
        {
            List<Animator> animators = new List<Animator>();

            foreach (AbstractAnimationGroup animationGroup in AnimationGroups) {
                animators.AddRange(animationGroup.GetAnimators());
            }
            
            return animators;
        }
    }


    private interface IGroup
    {
        Pivot ParentPivot { get; }
    }

    private interface IParentAnimationGroup : IGroup
    {
        HashSet<Pivot> Pivots { get; }
    }

    private interface IAnimationGroup : IGroup
    {
        Animator GroupAnimator { get; }
    }

    private interface IStaticGroup : IGroup
    {
    }

    private abstract class AbstractGroup : IGroup
    {
        protected Pivot parentPivot;

        /// <summary>
        /// Group types tried by InstantiateGroup. A new group type must be added here and must
        /// declare a public const string NameStart, which is read by reflection.
        /// </summary>
        protected static List<Type> KnownGroups;

        public AbstractGroup(Pivot parent, GameObject self, string nameStart, bool checkName = true)
        {
            if (checkName && !self.name.StartsWith(nameStart)) {
                throw new UnityException(GetType().ToString() + " object must start with " + nameStart);
            }
            parentPivot = parent;
        }

        static AbstractGroup()
        {
            KnownGroups = new List<Type>();
            KnownGroups.Add(typeof(ParentAnimationGroup));
            KnownGroups.Add(typeof(AnimationGroup));
            KnownGroups.Add(typeof(StaticGroup));
        }

        public Pivot ParentPivot {
            get { return parentPivot; }
        }

        /// <summary>
        /// For each known type, reads its NameStart constant by reflection and constructs the first
        /// type whose prefix begins the candidate's name, passing checkName true so the constructor
        /// repeats the check. Example: "anim_grp_lid" matches AnimationGroup. GetRawConstantValue
        /// works only because NameStart is a const field.
        /// </summary>
        public static AbstractGroup InstantiateGroup(Pivot parent, GameObject candidate)
        {
            string nameOfCandidate = candidate.name;

            foreach (Type group in KnownGroups)
            {

                System.Reflection.FieldInfo fi = group.GetField("NameStart");

                string nameStart = (string)fi.GetRawConstantValue();

                if (nameOfCandidate.StartsWith(nameStart)) {
                    AbstractGroup newGroup = (AbstractGroup)Activator.CreateInstance(group, new object[] { parent, candidate, true });
                    return newGroup;
                }
            }

            throw new UnityException("Name " + nameOfCandidate + " is not a known groups' starting name. Make sure to modify static constructor of AbstractGroup if you have added a new group");
        }
    }

    /// <summary>
    /// Requires an Animator on the group object itself; GetAnimators returns that one Animator, and
    /// ParentAnimationGroup extends the list.
    /// </summary>
    private abstract class AbstractAnimationGroup : AbstractGroup, IGroup, IAnimationGroup
    {
        protected Animator groupAnimator;
        public AbstractAnimationGroup(Pivot parent, GameObject self, string nameStart, bool checkName = true):
            base(parent, self, nameStart, checkName)
        {
            groupAnimator = self.GetComponent<Animator>();

            if (groupAnimator == null) {
                throw new UnityException("Animation group " + self + " does not contain Animator");
            }
        }

        public Animator GroupAnimator {
            get { return groupAnimator; }
        }

        public virtual List<Animator> GetAnimators()
        {
            List<Animator> animators = new List<Animator>(1);
            animators.Add(GroupAnimator);
            return animators;
        }
    }

    private class ParentAnimationGroup : AbstractAnimationGroup
    {
        public const string NameStart = "parentanim_grp";


        protected HashSet<Pivot> childPivots;

        /// <summary>
        /// Every direct child must be a pivot_grp, and any other child throws; each pivot is parsed
        /// recursively as a nested Pivot, so groups can nest to any depth.
        /// </summary>
        public ParentAnimationGroup(Pivot parent, GameObject self, bool checkName = true): base(parent, self, NameStart, checkName)
        {
            childPivots = new HashSet<Pivot>();
            
            List<GameObject> validChildren = ChildcareHelper.ReturnFirstLevelOfChildren(self);


            foreach (GameObject child in validChildren)
            {
                if (Pivot.IsPivot(child)) {
                    Pivot childPivot = new Pivot(child);
                    childPivots.Add(childPivot);
                } else {
                    throw new UnityException("Group " + self.name + " MUST NOT contain objects other than pivot and meshholder");
                }
            }

        }

        /// <summary>
        /// Returns its own Animator first, then those of each nested pivot, so a multi-level tree
        /// flattens into one list.
        /// </summary>
        public override List<Animator> GetAnimators()
        {
            List<Animator> animators = base.GetAnimators();

            foreach (Pivot childPivot in childPivots) {
                List<Animator> childAnimatorsOfChildPivot = childPivot.GetAnimators();
                animators.AddRange(childAnimatorsOfChildPivot);
            }

            return animators;
        }
    }

    private class AnimationGroup : AbstractAnimationGroup
    {
        public const string NameStart = "anim_grp";
        public AnimationGroup(Pivot parent, GameObject self, bool checkName = true):
            base(parent, self, NameStart, checkName)
        { }
    }

    /// <summary>
    /// Marks objects that carry no Animator; they are validated by name only and contribute nothing
    /// to the cascade.
    /// </summary>
    private class StaticGroup : AbstractGroup, IGroup, IStaticGroup
    {
        public const string NameStart = "static_grp";

        public StaticGroup(Pivot parent, GameObject self, bool checkName = true):
            base(parent, self, NameStart, checkName)
        { }
    }
    // END OF SECTION OF UNITY MONOBEHAVIOUR METHODS
}
