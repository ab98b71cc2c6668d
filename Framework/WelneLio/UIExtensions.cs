/*
 * The press stream comes from a PressTrigger that is added once per button and reused after that.
 * The fade runs as a TaskHelper coroutine owned by the group's GameObject, so destroying that
 * object cancels the task.
 */
using System;
using System.Collections;
using System.Reactive.Subjects;
using System.Threading.Tasks;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace WelneLio
{
	public static class UIExtensions
	{
		/// <summary>ボタンが押されると true、離されると false が流れます。</summary>
		public static IObservable<bool> OnPressAsObservable(this Button button)
		{
			// Reusing an existing trigger means that every subscriber on the same button shares
			// one Subject.
			var trigger = button.GetComponent<PressTrigger>();
			if (trigger == null)
				trigger = button.gameObject.AddComponent<PressTrigger>();
			return trigger.Pressed;
		}

		/// <summary>alpha を seconds 秒 (ゲーム時間) で目標の値まで変えます。</summary>
		public static Task FadeAsync(this CanvasGroup group, float alpha, float seconds) => Fade(group, alpha, seconds).StartCoroutine(default, group.gameObject);

		static IEnumerator Fade(CanvasGroup group, float alpha, float seconds)
		{
			var from = group.alpha;
			// Example: fading from 1 to 0 over 0.5 seconds gives 0.5 after 0.25 seconds. When
			// seconds is 0 or less, the loop is skipped and the target is set directly.
			for (var t = 0f; t < seconds && group != null; t += Time.deltaTime)
			{
				group.alpha = Mathf.Lerp(from, alpha, t / seconds);
				yield return null;
			}
			// Sets the exact target, since the last interpolated step can stop short of it.
			if (group != null)
				group.alpha = alpha;
		}
	}

	/// <summary>押下と解放をボタンの GameObject で受ける部品。</summary>
	public sealed class PressTrigger : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
	{
		readonly Subject<bool> _pressed = new Subject<bool>();

		internal IObservable<bool> Pressed => _pressed;

		public void OnPointerDown(PointerEventData eventData) => _pressed.OnNext(true);

		public void OnPointerUp(PointerEventData eventData) => _pressed.OnNext(false);
	}
}
