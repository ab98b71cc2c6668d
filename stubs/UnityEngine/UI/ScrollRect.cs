// Stand-in for Unity UI (UnityEngine.UI): ScrollRect. Nothing is laid out, so the content does not move: the
// normalized positions are kept as values, which settle back into 0..1 (unless unrestricted), and a velocity left
// by a drag decays with the deceleration rate. Not Unity's code.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	public class ScrollRect : UIBehaviour, IBeginDragHandler, IEndDragHandler
	{
		public enum MovementType
		{
			Unrestricted,
			Elastic,
			Clamped,
		}

		public enum ScrollbarVisibility
		{
			Permanent,
			AutoHide,
			AutoHideAndExpandViewport,
		}

		bool _dragging;

		public RectTransform content { get; set; }
		public RectTransform viewport { get; set; }
		public bool horizontal { get; set; } = true;
		public bool vertical { get; set; } = true;
		public MovementType movementType { get; set; } = MovementType.Elastic;
		public bool inertia { get; set; } = true;
		public float decelerationRate { get; set; } = 0.135f;
		public float scrollSensitivity { get; set; } = 1;
		public Vector2 velocity { get; set; }
		public Scrollbar horizontalScrollbar { get; set; }
		public Scrollbar verticalScrollbar { get; set; }
		public ScrollbarVisibility horizontalScrollbarVisibility { get; set; }
		public ScrollbarVisibility verticalScrollbarVisibility { get; set; }
		public float horizontalNormalizedPosition { get; set; }
		public float verticalNormalizedPosition { get; set; }

		public virtual void OnBeginDrag(PointerEventData eventData)
		{
			_dragging = true;
			velocity = Vector2.zero;
		}

		public virtual void OnEndDrag(PointerEventData eventData) => _dragging = false;

		protected virtual void LateUpdate()
		{
			if (movementType != MovementType.Unrestricted && !_dragging)
			{
				horizontalNormalizedPosition = Mathf.Clamp01(horizontalNormalizedPosition);
				verticalNormalizedPosition = Mathf.Clamp01(verticalNormalizedPosition);
			}
			if (_dragging || velocity == Vector2.zero)
				return;
			if (!inertia)
			{
				velocity = Vector2.zero;
				return;
			}
			var v = velocity * Mathf.Pow(decelerationRate, Time.unscaledDeltaTime);
			velocity = new Vector2(Mathf.Abs(v.x) < 1 ? 0 : v.x, Mathf.Abs(v.y) < 1 ? 0 : v.y);
		}
	}
}
