// Stand-in for Unity UI (UnityEngine.EventSystems): the event system (selection and raycasts) and its event data.
// Not Unity's code; written from the project's calls.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.UI;
using UnityStandIn;

namespace UnityEngine.EventSystems
{
	public class BaseEventData
	{
		public BaseEventData(EventSystem eventSystem)
		{
		}
	}

	public class PointerEventData : BaseEventData
	{
		public PointerEventData(EventSystem eventSystem) : base(eventSystem)
		{
		}

		/// <summary>The pointer's screen position (the stand-in's screen space is world space).</summary>
		public Vector2 position { get; set; }
	}

	public struct RaycastResult
	{
		public GameObject gameObject { get; set; }
	}

	/// <summary>Keeps the selected object and finds the UI objects under a screen point.</summary>
	public class EventSystem : UIBehaviour
	{
		static EventSystem _current;
		GameObject _selected;
		bool _selecting;

		/// <summary>The scene's event system, made on first use.</summary>
		public static EventSystem current
		{
			get
			{
				if (_current == null)
					_current = new GameObject("EventSystem").AddComponent<EventSystem>();
				return _current;
			}
		}

		public GameObject currentSelectedGameObject => _selected == null ? null : _selected;

		/// <summary>Deselects the selected object and selects <paramref name="selected"/>, telling both.</summary>
		public void SetSelectedGameObject(GameObject selected)
		{
			if (_selecting || selected == currentSelectedGameObject)
				return;
			_selecting = true;
			try
			{
				var data = new BaseEventData(this);
				Execute<IDeselectHandler>(currentSelectedGameObject, x => x.OnDeselect(data));
				_selected = selected;
				Execute<ISelectHandler>(selected, x => x.OnSelect(data));
			}
			finally
			{
				_selecting = false;
			}
		}

		/// <summary>
		/// Every active raycast target (a <see cref="Graphic"/> with raycastTarget, or a <see cref="Selectable"/>) whose
		/// world rectangle holds the point and which no <see cref="ICanvasRaycastFilter"/> on it or above it (such as a
		/// <see cref="CanvasGroup"/> that does not block raycasts) refuses; topmost (last in hierarchy order) first.
		/// </summary>
		public void RaycastAll(PointerEventData eventData, List<RaycastResult> raycastResults)
		{
			raycastResults.Clear();
			var hits = new List<GameObject>();
			foreach (var root in PlayerLoop.Roots)
				foreach (var t in root.transform.SelfAndDescendants())
					if (IsHit(t, eventData.position))
						hits.Add(t.gameObject);
			for (var i = hits.Count - 1; i >= 0; i--)
				raycastResults.Add(new RaycastResult { gameObject = hits[i] });
		}

		static bool IsHit(Transform t, Vector2 point)
		{
			if (!t.gameObject.activeInHierarchy || !(t is RectTransform rect))
				return false;
			var target = t.gameObject.GetComponents<Behaviour>().Any(x => x.isActiveAndEnabled && (x is Graphic g ? g.raycastTarget : x is Selectable));
			if (!target)
				return false;
			var corners = new Vector3[4];
			rect.GetWorldCorners(corners);
			var xMin = Math.Min(corners[0].x, corners[2].x);
			var xMax = Math.Max(corners[0].x, corners[2].x);
			var yMin = Math.Min(corners[0].y, corners[2].y);
			var yMax = Math.Max(corners[0].y, corners[2].y);
			if (point.x < xMin || point.x > xMax || point.y < yMin || point.y > yMax)
				return false;
			for (var p = t; p != null; p = p.parent)
				foreach (var filter in p.gameObject.GetComponents<ICanvasRaycastFilter>())
					if ((!(filter is Behaviour b) || b.enabled) && !filter.IsRaycastLocationValid(point, null))
						return false;
			return true;
		}

		/// <summary>Sends an event to every active and enabled component of <paramref name="target"/> that handles it.</summary>
		internal static void Execute<T>(GameObject target, Action<T> send)
		{
			if (target == null)
				return;
			foreach (var handler in target.GetComponents<T>())
				if (!(handler is Behaviour b) || b.isActiveAndEnabled)
					send(handler);
		}
	}
}
