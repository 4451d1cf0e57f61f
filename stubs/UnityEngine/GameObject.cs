// Stand-in for the engine (UnityEngine): GameObject, with its components, activation, messages
// and the scene-wide searches.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		[SerializeField] string m_Tag = "Untagged";
		[SerializeField] int m_Layer;
		[SerializeField] bool m_Active = true;
		internal bool isAsset;
		internal bool keptOnLoad;
		Transform m_Transform;

		public GameObject() : this("New Game Object") {}

		public GameObject(string name)
		{
			this.name = name;
			isAsset = Engine.buildingAsset;
			m_Transform = new Transform();
			AttachComponent(m_Transform);
			Engine.Register(this);
		}

		/// <summary>A GameObject for a clone: its Transform is added by the cloner.</summary>
		internal GameObject(string name, bool asset)
		{
			this.name = name;
			isAsset = asset;
		}

		internal void AttachComponent(Component component)
		{
			component.m_GameObject = this;
			if (component is Transform) {
				m_Transform = (Transform)component;
			}
			components.Add(component);
		}

		public Transform transform { get { return m_Transform; } }
		public GameObject gameObject { get { return this; } }
		public string tag { get { return m_Tag; } set { m_Tag = value; } }
		public int layer { get { return m_Layer; } set { m_Layer = value; } }
		public bool activeSelf { get { return m_Active; } }

		public bool activeInHierarchy
		{
			get
			{
				for (Transform t = m_Transform; t != null; t = t.parent) {
					if (!t.gameObject.m_Active) {
						return false;
					}
				}
				return !destroyed;
			}
		}

		public bool CompareTag(string tag) { return m_Tag == tag; }

		public void SetActive(bool value)
		{
			if (m_Active == value) {
				return;
			}
			List<Behaviour> wasActive = value ? null : Engine.ActiveBehaviours(this);
			m_Active = value;
			if (isAsset || Engine.building) {
				return;
			}
			if (value) {
				Engine.Wake(this);
			} else {
				foreach (Behaviour b in wasActive) {
					Engine.StopCoroutines(b as MonoBehaviour);
					if (b.enabled) {
						Engine.Send(b, "OnDisable", null, false);
					}
				}
			}
		}

		public T AddComponent<T>() where T : Component
		{
			return (T)AddComponent(typeof(T));
		}

		public Component AddComponent(Type type)
		{
			foreach (RequireComponent require in type.GetCustomAttributes(typeof(RequireComponent), true)) {
				foreach (Type needed in new Type[] { require.m_Type0, require.m_Type1 }) {
					if (needed != null && GetComponent(needed) == null) {
						AddComponent(needed);
					}
				}
			}
			Component component = (Component)Activator.CreateInstance(type, true);
			Serializer.FillDefaults(component);
			AttachComponent(component);
			if (!isAsset && !Engine.building && activeInHierarchy) {
				Engine.Awaken(component);
			}
			return component;
		}

		public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }

		public Component GetComponent(Type type)
		{
			foreach (Component c in components) {
				if (type.IsInstanceOfType(c) && !c.destroyed) {
					return c;
				}
			}
			return null;
		}

		public T[] GetComponents<T>()
		{
			List<T> found = new List<T>();
			foreach (Component c in components) {
				if (c is T && !c.destroyed) {
					found.Add((T)(object)c);
				}
			}
			return found.ToArray();
		}

		public T GetComponentInChildren<T>()
		{
			T[] all = GetComponentsInChildren<T>(false);
			return all.Length > 0 ? all[0] : default(T);
		}

		/// <summary>Depth first, this object first; inactive objects only when asked for.</summary>
		public T[] GetComponentsInChildren<T>(bool includeInactive = false)
		{
			List<T> found = new List<T>();
			Collect(m_Transform, includeInactive, found);
			return found.ToArray();
		}

		static void Collect<T>(Transform t, bool includeInactive, List<T> found)
		{
			if (!includeInactive && !t.gameObject.activeInHierarchy) {
				return;
			}
			found.AddRange(t.gameObject.GetComponents<T>());
			foreach (Transform child in t.children.ToArray()) {
				Collect(child, includeInactive, found);
			}
		}

		public T GetComponentInParent<T>()
		{
			for (Transform t = m_Transform; t != null; t = t.parent) {
				T c = t.gameObject.GetComponent<T>();
				if (c != null) {
					return c;
				}
			}
			return default(T);
		}

		public T[] GetComponentsInParent<T>()
		{
			List<T> found = new List<T>();
			// Every object up the chain is searched, inactive ones included, unlike Unity, whose
			// GetComponentsInParent skips inactive objects unless includeInactive is true.
			for (Transform t = m_Transform; t != null; t = t.parent) {
				found.AddRange(t.gameObject.GetComponents<T>());
			}
			return found.ToArray();
		}

		/// <summary>Calls the method of that name on every MonoBehaviour of this object.</summary>
		public void SendMessage(string methodName, object value = null)
		{
			foreach (Component c in components.ToArray()) {
				if (c is MonoBehaviour && !c.destroyed) {
					Engine.Send(c, methodName, value, value != null);
				}
			}
		}

		/// <summary>The first active object of that name.</summary>
		public static GameObject Find(string name)
		{
			foreach (GameObject go in Engine.SceneObjects()) {
				// Only the object's own name is compared here. Unity's Find also resolves a path
				// such as "Parent/Child" through the hierarchy, but such a path never matches
				// here.
				if (go.name == name && go.activeInHierarchy) {
					return go;
				}
			}
			return null;
		}

		public static GameObject FindGameObjectWithTag(string tag)
		{
			GameObject[] all = FindGameObjectsWithTag(tag);
			return all.Length > 0 ? all[0] : null;
		}

		/// <summary>Active objects only, in creation order.</summary>
		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			List<GameObject> found = new List<GameObject>();
			foreach (GameObject go in Engine.SceneObjects()) {
				// An undefined tag just gives an empty array here, whereas Unity throws when the
				// tag is not in the project's tag list.
				if (go.m_Tag == tag && go.activeInHierarchy) {
					found.Add(go);
				}
			}
			return found.ToArray();
		}
	}
}
