// Stand-in for the Unity engine (UnityEngine): the object model. Not Unity's code; written from the project's calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityStandIn;

namespace UnityEngine
{
	/// <summary>Base of everything the engine owns. A destroyed object compares equal to null, as in Unity.</summary>
	public class Object
	{
		static int _nextId;
		readonly int _id = ++_nextId;
		internal bool destroyed;

		public virtual string name { get; set; }

		public int GetInstanceID() => _id;

		public static bool operator ==(Object x, Object y)
		{
			var xNull = x is null || x.destroyed;
			var yNull = y is null || y.destroyed;
			if (xNull || yNull)
				return xNull && yNull;
			return ReferenceEquals(x, y);
		}

		public static bool operator !=(Object x, Object y) => !(x == y);

		public static implicit operator bool(Object obj) => obj != null;

		public override bool Equals(object other) => other is Object o ? this == o : other is null && destroyed;

		public override int GetHashCode() => _id;

		/// <summary>
		/// The type name here is the short one, as "Cube (GameObject)"; Unity writes the full one,
		/// as "Cube (UnityEngine.GameObject)".
		/// </summary>
		public override string ToString() => $"{name} ({GetType().Name})";

		/// <summary>Destroys the object at the end of the current frame.</summary>
		public static void Destroy(Object obj)
		{
			if (obj is null || obj.destroyed)
				return;
			PlayerLoop.ScheduleDestroy(obj);
		}

		/// <summary>
		/// The delay is ignored in this stub: the object goes at the end of the current frame,
		/// unlike Unity, which destroys it only once t seconds have passed.
		/// </summary>
		public static void Destroy(Object obj, float t) => Destroy(obj);

		/// <summary>No scene is ever loaded here (see SceneManager), so every object already outlives a load.</summary>
		public static void DontDestroyOnLoad(Object target)
		{
		}

		public static T Instantiate<T>(T original) where T : Object => Instantiate(original, null);

		public static T Instantiate<T>(T original, Transform parent) where T : Object => Instantiate(original, parent, false);

		public static T Instantiate<T>(T original, Transform parent, bool instantiateInWorldSpace) where T : Object
		{
			if (original is null)
				throw new ArgumentException("The Object you want to instantiate is null.");
			switch (original)
			{
				case GameObject go:
					return (T)(Object)Cloner.Clone(go, parent);
				case Component c:
					var copy = Cloner.Clone(c.gameObject, parent);
					return (T)(Object)copy.GetComponents(c.GetType()).ElementAt(Array.IndexOf(c.gameObject.GetComponents(c.GetType()).ToArray(), c));
				default:
					return (T)Cloner.CloneAsset(original);
			}
		}

		public static T[] FindObjectsOfType<T>() where T : Object =>
			PlayerLoop.SceneObjects.Where(x => x.activeInHierarchy).SelectMany(x => x.components).OfType<T>().Concat(PlayerLoop.SceneObjects.Where(x => x.activeInHierarchy).OfType<T>()).ToArray();
	}

	/// <summary>An object of the scene: a name, an active flag, a <see cref="Transform"/> and components.</summary>
	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		bool _activeSelf = true;
		internal bool isAsset;

		public GameObject(string name) : this(name, false)
		{
			PlayerLoop.Register(this);
		}

		/// <summary>A bare object: a prefab asset when <paramref name="asset"/>, not yet in the scene.</summary>
		internal GameObject(string name, bool asset)
		{
			this.name = name;
			isAsset = asset;
			components.Add(new Transform { gameObject = this });
		}

		public Transform transform => (Transform)components[0];

		public GameObject gameObject => this;

		public bool activeSelf => _activeSelf;

		public bool activeInHierarchy => !destroyed && _activeSelf && (transform.parent is null || transform.parent.gameObject.activeInHierarchy);

