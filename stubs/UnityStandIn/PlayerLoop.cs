// Stand-in for the Unity engine: the player loop that the host steps frame by frame (Unity's own loop is not
// public API). It sends the lifecycle messages, runs coroutines and posted continuations, and destroys objects.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;
using UnityEngine;
using Object = UnityEngine.Object;

namespace UnityStandIn
{
	public static class PlayerLoop
	{
		static readonly List<GameObject> _objects = new List<GameObject>();
		static readonly HashSet<MonoBehaviour> _awoken = new HashSet<MonoBehaviour>();
		static readonly HashSet<MonoBehaviour> _enabled = new HashSet<MonoBehaviour>();
		static readonly HashSet<MonoBehaviour> _started = new HashSet<MonoBehaviour>();
		static readonly List<MonoBehaviour> _startPending = new List<MonoBehaviour>();
		static readonly List<Object> _destroyQueue = new List<Object>();
		static readonly Dictionary<(Type, string), MethodInfo> _messages = new Dictionary<(Type, string), MethodInfo>();
		static readonly MainThreadContext _context = new MainThreadContext();

		/// <summary>Game time that one frame advances (before <see cref="Time.timeScale"/>).</summary>
		public static float FrameSeconds { get; set; } = 1 / 30f;

		/// <summary>Set when the game calls <see cref="Application.Quit"/>.</summary>
		public static bool QuitRequested { get; internal set; }

		internal static IEnumerable<GameObject> SceneObjects => _objects.Where(x => !x.destroyed);

		/// <summary>The objects at the top of the scene's hierarchy.</summary>
		public static IEnumerable<GameObject> Roots => SceneObjects.Where(x => x.transform.parent is null).ToArray();

		/// <summary>Makes continuations of awaited tasks run on the loop's thread, between frames' steps, as in Unity.</summary>
		public static void Install() => SynchronizationContext.SetSynchronizationContext(_context);

		/// <summary>Runs one frame: Start, Update, posted continuations, coroutines, LateUpdate, then destroys.</summary>
		public static void Frame()
		{
			Install();
			Time.Advance(FrameSeconds);
			Input.BeginFrame();
			while (_startPending.Count > 0)
			{
				var pending = _startPending.ToArray();
				_startPending.Clear();
				foreach (var behaviour in pending)
					if (!behaviour.destroyed && _started.Add(behaviour))
						Send(behaviour, "Start");
			}
			foreach (var behaviour in Running())
				Send(behaviour, "Update");
			_context.Drain();
			Coroutines.Resume();
			_context.Drain();
			foreach (var behaviour in Running())
				Send(behaviour, "LateUpdate");
			DestroyScheduled();
		}

		/// <summary>Runs frames until the game time has advanced by <paramref name="seconds"/>.</summary>
		public static void Run(float seconds)
		{
			var end = Time.unscaledTime + seconds - FrameSeconds / 2;
			do
				Frame();
			while (Time.unscaledTime < end);
		}

		/// <summary>Runs frames until <paramref name="condition"/> holds; false if it still fails after <paramref name="maxFrames"/>.</summary>
		public static bool RunUntil(Func<bool> condition, int maxFrames = 3000)
		{
			for (var i = 0; i < maxFrames; i++)
			{
				if (condition())
					return true;
				Frame();
			}
			return condition();
		}

		/// <summary>Destroys every object and clears the loop (between tests).</summary>
		public static void Reset()
		{
			foreach (var root in Roots)
				DestroyNow(root);
			_objects.Clear();
			_awoken.Clear();
			_enabled.Clear();
			_started.Clear();
			_startPending.Clear();
			_destroyQueue.Clear();
			Coroutines.Clear();
			_context.Clear();
			Time.Reset();
			Application.ClearLogListeners();
			QuitRequested = false;
		}

		static IEnumerable<MonoBehaviour> Running() =>
			_started.Where(x => !x.destroyed && _enabled.Contains(x)).ToArray();

		internal static void Register(GameObject go) => _objects.Add(go);

		internal static void Added(Component component)
		{
			if (component is MonoBehaviour behaviour && component.gameObject.activeInHierarchy)
				Enable(behaviour);
		}

		internal static void ActiveChanged(GameObject go, bool active) => Walk(go.transform, active);

		internal static void ParentChanged(GameObject go, bool wasActive)
		{
			if (wasActive != go.activeInHierarchy)
				Walk(go.transform, go.activeInHierarchy);
			foreach (var t in go.transform.SelfAndDescendants())
				foreach (var behaviour in t.gameObject.components.OfType<MonoBehaviour>().ToArray())
					if (_awoken.Contains(behaviour))
						Send(behaviour, "OnTransformParentChanged");
		}

