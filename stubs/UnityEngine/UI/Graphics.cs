// Stand-in for Unity UI (UnityEngine.UI): graphics (Graphic, Image, RawImage, Text). Nothing is drawn; colours,
// sprites and texts are kept, and cross-fades really tween the CanvasRenderer's colour over game time.
// Not Unity's code; written from the project's calls.
using System.Collections;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	public abstract class Graphic : UIBehaviour
	{
		CanvasRenderer _canvasRenderer;
		Coroutine _fade;

		public virtual Color color { get; set; } = Color.white;

		/// <summary>Whether EventSystem.RaycastAll can hit this graphic.</summary>
		public bool raycastTarget { get; set; } = true;

		/// <summary>The object's CanvasRenderer, added on first use.</summary>
		public CanvasRenderer canvasRenderer
		{
			get
			{
				if (_canvasRenderer == null)
				{
					_canvasRenderer = GetComponent<CanvasRenderer>();
					if (_canvasRenderer == null)
						_canvasRenderer = gameObject.AddComponent<CanvasRenderer>();
				}
				return _canvasRenderer;
			}
		}

		/// <summary>Asks for the mesh to be rebuilt; nothing is drawn, so nothing is rebuilt.</summary>
		public virtual void SetVerticesDirty()
		{
		}

		public virtual void CrossFadeAlpha(float alpha, float duration, bool ignoreTimeScale) =>
			Fade(new Color(0, 0, 0, alpha), duration, ignoreTimeScale, true, false);

		public virtual void CrossFadeColor(Color targetColor, float duration, bool ignoreTimeScale, bool useAlpha) =>
			CrossFadeColor(targetColor, duration, ignoreTimeScale, useAlpha, true);

		public virtual void CrossFadeColor(Color targetColor, float duration, bool ignoreTimeScale, bool useAlpha, bool useRGB) =>
			Fade(targetColor, duration, ignoreTimeScale, useAlpha, useRGB);

		/// <summary>
		/// Moves the CanvasRenderer's colour (its RGB, its alpha or both) to the target over <paramref name="duration"/>
		/// seconds, as a coroutine of this graphic that replaces any fade still running; at once when the duration is 0
		/// or the object is inactive.
		/// </summary>
		void Fade(Color target, float duration, bool ignoreTimeScale, bool useAlpha, bool useRGB)
		{
			if (!useAlpha && !useRGB)
				return;
			if (_fade != null)
			{
				StopCoroutine(_fade);
				_fade = null;
			}
			var renderer = canvasRenderer;
			var from = renderer.GetColor();
			var to = new Color(useRGB ? target.r : from.r, useRGB ? target.g : from.g, useRGB ? target.b : from.b, useAlpha ? target.a : from.a);
			if (duration <= 0 || !gameObject.activeInHierarchy)
				renderer.SetColor(to);
			else
				_fade = StartCoroutine(Tween(renderer, from, to, duration, ignoreTimeScale));
		}

		static IEnumerator Tween(CanvasRenderer renderer, Color from, Color to, float duration, bool ignoreTimeScale)
		{
			for (var elapsed = 0f; elapsed < duration; )
			{
				elapsed += ignoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime;
				renderer.SetColor(Color.Lerp(from, to, elapsed / duration));
				if (elapsed < duration)
					yield return null;
			}
		}
	}

	public abstract class MaskableGraphic : Graphic
	{
	}

	public class Image : MaskableGraphic
	{
		public Sprite sprite { get; set; }

		/// <summary>Sizes the rectangle to the sprite; a placeholder sprite has no size, so nothing changes.</summary>
		public virtual void SetNativeSize()
		{
		}
	}

	public class RawImage : MaskableGraphic
	{
	}

	public class Text : MaskableGraphic
	{
		public virtual string text { get; set; } = "";

		public int fontSize { get; set; } = 14;

		public TextAnchor alignment { get; set; }
	}
}
