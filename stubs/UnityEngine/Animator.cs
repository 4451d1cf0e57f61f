// Stand-in for the engine (UnityEngine): the Animator, driven by a small controller the host
// gives it: states by full path, a default state, and named transitions that start on a trigger
// or at an exit time and last a little while.
using System;
using System.Collections.Generic;
using System.Text;

namespace UnityEngine
{
	/// <summary>The host's controller: the first state added is the default one.</summary>
	public class RuntimeAnimatorController : Object
	{
		internal class State
		{
			public int hash;
			public float length;
		}

		internal class Transition
		{
			public int from;
			public int to;
			public int nameHash;
			public int trigger;
			public float exitTime;
			public float duration;
		}

		internal readonly List<State> states = new List<State>();
		internal readonly List<Transition> transitions = new List<Transition>();

		/// <summary>A state by its full path, such as "Base Layer.Enter", lasting length seconds.</summary>
		public RuntimeAnimatorController AddState(string fullPath, float length = 1f)
		{
			states.Add(new State { hash = Animator.StringToHash(fullPath), length = length });
			return this;
		}

		/// <summary>A named transition that starts when the trigger is set, or (without one) once the state's normalized time reaches exitTime.</summary>
		public RuntimeAnimatorController AddTransition(string from, string to, string name, string trigger = null, float exitTime = -1f, float duration = 0.1f)
		{
			transitions.Add(new Transition {
				from = Animator.StringToHash(from),
				to = Animator.StringToHash(to),
				nameHash = Animator.StringToHash(name),
				trigger = trigger == null ? 0 : Animator.StringToHash(trigger),
				exitTime = exitTime,
				duration = duration
			});
			return this;
		}

		internal State Find(int hash) { return states.Find(s => s.hash == hash); }
	}

	public struct AnimatorStateInfo
	{
		public int nameHash { get; internal set; }
		public float normalizedTime { get; internal set; }
		public float length { get; internal set; }
	}

	public struct AnimatorTransitionInfo
	{
		public int userNameHash { get; internal set; }
		public float normalizedTime { get; internal set; }
	}

	public class Animator : Behaviour
	{
		[SerializeField] RuntimeAnimatorController m_Controller;
		public bool logWarnings = true;

		RuntimeAnimatorController.State current;
		float stateTime;
		RuntimeAnimatorController.Transition transition;
		float transitionTime;
		readonly HashSet<int> triggers = new HashSet<int>();
		readonly Dictionary<int, bool> bools = new Dictionary<int, bool>();

		public RuntimeAnimatorController runtimeAnimatorController
		{
			get { return m_Controller; }
			set { m_Controller = value; current = null; transition = null; }
		}

		/// <summary>The CRC-32 of the name.</summary>
		public static int StringToHash(string name)
		{
			uint crc = 0xFFFFFFFF;
			foreach (byte b in Encoding.UTF8.GetBytes(name)) {
				crc ^= b;
				for (int i = 0; i < 8; i++) {
					crc = (crc & 1) != 0 ? (crc >> 1) ^ 0xEDB88320 : crc >> 1;
				}
			}
			return (int)~crc;
		}

		RuntimeAnimatorController.State Current
		{
			get
			{
				if (current == null && m_Controller != null && m_Controller.states.Count > 0) {
					current = m_Controller.states[0];
					stateTime = 0;
				}
				return current;
			}
		}

		public void SetTrigger(string name) { SetTrigger(StringToHash(name)); }
		public void SetTrigger(int id) { triggers.Add(id); }
		public void SetBool(string name, bool value) { bools[StringToHash(name)] = value; }
		public bool GetBool(string name) { bool value; return bools.TryGetValue(StringToHash(name), out value) && value; }

		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
		{
			RuntimeAnimatorController.State state = Current;
			if (state == null) {
				return new AnimatorStateInfo();
			}
			return new AnimatorStateInfo { nameHash = state.hash, length = state.length, normalizedTime = state.length > 0 ? stateTime / state.length : 0 };
		}

		public AnimatorTransitionInfo GetAnimatorTransitionInfo(int layerIndex)
		{
			if (transition == null) {
				return new AnimatorTransitionInfo();
			}
			return new AnimatorTransitionInfo { userNameHash = transition.nameHash, normalizedTime = transition.duration > 0 ? transitionTime / transition.duration : 1 };
		}

		public void Play(int stateNameHash, int layer, float normalizedTime)
		{
			RuntimeAnimatorController.State state = m_Controller != null ? m_Controller.Find(stateNameHash) : null;
			if (state != null) {
				current = state;
				stateTime = normalizedTime * state.length;
				transition = null;
			}
		}

		/// <summary>One frame: a running transition goes on or lands; otherwise the first transition whose trigger is set, or whose exit time has passed, starts.</summary>
		internal void Tick(float deltaTime)
		{
			if (Current == null) {
				return;
			}
			if (transition != null) {
				transitionTime += deltaTime;
				if (transitionTime >= transition.duration - 0.0001f) {
					current = m_Controller.Find(transition.to) ?? current;
					stateTime = 0;
					transition = null;
				}
				return;
			}
			stateTime += deltaTime;
			float normalized = current.length > 0 ? stateTime / current.length : 1;
			foreach (RuntimeAnimatorController.Transition t in m_Controller.transitions) {
				if (t.from != current.hash) {
					continue;
				}
				bool fire = t.trigger != 0 ? triggers.Remove(t.trigger) : t.exitTime >= 0 && normalized >= t.exitTime;
				if (fire) {
					transition = t;
					transitionTime = 0;
					return;
				}
			}
		}
	}
}