		internal static void EnabledChanged(Behaviour behaviour, bool enabled)
		{
			if (!(behaviour is MonoBehaviour mono))
				return;
			if (enabled)
				Enable(mono);
			else
				Disable(mono);
		}

		/// <summary>Enables or disables the components of a subtree whose active state has just changed.</summary>
		static void Walk(Transform t, bool active)
		{
			foreach (var behaviour in t.gameObject.components.OfType<MonoBehaviour>().ToArray())
			{
				if (active)
					Enable(behaviour);
				else
					Disable(behaviour);
			}
			foreach (Transform child in t)
				if (child.gameObject.activeSelf)
					Walk(child, active);
		}

		static void Enable(MonoBehaviour behaviour)
		{
			if (_awoken.Add(behaviour))
				Send(behaviour, "Awake");
			if (behaviour.destroyed || !behaviour.enabled || !behaviour.gameObject.activeInHierarchy || !_enabled.Add(behaviour))
				return;
			Send(behaviour, "OnEnable");
			if (!_started.Contains(behaviour) && !_startPending.Contains(behaviour))
				_startPending.Add(behaviour);
		}

		static void Disable(MonoBehaviour behaviour)
		{
			if (!_enabled.Remove(behaviour))
				return;
			Send(behaviour, "OnDisable");
			if (!behaviour.gameObject.activeInHierarchy)
				Coroutines.StopAll(behaviour);
		}

		internal static void ScheduleDestroy(Object obj)
		{
			if (!_destroyQueue.Contains(obj))
				_destroyQueue.Add(obj);
		}

		static void DestroyScheduled()
		{
			while (_destroyQueue.Count > 0)
			{
				var queue = _destroyQueue.ToArray();
				_destroyQueue.Clear();
				foreach (var obj in queue)
					DestroyNow(obj);
			}
		}

		internal static void DestroyNow(Object obj)
		{
			if (obj is null || obj.destroyed)
				return;
			switch (obj)
			{
				case GameObject go:
					foreach (var t in go.transform.SelfAndDescendants().Reverse().ToArray())
					{
						foreach (var c in t.gameObject.components.ToArray().Reverse())
							DestroyComponent(c);
						t.gameObject.destroyed = true;
						_objects.Remove(t.gameObject);
					}
					go.transform.DetachFromParent();
					break;
				case Transform t:
					DestroyNow(t.gameObject);
					break;
				case Component c:
					DestroyComponent(c);
					c.gameObject.components.Remove(c);
					break;
				default:
					obj.destroyed = true;
					break;
			}
		}

		static void DestroyComponent(Component c)
		{
			if (c is MonoBehaviour behaviour)
			{
				Disable(behaviour);
				Coroutines.StopAll(behaviour);
				if (_awoken.Remove(behaviour))
					Send(behaviour, "OnDestroy");
				_started.Remove(behaviour);
				_startPending.Remove(behaviour);
			}
			c.destroyed = true;
		}

		/// <summary>Calls a message method (Awake, Update …) declared anywhere in the behaviour's class hierarchy.</summary>
		static void Send(MonoBehaviour behaviour, string message)
		{
			var type = behaviour.GetType();
			if (!_messages.TryGetValue((type, message), out var method))
			{
				for (var t = type; method == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
					method = t.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
				_messages[(type, message)] = method;
			}
			if (method == null)
				return;
			try
			{
				method.Invoke(behaviour, null);
			}
			catch (TargetInvocationException e)
			{
				Debug.LogException(e.InnerException);
			}
		}

		/// <summary>Runs what other threads post (await continuations) on the loop's thread, once per frame step.</summary>
		sealed class MainThreadContext : SynchronizationContext
		{
			readonly Queue<(SendOrPostCallback, object)> _queue = new Queue<(SendOrPostCallback, object)>();

			public override void Post(SendOrPostCallback d, object state)
			{
				lock (_queue)
					_queue.Enqueue((d, state));
			}

			public override void Send(SendOrPostCallback d, object state)
			{
				if (Current == this)
					d(state);
				else
					using (var done = new ManualResetEventSlim())
					{
						Post(x => { try { d(x); } finally { done.Set(); } }, state);
						done.Wait();
					}
			}

			public override SynchronizationContext CreateCopy() => this;

			public void Drain()
			{
				while (true)
				{
					(SendOrPostCallback, object) item;
					lock (_queue)
					{
						if (_queue.Count == 0)
							return;
						item = _queue.Dequeue();
					}
					try
					{
						item.Item1(item.Item2);
					}
					catch (Exception e)
					{
						Debug.LogException(e);
					}
				}
			}

			public void Clear()
			{
				lock (_queue)
					_queue.Clear();
			}
		}
	}
}
