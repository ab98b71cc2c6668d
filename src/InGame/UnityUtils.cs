/*
 * Static helpers for building and adjusting Unity objects. They load a prefab from Resources and
 * create it under a parent, build a development button from bare components, and turn anchor and
 * direction enums into positions and rotations. They also scale or fade a whole object tree.
 * Create only forwards to CreateUIView, so UI and map prefabs take the same path, and no method
 * keeps any state.
 */
using BrateVo.DotRike;
using BrateVo.DotRike.UI;
using UnityEngine;
using UnityEngine.UI;

namespace InGame
{
	/// <summary>Unity のオブジェクトを作る補助。</summary>
	public static class UnityUtils
	{
		/// <summary>画面の隅や辺の位置 (RectTransform のアンカー)。</summary>
		public enum RectAnchor
		{
			/// <summary>
			/// The member order matters: GetAnchorPosition reads each value as row * 3 + column,
			/// with rows running from top to bottom.
			/// </summary>
			TopLeft, TopCenter, TopRight, MiddleLeft, MiddleCenter, MiddleRight, BottomLeft, BottomCenter, BottomRight
		}

		/// <summary>開発用ボタンの大きさ。</summary>
		public enum DevelopmentButtonType
		{
			Small, Normal, Large
		}

		/// <summary>resourcePath の UI のプレハブを parent の下に作ります。</summary>
		public static GameObject CreateUIView(string resourcePath, GameObject parent) =>
			Object.Instantiate(Resources.Load<GameObject>(resourcePath), parent == null ? null : parent.transform, false);

		/// <summary>resourcePath のプレハブ (マップのオブジェクト、SpriteStudio のエフェクト …) を parent の下に作ります。</summary>
		public static GameObject Create(string resourcePath, GameObject parent = null) => CreateUIView(resourcePath, parent);

		/// <summary>開発用のボタンを parent の下に作ります。</summary>
		public static CommonButton CreateButton(GameObject parent, string label, DevelopmentButtonType type = DevelopmentButtonType.Normal)
		{
			// The type argument only sets the object's name here, for example
			// "DevelopmentButtonSmall".
			var gameObject = new GameObject("DevelopmentButton" + type);
			// Button and Text are added before CommonButton, so both are already on the object
			// when CommonButton is added.
			gameObject.AddComponent<Button>();
			gameObject.AddComponent<Text>();
			// With a null parent the button stays at the scene root. Passing false to SetParent
			// keeps its local position and scale.
			if (parent != null)
				gameObject.transform.SetParent(parent.transform, false);
			var button = gameObject.AddComponent<CommonButton>();
			button.Label = label;
			return button;
		}

		/// <summary>アンカーの位置 (左下が 0、右上が 1)。</summary>
		public static Vector2 GetAnchorPosition(RectAnchor anchor)
		{
			var index = (int)anchor;
			// Integer division and modulo split the index into a column and a row. For BottomRight
			// (8), x = (8 % 3) * 0.5 = 1 and y = 1 - (8 / 3) * 0.5 = 0. For TopLeft (0) the result
			// is (0, 1).
			var x = (index % 3) * 0.5f;
			var y = 1f - (index / 3) * 0.5f;
			return new Vector2(x, y);
		}

		/// <summary>右向きの矢の画像を dir の向きにする回転 (度、反時計回り)。</summary>
		public static Vector3 GetArrowImageRotationAngle(Dir dir)
		{
			// Each of the eight directions turns 45 degrees further counterclockwise from east,
			// and any other value gets no rotation, the same as E.
			switch (dir)
			{
				case Dir.E: return new Vector3(0f, 0f, 0f);
				case Dir.NE: return new Vector3(0f, 0f, 45f);
				case Dir.N: return new Vector3(0f, 0f, 90f);
				case Dir.NW: return new Vector3(0f, 0f, 135f);
				case Dir.W: return new Vector3(0f, 0f, 180f);
				case Dir.SW: return new Vector3(0f, 0f, 225f);
				case Dir.S: return new Vector3(0f, 0f, 270f);
				case Dir.SE: return new Vector3(0f, 0f, 315f);
				default: return Vector3.zero;
			}
		}

		/// <summary>オブジェクトの大きさを factor 倍にします。</summary>
		public static void ScaleBy(this GameObject gameObject, float factor)
		{
			// This multiplies the current scale, so calls compound: scaling by 2 and then by 0.5
			// gives back the original size.
			gameObject.transform.localScale = gameObject.transform.localScale * factor;
		}

		/// <summary>オブジェクトとその子の絵の不透明度を alpha にします。</summary>
		public static void SetAlpha(this GameObject gameObject, float alpha)
		{
			// Passing true includes inactive children. Color is a struct, so it is copied, only
			// alpha is changed, and the copy is written back with RGB unchanged.
			foreach (var renderer in gameObject.GetComponentsInChildren<SpriteRenderer>(true))
			{
				var color = renderer.color;
				color.a = alpha;
				renderer.color = color;
			}
			// SpriteStudio animation roots get the same alpha through RateOpacity.
			foreach (var root in gameObject.GetComponentsInChildren<Script_SpriteStudio_Root>(true))
				root.RateOpacity = alpha;
		}
	}
}