		public void SetActive(bool value)
		{
			if (_activeSelf == value)
				return;
			var before = activeInHierarchy;
			_activeSelf = value;
			if (!isAsset && before != activeInHierarchy)
				PlayerLoop.ActiveChanged(this, activeInHierarchy);
		}

		public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

		public Component AddComponent(Type type)
		{
			if (type == typeof(RectTransform))
				return ReplaceTransform();
			foreach (RequireComponent required in type.GetCustomAttributes(typeof(RequireComponent), true))
				if (GetComponent(required.m_Type0) == null)
					AddComponent(required.m_Type0);
			var component = (Component)Activator.CreateInstance(type, true);
			component.gameObject = this;
			components.Add(component);
			if (!isAsset)
				PlayerLoop.Added(component);
			return component;
		}

		/// <summary>Turns the <see cref="Transform"/> into a <see cref="RectTransform"/>, as Unity does for UI objects.</summary>
		internal RectTransform ReplaceTransform()
		{
			if (components[0] is RectTransform rect)
				return rect;
			var old = transform;
			rect = new RectTransform { gameObject = this };
			rect.CopyFrom(old);
			components[0] = rect;
			return rect;
		}

		public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));

		public Component GetComponent(Type type) => components.FirstOrDefault(type.IsInstanceOfType);

		public T[] GetComponents<T>() => components.OfType<T>().ToArray();

		internal IEnumerable<Component> GetComponents(Type type) => components.Where(type.IsInstanceOfType);

		public T GetComponentInChildren<T>() => GetComponentInChildren<T>(false);

		public T GetComponentInChildren<T>(bool includeInactive) => GetComponentsInChildren<T>(includeInactive).FirstOrDefault();

		public T[] GetComponentsInChildren<T>() => GetComponentsInChildren<T>(false);

		public T[] GetComponentsInChildren<T>(bool includeInactive) =>
			transform.SelfAndDescendants().Where(x => includeInactive || x.gameObject.activeInHierarchy).SelectMany(x => x.gameObject.components.OfType<T>()).ToArray();

		public void GetComponentsInChildren<T>(bool includeInactive, List<T> result)
		{
			result.Clear();
			result.AddRange(GetComponentsInChildren<T>(includeInactive));
		}

		/// <summary>
		/// This stub also searches inactive objects; Unity's GetComponentInParent without
		/// includeInactive skips components on inactive objects.
		/// </summary>
		public T GetComponentInParent<T>()
		{
			for (var t = transform; t != null; t = t.parent)
			{
				var c = t.gameObject.GetComponent<T>();
				if (c != null)
					return c;
			}
			return default;
		}

		/// <summary>The first active object of the scene with that name.</summary>
		public static GameObject Find(string name) => PlayerLoop.SceneObjects.FirstOrDefault(x => x.name == name && x.activeInHierarchy);
	}

	/// <summary>A part of a <see cref="GameObject"/>.</summary>
	public class Component : Object
	{
		internal GameObject owner;

		public GameObject gameObject { get => owner; internal set => owner = value; }

		public Transform transform => gameObject.transform;

		public override string name { get => gameObject.name; set => gameObject.name = value; }

		public T GetComponent<T>() => gameObject.GetComponent<T>();

		public Component GetComponent(Type type) => gameObject.GetComponent(type);

		public T[] GetComponents<T>() => gameObject.GetComponents<T>();

		public T GetComponentInChildren<T>() => gameObject.GetComponentInChildren<T>();

		public T GetComponentInChildren<T>(bool includeInactive) => gameObject.GetComponentInChildren<T>(includeInactive);

		public T[] GetComponentsInChildren<T>() => gameObject.GetComponentsInChildren<T>();

		public T[] GetComponentsInChildren<T>(bool includeInactive) => gameObject.GetComponentsInChildren<T>(includeInactive);

		public void GetComponentsInChildren<T>(bool includeInactive, List<T> result) => gameObject.GetComponentsInChildren(includeInactive, result);

		public T GetComponentInParent<T>() => gameObject.GetComponentInParent<T>();
	}

	/// <summary>A component that can be switched on and off.</summary>
	public class Behaviour : Component
	{
		bool _enabled = true;

		public bool enabled
		{
			get => _enabled;
			set
			{
				if (_enabled == value)
					return;
				_enabled = value;
				if (gameObject != null && !gameObject.isAsset && gameObject.activeInHierarchy)
					PlayerLoop.EnabledChanged(this, value);
			}
		}

		public bool isActiveAndEnabled => _enabled && gameObject != null && gameObject.activeInHierarchy;
	}

	/// <summary>A script component: gets Awake, OnEnable, Start, Update, LateUpdate, OnDisable and OnDestroy, and runs coroutines.</summary>
	public class MonoBehaviour : Behaviour
	{
		/// <summary>
		/// This stub starts the coroutine and runs it to its first yield even when the object is
		/// inactive, and the next Coroutines.Resume stops it; Unity refuses to start it there and
		/// logs an error.
		/// </summary>
		public Coroutine StartCoroutine(IEnumerator routine) => Coroutines.Start(this, routine);

		public void StopCoroutine(Coroutine routine) => Coroutines.Stop(routine);

		public void StopAllCoroutines() => Coroutines.StopAll(this);
	}

	/// <summary>The position, rotation and scale of a <see cref="GameObject"/>, and its place in the hierarchy.</summary>
	public class Transform : Component, IEnumerable
	{
		Transform _parent;
		readonly List<Transform> _children = new List<Transform>();

		public Vector3 localPosition { get; set; }
		public Quaternion localRotation { get; set; } = Quaternion.identity;
		public Vector3 localScale { get; set; } = Vector3.one;

		public Vector3 position
		{
			get => _parent is null ? localPosition : _parent.position + Vector3.Scale(_parent.lossyScale, _parent.rotation * localPosition);
			set => localPosition = _parent is null ? value : Vector3.Scale(Inverse(_parent.lossyScale), Quaternion.Inverse(_parent.rotation) * (value - _parent.position));
		}

		public Quaternion rotation
		{
			get => _parent is null ? localRotation : _parent.rotation * localRotation;
			set => localRotation = _parent is null ? value : Quaternion.Inverse(_parent.rotation) * value;
		}

		public Vector3 lossyScale => _parent is null ? localScale : Vector3.Scale(_parent.lossyScale, localScale);

		/// <summary>Turns the object by <paramref name="eulers"/> degrees about its own axes.</summary>
		public void Rotate(Vector3 eulers) => localRotation = localRotation * Quaternion.Euler(eulers.x, eulers.y, eulers.z);

		static Vector3 Inverse(Vector3 v) => new Vector3(v.x == 0 ? 0 : 1 / v.x, v.y == 0 ? 0 : 1 / v.y, v.z == 0 ? 0 : 1 / v.z);

		public Transform parent { get => _parent; set => SetParent(value); }

		public void SetParent(Transform p) => SetParent(p, true);

		public void SetParent(Transform p, bool worldPositionStays)
		{
			if (ReferenceEquals(p, _parent))
				return;
			var world = position;
			var wasActive = gameObject.activeInHierarchy;
			_parent?._children.Remove(this);
			_parent = p;
			p?._children.Add(this);
			if (worldPositionStays)
				position = world;
			if (!gameObject.isAsset)
				PlayerLoop.ParentChanged(gameObject, wasActive);
		}

		internal void AttachChild(Transform child)
		{
			child._parent = this;
			_children.Add(child);
		}

		internal void DetachFromParent()
		{
			_parent?._children.Remove(this);
			_parent = null;
		}

		public void SetAsFirstSibling() => SetSiblingIndex(0);

		public void SetAsLastSibling() => SetSiblingIndex(int.MaxValue);

		public void SetSiblingIndex(int index)
		{
			// A root object keeps its place in this stub; in Unity, a root transform is moved
			// among the scene's root objects.
			if (_parent is null)
				return;
			_parent._children.Remove(this);
			_parent._children.Insert(Math.Max(0, Math.Min(index, _parent._children.Count)), this);
		}

		/// <summary>The child at a path of names separated by '/'.</summary>
		public Transform Find(string n)
		{
			var current = this;
			foreach (var part in n.Split('/'))
			{
				current = current._children.FirstOrDefault(x => x.gameObject.name == part);
				if (current is null)
					return null;
			}
			return current;
		}

		internal IEnumerable<Transform> SelfAndDescendants()
		{
			yield return this;
			foreach (var child in _children.ToArray())
				foreach (var t in child.SelfAndDescendants())
					yield return t;
		}

		internal virtual void CopyFrom(Transform other)
		{
			localPosition = other.localPosition;
			localRotation = other.localRotation;
			localScale = other.localScale;
		}

		public IEnumerator GetEnumerator() => _children.ToList().GetEnumerator();
	}

	/// <summary>A UI object's rectangle: anchors, pivot, position and size.</summary>
	public sealed class RectTransform : Transform
	{
		public Vector2 anchorMin { get; set; } = new Vector2(0.5f, 0.5f);
		public Vector2 anchorMax { get; set; } = new Vector2(0.5f, 0.5f);
		public Vector2 pivot { get; set; } = new Vector2(0.5f, 0.5f);
		public Vector2 sizeDelta { get; set; } = new Vector2(100, 100);

		public Vector2 anchoredPosition
		{
			get => new Vector2(localPosition.x, localPosition.y);
			set => localPosition = new Vector3(value.x, value.y, localPosition.z);
		}

		/// <summary>The rectangle in local space; without a layout pass its size is <see cref="sizeDelta"/>.</summary>
		public Rect rect => new Rect(-pivot.x * sizeDelta.x, -pivot.y * sizeDelta.y, sizeDelta.x, sizeDelta.y);

		/// <summary>The corners in world space: bottom left, top left, top right, bottom right.</summary>
		public void GetWorldCorners(Vector3[] fourCornersArray)
		{
			var r = rect;
			var scale = lossyScale;
			var p = position;
			fourCornersArray[0] = p + Vector3.Scale(scale, new Vector3(r.xMin, r.yMin));
			fourCornersArray[1] = p + Vector3.Scale(scale, new Vector3(r.xMin, r.yMax));
			fourCornersArray[2] = p + Vector3.Scale(scale, new Vector3(r.xMax, r.yMax));
			fourCornersArray[3] = p + Vector3.Scale(scale, new Vector3(r.xMax, r.yMin));
		}

		internal override void CopyFrom(Transform other)
		{
			base.CopyFrom(other);
			if (other is RectTransform r)
			{
				anchorMin = r.anchorMin;
				anchorMax = r.anchorMax;
				pivot = r.pivot;
				sizeDelta = r.sizeDelta;
			}
		}
	}

	/// <summary>Marks a field that the scene or prefab fills.</summary>
	[AttributeUsage(AttributeTargets.Field)]
	public sealed class SerializeField : Attribute
	{
	}

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public sealed class RequireComponent : Attribute
	{
		/// <summary>
		/// Unity also has constructors for two and three required types; this stub holds only one,
		/// so GameObject.AddComponent adds only m_Type0.
		/// </summary>
		public RequireComponent(Type requiredComponent) => m_Type0 = requiredComponent;

		public Type m_Type0;
	}

	[AttributeUsage(AttributeTargets.Class)]
	public sealed class AddComponentMenu : Attribute
	{
		public AddComponentMenu(string menuName)
		{
		}
	}

	[AttributeUsage(AttributeTargets.Method)]
	public sealed class ContextMenu : Attribute
	{
		public ContextMenu(string itemName)
		{
		}
	}
}
