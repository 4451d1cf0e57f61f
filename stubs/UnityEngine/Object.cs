// Stand-in for the engine (UnityEngine): the base of every engine object, with the engine's
// null rules for destroyed objects, Destroy, Instantiate and the object searches.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Object
	{
		static int nextId;

		[SerializeField] string m_Name = "";
		internal bool destroyed;
		int id = ++nextId;

		public virtual string name { get { return m_Name; } set { m_Name = value; } }

		public int GetInstanceID() { return id; }

		static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.destroyed; }

		public static bool operator ==(Object a, Object b)
		{
			if (IsNull(a) || IsNull(b)) {
				return IsNull(a) && IsNull(b);
			}
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return !IsNull(o); }

		public override bool Equals(object other) { return ReferenceEquals(this, other); }
		public override int GetHashCode() { return id; }
		public override string ToString() { return name + " (" + GetType().FullName + ")"; }

		/// <summary>A shallow copy named "NAME(Clone)"; assets with arrays of their own copy those too.</summary>
		internal virtual Object CloneAsset()
		{
			Object copy = (Object)MemberwiseClone();
			copy.destroyed = false;
			copy.id = ++nextId;
			copy.m_Name = m_Name + "(Clone)";
			return copy;
		}

		/// <summary>Destroys at the end of the frame: a component, or a whole GameObject with its children.</summary>
		public static void Destroy(Object obj, float t = 0f)
		{
			if (!IsNull(obj)) {
				Engine.pendingDestroy.Add(obj);
			}
		}

		public static void DestroyImmediate(Object obj)
		{
			Engine.DestroyNow(obj);
		}

		/// <summary>Keeps the object's root across scene loads.</summary>
		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject ?? (target as Component)?.gameObject;
			if (go != null) {
				go.transform.root.gameObject.keptOnLoad = true;
			}
		}

		public static T Instantiate<T>(T original) where T : Object
		{
			return (T)Instantiate((Object)original);
		}

		public static Object Instantiate(Object original)
		{
			if (original is GameObject || original is Component) {
				return Cloner.CloneHierarchy(original, null, null);
			}
			return original.CloneAsset();
		}

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			return Cloner.CloneHierarchy(original, position, rotation);
		}

		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
		{
			return (T)Cloner.CloneHierarchy(original, position, rotation);
		}

		/// <summary>The first such component on an active object of the loaded scenes.</summary>
		public static T FindObjectOfType<T>() where T : Object
		{
			return (T)FindObjectOfType(typeof(T));
		}

		public static Object FindObjectOfType(Type type)
		{
			foreach (GameObject go in Engine.SceneObjects()) {
				if (!go.activeInHierarchy) {
					continue;
				}
				foreach (Component c in go.components) {
					if (type.IsInstanceOfType(c)) {
						return c;
					}
				}
			}
			return null;
		}
	}
}
