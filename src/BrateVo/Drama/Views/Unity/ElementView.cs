/*
 * Mirrors one drama element onto a Unity UI object. Initialize pins the rect's anchors and pivot
 * to the top-left and adds a CanvasGroup. It then adds parts by element kind: an image and an
 * animator for an image, or a background image plus a child text object for a message, and ends by
 * calling Refresh. Refresh copies visibility, position, size, rotation, scale and opacity on every
 * call, but requests a sprite only when its source URI has changed. Sprites load asynchronously
 * through the resource provider and are applied only if the element still points at the same URI
 * when the load finishes.
 */
using System;
using BrateVo.Drama.ViewModels;
using UnityEngine;
using WelneLio.Resource;
using UnityImage = UnityEngine.UI.Image;
using UnityText = UnityEngine.UI.Text;
using DramaColor = BrateVo.Drama.ViewModels.Color;
using DramaImage = BrateVo.Drama.ViewModels.Image;

namespace BrateVo.Drama.Views.Unity
{
	/// <summary>
	/// 場面の要素一つを写す Unity のオブジェクトです。位置・大きさ・回転・拡大率・不透明度・表示を写し、
	/// 画像の要素は画像 (と表情を切り替えるアニメーター) を、メッセージの要素は背景の画像と文章 (Text) を持ちます。
	/// </summary>
	public class ElementView : MonoBehaviour
	{
		IResourceProvider _resourceProvider;
		CanvasGroup _canvasGroup;
		UnityImage _image;
		UnityImage _background;
		UnityText _text;
		/// <summary>
		/// The last URIs requested, compared in Refresh so a load starts only when a source
		/// actually changes.
		/// </summary>
		Uri _source;
		Uri _backgroundSource;

		public Element Element { get; private set; }

		public GameObject GameObject => gameObject;

		/// <summary>文章 (メッセージの要素のみ)。</summary>
		public UnityText Text => _text;

		/// <summary>画像 (画像の要素のみ)。</summary>
		public UnityImage Image => _image;

		public void Initialize(Element element, IResourceProvider resourceProvider)
		{
			Element = element;
			_resourceProvider = resourceProvider;
			_canvasGroup = gameObject.AddComponent<CanvasGroup>();
			var rect = (RectTransform)transform;
			// A top-left anchor and pivot make anchoredPosition the element's top-left corner, so
			// Refresh only has to negate Y.
			rect.anchorMin = new Vector2(0, 1);
			rect.anchorMax = new Vector2(0, 1);
			rect.pivot = new Vector2(0, 1);

			switch (element)
			{
				case DramaImage _:
					_image = gameObject.AddComponent<UnityImage>();
					gameObject.AddComponent<Animator>();
					break;
				case Message _:
					_background = gameObject.AddComponent<UnityImage>();
					var textObject = new GameObject("Text");
					var textRect = textObject.AddComponent<RectTransform>();
					textRect.SetParent(transform, false);
					textRect.anchorMin = new Vector2(0, 1);
					textRect.anchorMax = new Vector2(0, 1);
					textRect.pivot = new Vector2(0, 1);
					_text = textObject.AddComponent<UnityText>();
					break;
			}
			// Refresh relies on _canvasGroup and the kind-specific components, so it must run
			// after they are added.
			Refresh();
		}

		/// <summary>要素の今の値を写します。</summary>
		public void Refresh()
		{
			var element = Element;
			// Before Initialize has run, Element is null and Refresh does nothing.
			if (element == null)
				return;
			if (gameObject.activeSelf != element.IsVisible)
				gameObject.SetActive(element.IsVisible);

			var rect = (RectTransform)transform;
			// The element's Y counts downward from the top while Unity's counts upward. For
			// example, Position (40, 120) becomes anchoredPosition (40, -120).
			rect.anchoredPosition = new Vector2((float)element.Position.X, -(float)element.Position.Y);
			rect.sizeDelta = new Vector2((float)element.Size.Width, (float)element.Size.Height);
			var q = element.Rotation.ToQuaternion();
			rect.localRotation = new UnityEngine.Quaternion((float)q.X, (float)q.Y, (float)q.Z, (float)q.W);
			rect.localScale = new Vector3((float)element.Scale.ScaleX, (float)element.Scale.ScaleY, 1);
			_canvasGroup.alpha = (float)element.Opacity;

			switch (element)
			{
				case DramaImage image:
					if (image.Source != _source)
					{
						_source = image.Source;
						// Clearing the sprite keeps the old picture from showing while the new one
						// loads. A null Source leaves the image empty, because Load returns at
						// once.
						_image.sprite = null;
						// isCurrent is checked when the load completes, so an earlier, slower load
						// that finishes after a later Refresh is dropped.
						Load(_source, sprite => _image.sprite = sprite, () => image.Source == _source);
					}
					break;
				case Message message:
					_text.text = message.Text ?? "";
					_text.color = ToUnityColor(message.TextColor, UnityEngine.Color.black);
					_text.fontSize = message.FontSize;
					// TextAnchor は 上・中・下 の行ごとに 左・中・右 の順
					_text.alignment = (TextAnchor)((int)message.VerticalTextAlignment * 3 + (int)message.HorizontalTextAlignment);
					var textRect = (RectTransform)_text.transform;
					var margin = message.Margin;
					// The text rectangle is the element minus its margins, and a null margin
					// counts as zero. A width of 300 with left and right margins of 20 gives 260,
					// placed at (20, -top).
					textRect.sizeDelta = new Vector2(
						(float)(element.Size.Width - (margin?.Left ?? 0) - (margin?.Right ?? 0)),
						(float)(element.Size.Height - (margin?.Top ?? 0) - (margin?.Bottom ?? 0)));
					textRect.anchoredPosition = new Vector2((float)(margin?.Left ?? 0), -(float)(margin?.Top ?? 0));
					var background = message.Background;
					// Without a background colour the image is clear, so only a background sprite,
					// if any, shows.
					_background.color = ToUnityColor(background?.Color, UnityEngine.Color.clear);
					if (background?.Image != _backgroundSource)
					{
						_backgroundSource = background?.Image;
						_background.sprite = null;
						Load(_backgroundSource, sprite => _background.sprite = sprite, () => message.Background?.Image == _backgroundSource);
					}
					break;
			}
		}

		/// <summary>
		/// async void, so failures are caught here and logged as warnings rather than escaping. A
		/// null uri or provider loads nothing.
		/// </summary>
		async void Load(Uri uri, Action<Sprite> apply, Func<bool> isCurrent)
		{
			if (uri == null || _resourceProvider == null)
				return;
			try
			{
				var sprite = await _resourceProvider.LoadAsync<Sprite>(uri.OriginalString);
				// Unity's overloaded equality makes this != null false once the object has been
				// destroyed during the await.
				if (this != null && isCurrent())
					apply(sprite);
			}
			catch (Exception e)
			{
				Debug.LogWarning($"Drama: cannot load '{uri.OriginalString}': {e.Message}");
			}
		}

		/// <summary>
		/// Scales 0–255 channels to 0–1, so (255, 128, 0, 255) becomes (1, about 0.502, 0, 1). A
		/// null colour gives the fallback.
		/// </summary>
		internal static UnityEngine.Color ToUnityColor(DramaColor color, UnityEngine.Color none) =>
			color == null ? none : new UnityEngine.Color(color.R / 255f, color.G / 255f, color.B / 255f, color.A / 255f);
	}
}
