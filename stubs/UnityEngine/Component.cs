// Stand-in for the engine (UnityEngine): Component, Behaviour and MonoBehaviour with coroutines.
using System;
using System.Collections;

namespace UnityEngine
{
	public class Component : Object
	{
		internal GameObject m_GameObject;
		internal bool awakened;
		internal bool started;

		public GameObject gameObject { get { return m_GameObject; } }
		public Transform transform { get { return m_GameObject.transform; } }
		public string tag { get { return m_GameObject.tag; } set { m_GameObject.tag = value; } }
		public override string name { get { return m_GameObject.name; } set { m_GameObject.name = value; } }

		public T GetComponent<T>() { return m_GameObject.GetComponent<T>(); }
		public Component GetComponent(Type type) { return m_GameObject.GetComponent(type); }
		public T[] GetComponents<T>() { return m_GameObject.GetComponents<T>(); }
		public T GetComponentInChildren<T>() { return m_GameObject.GetComponentInChildren<T>(); }
		public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return m_GameObject.GetComponentsInChildren<T>(includeInactive); }
		public T GetComponentInParent<T>() { return m_GameObject.GetComponentInParent<T>(); }
		public T[] GetComponentsInParent<T>() { return m_GameObject.GetComponentsInParent<T>(); }
		public void SendMessage(string methodName, object value = null) { m_GameObject.SendMessage(methodName, value); }
	}

	public class Behaviour : Component
	{
		[SerializeField] bool m_Enabled = true;

		public bool enabled
		{
			get { return m_Enabled; }
			set
			{
				if (m_Enabled == value) {
					return;
				}
				m_Enabled = value;
				if (m_GameObject != null && awakened && m_GameObject.activeInHierarchy && !m_GameObject.isAsset) {
					Engine.Send(this, value ? "OnEnable" : "OnDisable", null, false);
				}
			}
		}
	}

	/// <summary>
	/// Unity's MonoBehaviour also has Invoke, InvokeRepeating, CancelInvoke and IsInvoking, which
	/// this stub lacks.
	/// </summary>
	public class MonoBehaviour : Behaviour
	{
		public Coroutine StartCoroutine(IEnumerator routine)
		{
			return Engine.StartCoroutine(this, routine, null);
		}

		/// <summary>Starts the coroutine method of that name, with its argument; it can be stopped by name.</summary>
		public Coroutine StartCoroutine(string methodName, object value = null)
		{
			System.Reflection.MethodInfo method = Engine.FindMethod(GetType(), methodName);
			if (method == null) {
				Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
				return null;
			}
			object[] args = method.GetParameters().Length == 0 ? new object[0] : new object[] { value };
			return Engine.StartCoroutine(this, (IEnumerator)method.Invoke(this, args), methodName);
		}

		public void StopCoroutine(IEnumerator routine) { Engine.StopCoroutine(this, routine, null); }
		public void StopCoroutine(string methodName) { Engine.StopCoroutine(this, null, methodName); }
		public void StopAllCoroutines() { Engine.StopCoroutines(this); }
	}

	public class YieldInstruction
	{
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float seconds;

		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public sealed class WaitForEndOfFrame : YieldInstruction
	{
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal string methodName;
		internal bool stopped;
		internal bool done;
		// What the routine waits for: the frame it may resume in, a time, the end of a frame, another routine.
		internal int resumeFrame;
		internal float resumeTime = -1f;
		internal bool atEndOfFrame;
		internal Coroutine waitingFor;
		internal AsyncOperation waitingLoad;
	}

	public class AsyncOperation : YieldInstruction
	{
		/// <summary>
		/// Only allowSceneActivation and isDone exist here, while Unity's AsyncOperation also
		/// reports progress and priority.
		/// </summary>
		public bool allowSceneActivation = true;
		public bool isDone { get; internal set; }
	}
}
