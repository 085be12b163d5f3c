// A stand-in for the Unity engine: an animator of named states and transitions that the host builds.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// Unity's RuntimeAnimatorController cannot be built in code; this stub adds AddState,
	/// AddTransition and Place so the host can build one.
	/// </summary>
	public class RuntimeAnimatorController
	{
		internal class State { public string name; public float length; public readonly List<Key> keys = new List<Key>(); }
		internal class Key { public string child; public Vector3 position; public float from; }
		internal class Transition
		{
			public State from, to;
			public Func<Animator, bool> condition;
			public float exitTime, duration;
			public string userName;
		}
		internal readonly List<State> states = new List<State>();
		internal readonly List<Transition> transitions = new List<Transition>();
		internal readonly HashSet<string> placed = new HashSet<string>();

		// The first state added is the one the animator starts in.
		public void AddState(string name, float length)
		{
			states.Add(new State { name = name, length = length });
		}

		// from null is any state; exitTime 0 means the condition alone decides.
		public void AddTransition(string from, string to, Func<Animator, bool> condition, float exitTime = 0, float duration = 0.04f, string userName = null)
		{
			transitions.Add(new Transition { from = from == null ? null : Get(from), to = Get(to), condition = condition, exitTime = exitTime, duration = duration, userName = userName });
		}

		// While the state plays, from that normalized time on, the model's child of that name stands
		// at that local position, as an animation clip carries it; elsewhere it stands where it was.
		public void Place(string state, string child, Vector3 localPosition, float from = 0)
		{
			Get(state).keys.Add(new Key { child = child, position = localPosition, from = from });
			placed.Add(child);
		}

		internal State Get(string name)
		{
			State s = states.Find(x => x.name == name);
			if (s == null) throw new ArgumentException("No state " + name);
			return s;
		}
	}

	public struct AnimatorStateInfo
	{
		internal string stateName;
		public float normalizedTime;
		public float length;
		public bool IsName(string name) { return stateName == name; }
	}

	public struct AnimatorTransitionInfo
	{
		internal string userName;
		public bool IsUserName(string name) { return userName != null && userName == name; }
	}

	public class Animator : Behaviour
	{
		public RuntimeAnimatorController runtimeAnimatorController;
		public float speed = 1;
		[NonSerialized] Dictionary<string, float> parameters;
		[NonSerialized] RuntimeAnimatorController.State current;
		[NonSerialized] RuntimeAnimatorController.Transition active;
		[NonSerialized] float time, nextTime, progress;
		[NonSerialized] Dictionary<string, Vector3> rest;

		Dictionary<string, float> Params { get { return parameters ?? (parameters = new Dictionary<string, float>()); } }
		public void SetFloat(string name, float v) { Params[name] = v; }
		public void SetBool(string name, bool v) { Params[name] = v ? 1 : 0; }
		public void SetInteger(string name, int v) { Params[name] = v; }
		/// <summary>
		/// Any name can be set, and an unset one reads as 0; in Unity, parameters must exist in the
		/// controller, and a missing one logs a warning.
		/// </summary>
		public float GetFloat(string name) { float v; return Params.TryGetValue(name, out v) ? v : 0; }
		public bool GetBool(string name) { return GetFloat(name) != 0; }
		public int GetInteger(string name) { return (int)GetFloat(name); }

		RuntimeAnimatorController.State Current
		{
			get { return current ?? (current = runtimeAnimatorController == null ? null : runtimeAnimatorController.states[0]); }
		}

		/// <summary>
		/// The layer argument is ignored here, as in the other state queries: there is only one
		/// state machine.
		/// </summary>
		public bool IsInTransition(int layer) { return active != null; }

		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layer)
		{
			var s = Current;
			return s == null ? new AnimatorStateInfo() : new AnimatorStateInfo { stateName = s.name, normalizedTime = time, length = s.length };
		}

		public AnimatorStateInfo GetNextAnimatorStateInfo(int layer)
		{
			return active == null ? new AnimatorStateInfo() : new AnimatorStateInfo { stateName = active.to.name, normalizedTime = nextTime, length = active.to.length };
		}

		public AnimatorTransitionInfo GetAnimatorTransitionInfo(int layer)
		{
			return new AnimatorTransitionInfo { userName = active == null ? null : active.userName };
		}

		public void Play(string state, int layer, float normalizedTime)
		{
			current = runtimeAnimatorController.Get(state);
			time = normalizedTime;
			active = null;
		}

		internal void Advance(float dt)
		{
			if (Current == null || speed == 0) return;
			Step(dt * speed);
			Place();
		}

		void Step(float dt)
		{
			time += dt / current.length;
			if (active != null)
			{
				nextTime += dt / active.to.length;
				progress += dt;
				if (progress >= active.duration) { current = active.to; time = nextTime; active = null; }
				return;
			}
			// Transitions from any state come first, and never lead back into the current state.
			foreach (bool any in new[] { true, false })
				foreach (var t in runtimeAnimatorController.transitions)
				{
					if (any ? (t.from != null || t.to == current) : t.from != current) continue;
					if (t.exitTime > 0 && time < t.exitTime) continue;
					if (t.condition != null && !t.condition(this)) continue;
					if (t.duration <= 0) { current = t.to; time = 0; }
					else { active = t; nextTime = 0; progress = 0; }
					return;
				}
		}

		void Place()
		{
			if (rest == null) rest = new Dictionary<string, Vector3>();
			float t = time % 1;
			foreach (string child in runtimeAnimatorController.placed)
			{
				Transform box = transform.Find(child);
				if (box == null) continue;
				if (!rest.ContainsKey(child)) rest[child] = box.localPosition;
				Vector3 p = rest[child];
				foreach (var k in current.keys) if (k.child == child && k.from <= t) p = k.position;
				box.localPosition = p;
			}
		}
	}
}
