/*
 * Projects a Scene onto a UI hierarchy. It lazily creates a background color layer, a background
 * image layer and a stage. On every LateUpdate, and before every lookup, it walks the element
 * tree, creating, reparenting, refreshing and sibling-ordering one ElementView per element. It
 * then destroys views whose elements are no longer reachable. Setting Scene discards all views, so
 * a new scene starts fresh.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BrateVo.Drama.ViewModels;
using UnityEngine;
using WelneLio.Resource;
using UnityImage = UnityEngine.UI.Image;

namespace BrateVo.Drama.Views.Unity
{
	/// <summary>
	/// 場面 (Scene) を Unity のオブジェクトに写します。背景と、要素の木と同じ形のビューの木を作り、毎フレーム値を写します。
	/// 要素が木から外れたら、そのビューを壊します。
	/// </summary>
	public class SceneView : MonoBehaviour
	{
		/// <summary>
		/// Keyed by element identity, since Element does not override equality; putting a new
		/// element object in the tree creates a new view.
		/// </summary>
		readonly Dictionary<Element, ElementView> _views = new Dictionary<Element, ElementView>();
		Scene _scene;
		RectTransform _stage;
		UnityImage _backgroundColor;
		UnityImage _backgroundImage;
		Uri _backgroundSource;

		public IElementViewFactory ElementViewFactory { get; set; }

		public IResourceProvider ResourceProvider { get; set; }

		public Scene Scene
		{
			get => _scene;
			// Clear runs before Refresh, so no view carries over from the previous scene.
			set
			{
				_scene = value;
				Clear();
				Refresh();
			}
		}

		/// <summary>今の要素のビューです (先に場面を写します)。</summary>
		public IEnumerable<ElementView> ElementViews
		{
			get
			{
				// Refreshes first, so the result reflects the current tree; ToArray gives a
				// snapshot that later refreshes do not change.
				Refresh();
				return _views.Values.ToArray();
			}
		}

		/// <summary>要素のビューです (先に場面を写します)。無ければ null です。</summary>
		public ElementView FindView(Element element)
		{
			// Refreshes first, so an element added since the last frame already has a view.
			Refresh();
			return element != null && _views.TryGetValue(element, out var view) ? view : null;
		}

		/// <summary>
		/// LateUpdate runs after Update, so values that animations change during the frame are
		/// shown in that same frame.
		/// </summary>
		void LateUpdate() => Refresh();

		void OnDestroy() => _views.Clear();

		/// <summary>場面の今の値をビューに写します。</summary>
		public void Refresh()
		{
			// this == null catches a destroyed component through Unity's overloaded check.
			if (_scene == null || this == null)
				return;
			EnsureObjects();

			var background = _scene.Background;
			_backgroundColor.color = ElementView.ToUnityColor(background?.Color, UnityEngine.Color.clear);
			// Opacity applies only to the white-tinted image layer, and a null background gives
			// alpha 0; the color layer keeps its own alpha.
			var alpha = (float)(background?.Opacity ?? 0);
			_backgroundImage.color = new UnityEngine.Color(1, 1, 1, alpha);
			if (background?.Image != _backgroundSource)
			{
				_backgroundSource = background?.Image;
				_backgroundImage.sprite = null;
				LoadBackground(_backgroundSource);
			}
			// Stays disabled until a sprite arrives, so an empty Image does not draw a plain white
			// rectangle.
			_backgroundImage.enabled = _backgroundImage.sprite != null;

			// Scene.Position moves the whole stage, using the same negated-Y rule as elements.
			_stage.anchoredPosition = new Vector2((float)_scene.Position.X, -(float)_scene.Position.Y);
			_stage.sizeDelta = new Vector2((float)_scene.Size.Width, (float)_scene.Size.Height);

			// Mark and sweep: Sync adds each reachable element to alive, and any view left outside
			// it is removed and destroyed. ToArray avoids changing the dictionary while
			// enumerating it.
			var alive = new HashSet<Element>();
			Sync(_scene.Element, _stage, alive);
			foreach (var gone in _views.Keys.Where(x => !alive.Contains(x)).ToArray())
			{
				var view = _views[gone];
				_views.Remove(gone);
				if (view != null)
					Destroy(view.gameObject);
			}
		}

		void Sync(Element element, Transform parent, HashSet<Element> alive)
		{
			// Without a factory, alive stays empty, so the sweep destroys every existing view.
			if (element == null || ElementViewFactory == null)
				return;
			alive.Add(element);
			// view == null catches a destroyed GameObject, which a new view then replaces.
			if (!_views.TryGetValue(element, out var view) || view == null)
			{
				view = ElementViewFactory.Create(element, parent);
				_views[element] = view;
			}
			else if (view.transform.parent != parent)
			{
				view.transform.SetParent(parent, false);
			}
			view.Refresh();

			if (element is Panel panel)
			{
				var children = panel.Children.ToArray();
				foreach (var child in children)
					Sync(child, view.transform, alive);
				// 重なり順 (ZIndex の小さいものから、同じなら加えた順) に並べます。
				var index = 0;
				// A stable order: A(1), B(0), C(1) become B, A, C. A later sibling draws on top,
				// so the higher ZIndex is drawn last.
				foreach (var child in children.Select((x, i) => (x, i)).OrderBy(x => x.x.ZIndex).ThenBy(x => x.i))
				{
					if (_views.TryGetValue(child.x, out var childView) && childView != null)
						childView.transform.SetSiblingIndex(index++);
				}
			}
		}

		void EnsureObjects()
		{
			// Runs once. The creation order puts the background color, then the image, then the
			// stage from back to front.
			if (_stage != null)
				return;
			_backgroundColor = Stretch(CreateChild("BackgroundColor")).gameObject.AddComponent<UnityImage>();
			_backgroundImage = Stretch(CreateChild("BackgroundImage")).gameObject.AddComponent<UnityImage>();
			_stage = CreateChild("Stage");
			_stage.anchorMin = new Vector2(0, 1);
			_stage.anchorMax = new Vector2(0, 1);
			_stage.pivot = new Vector2(0, 1);
		}

		/// <summary>
		/// Anchors to all four corners with a zero size delta, so the rect fills its parent.
		/// </summary>
		static RectTransform Stretch(RectTransform rect)
		{
			rect.anchorMin = Vector2.zero;
			rect.anchorMax = Vector2.one;
			rect.sizeDelta = Vector2.zero;
			return rect;
		}

		RectTransform CreateChild(string name)
		{
			var go = new GameObject(name);
			var rect = go.AddComponent<RectTransform>();
			rect.SetParent(transform, false);
			return rect;
		}

		/// <summary>
		/// Destroy takes effect later in the frame, but the dictionary is emptied now, so the
		/// following Refresh creates new views.
		/// </summary>
		void Clear()
		{
			foreach (var view in _views.Values)
			{
				if (view != null)
					Destroy(view.gameObject);
			}
			_views.Clear();
		}

		async void LoadBackground(Uri uri)
		{
			if (uri == null || ResourceProvider == null)
				return;
			try
			{
				var sprite = await ResourceProvider.LoadAsync<Sprite>(uri.OriginalString);
				// Drops the sprite if the component was destroyed or the background source changed
				// during the await.
				if (this != null && _backgroundSource == uri)
					_backgroundImage.sprite = sprite;
			}
			catch (Exception e)
			{
				Debug.LogWarning($"Drama: cannot load '{uri.OriginalString}': {e.Message}");
			}
		}
	}
}
