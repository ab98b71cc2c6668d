/*
 * Places a tutorial highlight over a target UI element and shows an optional guide balloon beside
 * it, with the balloon's side chosen by handedness.
 */
using UnityEngine;
using UnityEngine.UI;
using WelneLio.UI.Controls;

namespace BrateVo.DotRike.Common.Tutorial
{
	public class TutorialNavigationView : CommonView
	{
		public enum NavigationType
		{
			Square,
			Circle,
		}

		[SerializeField]
		Image[] _highlightImages;
		Image SqureImage { get { return _highlightImages [0]; } }
		Image CircleImage { get { return _highlightImages [1]; } }

		[SerializeField]
		CanvasGroup _guideCanvasGroup;

		[SerializeField]
		Image[] _guideImages;

		[SerializeField]
		Text _guideText;

		public void StartNavigation (GameObject target, NavigationType type, string message = null)
		{
			// This rect takes the target's anchors and sizeDelta and sits at zero offset from its
			// anchor, with its top-left corner as the pivot.
			var targetRect = target.GetComponent<RectTransform>();
			var rect = GetComponent<RectTransform> ();

			// 左上固定でrectをいじって、位置を調整する。
			rect.pivot = new Vector2 (0f, 1f); //左上
			rect.anchorMax = targetRect.anchorMax;
			rect.anchorMin = targetRect.anchorMin;
			rect.anchoredPosition = Vector2.zero;
			rect.sizeDelta = targetRect.sizeDelta;

			// Only the chosen highlight is switched on; the other keeps whatever state it already
			// had.
			switch (type) {
			case NavigationType.Square:
				SqureImage.gameObject.SetActive (true);
				break;
			case NavigationType.Circle:
				CircleImage.gameObject.SetActive (true);
				break;
			default:
				break;
			}

			// A null or empty message hides the balloon through alpha only, and the previous text
			// stays in place.
			if (string.IsNullOrEmpty (message)) {
				_guideCanvasGroup.alpha = 0f;
			} else {
				_guideText.text = message;
				_guideCanvasGroup.alpha = 1f;
			}
		}

		public void SetGuideBalloonLayout (bool isLeftHanded)
		{
			// Imageの左右を入れ替え
			_guideImages [0].gameObject.SetActive(!isLeftHanded);
			_guideImages [1].gameObject.SetActive(isLeftHanded);

			// 左右の位置調整
			RectTransform rect = _guideCanvasGroup.GetComponent<RectTransform>();
			// Vector2.right is (1,0). Left-handed pins the balloon by its bottom-right corner to
			// the parent's bottom-right, offset 2 right and 66 down; otherwise it uses the
			// bottom-left corner, offset 2 left and 66 down. Guide image 0 is shown for
			// right-handed and image 1 for left-handed.
			rect.pivot = isLeftHanded ? Vector2.right : Vector2.zero;
			rect.anchorMin = isLeftHanded ? Vector2.right : Vector2.zero;
			rect.anchorMax = isLeftHanded ? Vector2.right : Vector2.zero;
			rect.anchoredPosition = new Vector2 (isLeftHanded ? 2.0f : -2.0f, -66f);
		}
	}
}
