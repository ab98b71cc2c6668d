// Stand-in for the Unity engine (UnityEngine): Animator and its controller types, as a small state machine over the
// states the game names (Idle, Show, Active, Hide). No animation is played. Not Unity's code.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class AnimationClip : Object
	{
	}

	public class AnimationClipPair
	{
		public AnimationClip originalClip;
		public AnimationClip overrideClip;
	}

	public class AnimatorControllerParameter
	{
		public string name { get; set; }
	}

	/// <summary>An animator controller asset; a stand-in controller plays one placeholder clip.</summary>
	public class RuntimeAnimatorController : Object
	{
		internal virtual AnimationClip[] animationClips { get; } = { new AnimationClip { name = "clip" } };
	}

	/// <summary>A controller that plays another controller's states with some clips replaced.</summary>
	public class AnimatorOverrideController : RuntimeAnimatorController
	{
		RuntimeAnimatorController _controller;
		AnimationClipPair[] _pairs = new AnimationClipPair[0];

		public RuntimeAnimatorController runtimeAnimatorController
		{
			get => _controller;
			set
			{
				_controller = value;
				_pairs = value == null ? new AnimationClipPair[0] : value.animationClips.Select(x => new AnimationClipPair { originalClip = x }).ToArray();
			}
		}

		internal override AnimationClip[] animationClips => _pairs.Select(x => x.overrideClip == null ? x.originalClip : x.overrideClip).ToArray();

		/// <summary>One pair per clip of the overridden controller.</summary>
		[Obsolete("Obsolete in Unity since 2017.")]
		public AnimationClipPair[] clips
		{
			get => _pairs;
			set => _pairs = value ?? new AnimationClipPair[0];
		}
	}

	/// <summary>The state an animator is in.</summary>
	public struct AnimatorStateInfo
	{
		readonly string _name;

		internal AnimatorStateInfo(string name) => _name = name;

		/// <summary>Whether the state has this name (alone or after its layer, as "Base Layer.Idle").</summary>
		public bool IsName(string name) => _name != null && (name == _name || name.EndsWith("." + _name, StringComparison.Ordinal));
	}

	/// <summary>Told when its animator enters and leaves states.</summary>
	public abstract class StateMachineBehaviour : Object
	{
		public virtual void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
		{
		}

		public virtual void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
		{
		}
	}

	/// <summary>
	/// The state machine that the game's animator controllers share: it starts in "Idle"; trigger "Show" (or the bool
	/// "Loading" turning true) moves to "Show" and from there to "Active"; "Hide" (or "Loading" turning false) to "Hide"
	/// and then "Idle"; "Reset" to "Idle"; any other trigger to the state of its name. One move per frame, so a passing
	/// state (Show, Hide) lasts a frame; each move calls OnStateExit for the old state, then OnStateEnter for the new one,
	/// on the animator's StateMachineBehaviours. Disabling the animator puts it back to "Idle" and forgets its
	/// parameters, as Unity does.
	/// </summary>
	/// <remarks>A MonoBehaviour here (a Behaviour in Unity), so that the player loop steps it every frame.</remarks>
	public class Animator : MonoBehaviour
	{
		const string Idle = "Idle";
		const string Loading = "Loading";

		/// <summary>Run-time state; not copied by Instantiate (a copy starts in Idle with no behaviours made yet).</summary>
		sealed class Machine
		{
			public string state = Idle;
			public int enteredFrame;
			public readonly List<string> triggers = new List<string>();
			public readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
			public readonly List<StateMachineBehaviour> behaviours = new List<StateMachineBehaviour>();
		}

		readonly Machine _machine = new Machine();

		public RuntimeAnimatorController runtimeAnimatorController { get; set; } = new RuntimeAnimatorController { name = "controller" };

		/// <summary>The names of the controller's parameters: those the prefab table gives the prefab (none if it gives none).</summary>
		internal string[] parameterNames = new string[0];

		public AnimatorControllerParameter[] parameters => parameterNames.Select(x => new AnimatorControllerParameter { name = x }).ToArray();

		public void SetTrigger(string name)
		{
			if (!_machine.triggers.Contains(name))
				_machine.triggers.Add(name);
		}

		public void ResetTrigger(string name) => _machine.triggers.Remove(name);

		public void SetBool(string name, bool value) => _machine.bools[name] = value;

		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) => new AnimatorStateInfo(_machine.state);

		/// <summary>The behaviour of that type on this animator's states, made on first use.</summary>
		public T GetBehaviour<T>() where T : StateMachineBehaviour
		{
			var behaviour = _machine.behaviours.OfType<T>().FirstOrDefault();
			if (behaviour == null)
			{
				behaviour = (T)Activator.CreateInstance(typeof(T), true);
				_machine.behaviours.Add(behaviour);
			}
			return behaviour;
		}

		void Update()
		{
			var m = _machine;
			if (m.state == "Show" || m.state == "Hide")
			{
				if (Time.frameCount > m.enteredFrame)
					Move(m.state == "Show" ? "Active" : Idle);
				return;
			}
			if (m.bools.TryGetValue(Loading, out var loading))
			{
				if (loading && m.state == Idle)
				{
					Move("Show");
					return;
				}
				if (!loading && m.state == "Active")
				{
					Move("Hide");
					return;
				}
			}
			while (m.triggers.Count > 0)
			{
				var trigger = m.triggers[0];
				m.triggers.RemoveAt(0);
				var target = trigger == "Reset" ? Idle : trigger;
				if (target != m.state)
				{
					Move(target);
					return;
				}
			}
		}

		void OnDisable()
		{
			_machine.state = Idle;
			_machine.triggers.Clear();
			_machine.bools.Clear();
		}

		void Move(string state)
		{
			var from = new AnimatorStateInfo(_machine.state);
			_machine.state = state;
			_machine.enteredFrame = Time.frameCount;
			var to = new AnimatorStateInfo(state);
			var behaviours = _machine.behaviours.ToArray();
			foreach (var behaviour in behaviours)
				Notify(() => behaviour.OnStateExit(this, from, 0));
			foreach (var behaviour in behaviours)
				Notify(() => behaviour.OnStateEnter(this, to, 0));
		}

		static void Notify(Action call)
		{
			try
			{
				call();
			}
			catch (Exception e)
			{
				Debug.LogException(e);
			}
		}
	}
}
