// Stand-in for the engine (UnityEngine): the host side. The host registers layers, scenes and
// assets, feeds the next frame's input and runs frames; this class runs the player loop with
// simulated time, the messages, coroutines, deferred destruction and scene loads.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		/// <summary>
		/// Every frame here lasts exactly this long, and Step runs FixedUpdate and the physics step
		/// once per frame, whereas Unity's frames vary in length and run as many fixed steps, zero,
		/// one or more, as the elapsed time calls for.
		/// </summary>
		public const float FrameTime = 0.02f;

		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();
		internal static readonly List<KeyValuePair<string, Action>> scenes = new List<KeyValuePair<string, Action>>();
		internal static readonly List<string> layers = new List<string>();
		internal static readonly List<Object> pendingDestroy = new List<Object>();
		internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
		internal static readonly HashSet<long> touching = new HashSet<long>();
		static readonly Dictionary<string, MethodInfo> methodCache = new Dictionary<string, MethodInfo>();

		internal static bool building;
		internal static bool buildingAsset;
		internal static int frame;
		internal static int levelLoadFrame;
		internal static bool atEndOfFrame;
		internal static int pendingLevel = -1;
		internal static AsyncOperation pendingOperation;
		internal static string dataPath;

		/// <summary>True once Application.Quit was called: the host loop ends.</summary>
		public static bool HasQuit { get; internal set; }

		static Engine()
		{
			Reset();
		}

		/// <summary>Back to a clean engine: no objects, scenes, assets or input, time at zero, a new data folder.</summary>
		public static void Reset()
		{
			foreach (GameObject go in objects.ToArray()) {
				if (!go.destroyed) {
					MarkDestroyed(go);
				}
			}
			objects.Clear();
			assets.Clear();
			scenes.Clear();
			pendingDestroy.Clear();
			coroutines.Clear();
			touching.Clear();
			layers.Clear();
			layers.AddRange(new string[] { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "" });
			building = buildingAsset = atEndOfFrame = false;
			frame = levelLoadFrame = 0;
			pendingLevel = -1;
			pendingOperation = null;
			HasQuit = false;
			// Seeded with zero, so every reset replays the same random sequence, while Unity
			// starts each run from a different seed.
			Random.generator = new System.Random(0);
			Input.Reset();
			Application.loadedLevel = -1;
			Application.loadedLevelName = "";
			Application.systemLanguage = SystemLanguage.English;
			Application.targetFrameRate = -1;
			// A fixed 1280 by 720 screen, where Unity reports the real window or display size.
			Screen.width = 1280;
			Screen.height = 720;
			Time.timeScale = 1f;
			dataPath = Path.Combine(Path.GetTempPath(), "engine-" + Guid.NewGuid().ToString("N"));
			PlayerPrefs.Unload();
		}

		/// <summary>Defines the next layer name; LayerMask.NameToLayer gives its index.</summary>
		public static void AddLayer(string name)
		{
			layers.Add(name);
		}

		/// <summary>Registers a scene in build order: its builder creates the scene's objects.</summary>
		public static void AddScene(string name, Action build)
		{
			scenes.Add(new KeyValuePair<string, Action>(name, build));
		}

		/// <summary>Builds an asset outside every scene, without messages; a path makes it loadable by Resources.</summary>
		public static T Asset<T>(string path, Func<T> build) where T : Object
		{
			bool wasBuilding = buildingAsset;
			buildingAsset = true;
			T asset;
			try {
				asset = build();
			} finally {
				buildingAsset = wasBuilding;
			}
			if (path != null) {
				assets[path] = asset;
			}
			return asset;
		}

		/// <summary>Loads the first scene in build order at once, as the player does when it starts.</summary>
		public static void LoadFirstScene()
		{
			LoadScene(0, false);
		}

		/// <summary>Runs frames until the count is reached or the game quits.</summary>
		public static void Run(int frames)
		{
			for (int i = 0; i < frames && !HasQuit; i++) {
				Step();
			}
		}

		/// <summary>Runs frames until the condition holds, the game quits or the limit is reached; tells whether it held.</summary>
		public static bool RunUntil(Func<bool> condition, int maxFrames)
		{
			for (int i = 0; i < maxFrames && !HasQuit; i++) {
				if (condition()) {
					return true;
				}
				Step();
			}
			return condition();
		}

		/// <summary>One frame of the player loop.</summary>
		public static void Step()
		{
			frame++;
			Input.NextFrame();
			foreach (MonoBehaviour b in Behaviours()) {
				if (!b.started && Live(b)) {
					b.started = true;
					Send(b, "Start", null, false);
				}
			}
			Broadcast("FixedUpdate");
			Physics.Step();
			Broadcast("Update");
			foreach (Animator animator in Components<Animator>()) {
				if (Live(animator)) {
					// The fixed FrameTime is passed whatever Time.timeScale is, so animators keep
					// moving when the scale is zero, unlike Unity's Animator in its normal update
					// mode, which follows scaled time.
					animator.Tick(FrameTime);
				}
			}
			ResumeCoroutines(false);
			Broadcast("LateUpdate");
			Broadcast("OnGUI");
			atEndOfFrame = true;
			ResumeCoroutines(true);
			atEndOfFrame = false;
			for (int i = 0; i < pendingDestroy.Count; i++) {
				DestroyNow(pendingDestroy[i]);
			}
			pendingDestroy.Clear();
			if (pendingLevel >= 0 && (pendingOperation == null || pendingOperation.allowSceneActivation)) {
				int level = pendingLevel;
				AsyncOperation operation = pendingOperation;
				pendingLevel = -1;
				pendingOperation = null;
				LoadScene(level, true);
				if (operation != null) {
					operation.isDone = true;
				}
			}
		}

		// ------------------------------------------------------------------ scenes

		internal static int SceneIndex(string name)
		{
			return scenes.FindIndex(s => s.Key == name);
		}

		internal static AsyncOperation RequestLoad(int index)
		{
			if (index < 0 || index >= scenes.Count) {
				Debug.LogError("Scene " + index + " couldn't be loaded because it has not been added to the build settings");
				return new AsyncOperation();
			}
			pendingLevel = index;
			pendingOperation = new AsyncOperation();
			return pendingOperation;
		}

		static void LoadScene(int index, bool sendLevelWasLoaded)
		{
			foreach (GameObject go in objects.ToArray()) {
				if (go.transform.parent == null && !go.keptOnLoad && !go.destroyed) {
					DestroyNow(go);
				}
			}
			Application.loadedLevel = index;
			Application.loadedLevelName = scenes[index].Key;
			levelLoadFrame = frame;
			int first = objects.Count;
			building = true;
			try {
				scenes[index].Value();
			} finally {
				building = false;
			}
			List<GameObject> created = objects.GetRange(first, objects.Count - first);
			foreach (GameObject go in created) {
				if (go.transform.parent == null && go.activeInHierarchy) {
					Wake(go);
				}
			}
			if (sendLevelWasLoaded) {
				foreach (MonoBehaviour b in Behaviours()) {
					if (b.gameObject.activeInHierarchy) {
						Send(b, "OnLevelWasLoaded", index, true);
					}
				}
			}
		}

		// ------------------------------------------------------------------ objects

		internal static void Register(GameObject go)
		{
			if (!go.isAsset) {
				objects.Add(go);
			}
		}

		internal static IEnumerable<GameObject> SceneObjects()
		{
			foreach (GameObject go in objects.ToArray()) {
				if (!go.destroyed) {
					yield return go;
				}
			}
		}

		internal static List<MonoBehaviour> Behaviours()
		{
			return Components<MonoBehaviour>();
		}

		internal static List<T> Components<T>() where T : Component
		{
			List<T> found = new List<T>();
			foreach (GameObject go in objects.ToArray()) {
				if (go.destroyed) {
					continue;
				}
				foreach (Component c in go.components) {
					if (c is T && !c.destroyed) {
						found.Add((T)c);
					}
				}
			}
			return found;
		}

		static bool Live(Component c)
		{
			Behaviour b = c as Behaviour;
			return !c.destroyed && c.awakened && (b == null || b.enabled) && c.gameObject.activeInHierarchy;
		}

		static void Broadcast(string message)
		{
			foreach (MonoBehaviour b in Behaviours()) {
				if (b.started && Live(b)) {
					Send(b, message, null, false);
				}
			}
		}

		/// <summary>Awake, then OnEnable, for every component of an active hierarchy that has not woken yet.</summary>
		internal static void Wake(GameObject root)
		{
			foreach (Component c in root.GetComponentsInChildren<Component>(false)) {
				if (!c.awakened) {
					Awaken(c);
				} else if (c is Behaviour && ((Behaviour)c).enabled) {
					Send(c, "OnEnable", null, false);
				}
			}
		}

		internal static void Awaken(Component c)
		{
			c.awakened = true;
			AudioSource source = c as AudioSource;
			if (source != null && source.playOnAwake && source.clip != null) {
				source.Play();
			}
			if (c is MonoBehaviour) {
				Send(c, "Awake", null, false);
				if (((Behaviour)c).enabled && !c.destroyed && c.gameObject.activeInHierarchy) {
					Send(c, "OnEnable", null, false);
				}
			}
		}

		internal static List<Behaviour> ActiveBehaviours(GameObject go)
		{
			List<Behaviour> found = new List<Behaviour>();
			if (go.activeInHierarchy) {
				found.AddRange(go.GetComponentsInChildren<Behaviour>(false));
			}
			return found;
		}

		internal static void DestroyNow(Object obj)
		{
			if (obj == null) {
				return;
			}
			GameObject go = obj as GameObject;
			if (go != null) {
				if (go.transform.parent != null) {
					go.transform.parent.children.Remove(go.transform);
					go.transform.m_Parent = null;
				}
				MarkDestroyed(go);
				return;
			}
			Component component = obj as Component;
			if (component != null) {
				StopCoroutines(component as MonoBehaviour);
				component.destroyed = true;
				component.gameObject.components.Remove(component);
				return;
			}
			obj.destroyed = true;
		}

		static void MarkDestroyed(GameObject go)
		{
			foreach (Transform child in go.transform.children.ToArray()) {
				MarkDestroyed(child.gameObject);
			}
			foreach (Component c in go.components) {
				StopCoroutines(c as MonoBehaviour);
				c.destroyed = true;
			}
			go.destroyed = true;
			objects.Remove(go);
		}

		// ------------------------------------------------------------------ messages

		/// <summary>The method of that name on the most derived class that declares it, public or not.</summary>
		internal static MethodInfo FindMethod(Type type, string name)
		{
			string key = type.FullName + "." + name;
			MethodInfo found;
			if (methodCache.TryGetValue(key, out found)) {
				return found;
			}
			for (Type t = type; t != null && t != typeof(object) && found == null; t = t.BaseType) {
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
					if (m.Name == name && m.GetParameters().Length <= 1 && (found == null || m.GetParameters().Length == 1)) {
						found = m;
					}
				}
			}
			methodCache[key] = found;
			return found;
		}

		/// <summary>Calls a message method; an exception is logged, as the engine does, and the frame goes on.</summary>
		internal static bool Send(Component target, string message, object value, bool hasValue)
		{
			if (target == null) {
				return false;
			}
			MethodInfo method = FindMethod(target.GetType(), message);
			if (method == null) {
				return false;
			}
			ParameterInfo[] parameters = method.GetParameters();
			object[] args = new object[parameters.Length];
			if (parameters.Length == 1) {
				Type p = parameters[0].ParameterType;
				args[0] = hasValue && (value == null || p.IsInstanceOfType(value)) ? value : (p.IsValueType ? Activator.CreateInstance(p) : null);
			}
			try {
				method.Invoke(target, args);
			} catch (TargetInvocationException e) {
				Debug.LogException(e.InnerException);
			}
			return true;
		}

		// ------------------------------------------------------------------ coroutines

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
		{
			if (routine == null) {
				return null;
			}
			if (!owner.gameObject.activeInHierarchy) {
				Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
				return null;
			}
			Coroutine co = new Coroutine { owner = owner, routine = routine, methodName = methodName };
			coroutines.Add(co);
			Advance(co);
			return co;
		}

		internal static void StopCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
		{
			foreach (Coroutine co in coroutines) {
				if (co.owner == owner && ((routine != null && co.routine == routine) || (methodName != null && co.methodName == methodName))) {
					co.stopped = true;
				}
			}
		}

		internal static void StopCoroutines(MonoBehaviour owner)
		{
			if (ReferenceEquals(owner, null)) {
				return;
			}
			foreach (Coroutine co in coroutines) {
				if (ReferenceEquals(co.owner, owner)) {
					co.stopped = true;
				}
			}
		}

		static void ResumeCoroutines(bool endOfFrame)
		{
			foreach (Coroutine co in coroutines.ToArray()) {
				if (co.done) {
					continue;
				}
				if (co.stopped) {
					Finish(co);
					continue;
				}
				bool ready;
				if (co.waitingFor != null) {
					ready = false;
				} else if (co.waitingLoad != null) {
					ready = co.waitingLoad.isDone && !endOfFrame;
				} else if (co.resumeTime >= 0) {
					ready = !endOfFrame && Time.time + 0.0001f >= co.resumeTime;
				} else {
					ready = co.atEndOfFrame == endOfFrame && co.resumeFrame <= frame;
				}
				if (ready) {
					Advance(co);
				}
			}
		}

		static void Advance(Coroutine co)
		{
			if (co.stopped || co.owner.destroyed) {
				Finish(co);
				return;
			}
			bool more;
			try {
				more = co.routine.MoveNext();
			} catch (Exception e) {
				Debug.LogException(e);
				more = false;
			}
			if (!more || co.stopped) {
				Finish(co);
				return;
			}
			object yielded = co.routine.Current;
			co.resumeFrame = frame + 1;
			co.resumeTime = -1f;
			co.atEndOfFrame = false;
			co.waitingFor = null;
			co.waitingLoad = null;
			if (yielded is WaitForSeconds) {
				co.resumeTime = Time.time + ((WaitForSeconds)yielded).seconds;
			} else if (yielded is WaitForEndOfFrame) {
				co.atEndOfFrame = true;
				co.resumeFrame = atEndOfFrame ? frame + 1 : frame;
			} else if (yielded is Coroutine) {
				co.waitingFor = ((Coroutine)yielded).done ? null : (Coroutine)yielded;
			} else if (yielded is IEnumerator) {
				Coroutine inner = StartCoroutine(co.owner, (IEnumerator)yielded, null);
				co.waitingFor = inner == null || inner.done ? null : inner;
			} else if (yielded is AsyncOperation) {
				co.waitingLoad = (AsyncOperation)yielded;
			}
		}

		static void Finish(Coroutine co)
		{
			co.done = true;
			coroutines.Remove(co);
			foreach (Coroutine waiting in coroutines.ToArray()) {
				if (waiting.waitingFor == co) {
					waiting.waitingFor = null;
					Advance(waiting);
				}
			}
		}

		// ------------------------------------------------------------------ input for the next frame

		/// <summary>Presses a key for the next frame (GetKeyDown and GetKey).</summary>
		public static void PressKey(KeyCode key) { Input.pending.keys.Add(key); }

		/// <summary>The left button goes down (true) or up (false) at that screen point in the next frame.</summary>
		public static void MouseButton(bool down, Vector3 position)
		{
			Input.pending.mouseDown |= down;
			Input.pending.mouseUp |= !down;
			Input.pending.mousePosition = position;
		}

		/// <summary>The application gains or loses focus: every behaviour of an active object hears it.</summary>
		public static void Focus(bool focus)
		{
			foreach (MonoBehaviour b in Behaviours()) {
				if (b.gameObject.activeInHierarchy) {
					Send(b, "OnApplicationFocus", focus, true);
				}
			}
		}

		/// <summary>A touch in the next frame.</summary>
		public static void Touch(TouchPhase phase, Vector2 position)
		{
			Input.pending.touches.Add(new Touch { phase = phase, position = position });
		}

		/// <summary>The device's acceleration, kept until changed.</summary>
		public static Vector3 Acceleration { set { Input.acceleration = value; } }

		/// <summary>Whether a mouse is attached, kept until changed.</summary>
		public static bool MousePresent { set { Input.mousePresent = value; } }
	}
}
