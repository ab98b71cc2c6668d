// Stand-in for the Unity engine (UnityEngine): the parts of the UI canvas that live in UnityEngine: CanvasRenderer,
// CanvasGroup, raycast filters, RectTransformUtility, RectOffset and UIVertex. Nothing is drawn; values are kept.
using System;

namespace UnityEngine
{
	/// <summary>Holds the colour that a graphic is drawn with (faded by Graphic.CrossFadeColor/CrossFadeAlpha).</summary>
	public sealed class CanvasRenderer : Component
	{
		Color _color = Color.white;

		public Color GetColor() => _color;

		public void SetColor(Color color) => _color = color;

		public float GetAlpha() => _color.a;

		public void SetAlpha(float alpha) => _color.a = alpha;
	}

	/// <summary>Lets a UI object be hit by raycasts at some points only.</summary>
	public interface ICanvasRaycastFilter
	{
		bool IsRaycastLocationValid(Vector2 sp, Camera eventCamera);
	}

	/// <summary>Settings for a UI subtree; raycasts do not hit objects under a group that does not block them.</summary>
	public sealed class CanvasGroup : Behaviour, ICanvasRaycastFilter
	{
		public float alpha { get; set; } = 1;
		public bool blocksRaycasts { get; set; } = true;
		public bool interactable { get; set; } = true;

		public bool IsRaycastLocationValid(Vector2 sp, Camera eventCamera) => blocksRaycasts;
	}

	/// <summary>Conversions between screen and UI space; the stand-in's screen space is world space.</summary>
	public static class RectTransformUtility
	{
		public static Vector2 WorldToScreenPoint(Camera cam, Vector3 worldPoint) => new Vector2(worldPoint.x, worldPoint.y);

		/// <summary>The screen point in the rectangle's local space (origin at its pivot).</summary>
		public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint)
		{
			var scale = rect.lossyScale;
			var local = Quaternion.Inverse(rect.rotation) * ((Vector3)screenPoint - rect.position);
			localPoint = new Vector2(scale.x == 0 ? 0 : local.x / scale.x, scale.y == 0 ? 0 : local.y / scale.y);
			return true;
		}
	}

	[Serializable]
	public class RectOffset
	{
		public int top { get; set; }
	}

	/// <summary>A vertex of a UI mesh.</summary>
	public struct UIVertex
	{
		public Vector3 position;
		public Color32 color;
	}
}
