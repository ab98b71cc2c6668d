/*
 * Creates popup sprites for damage, healing, miss and resist, and animates them above a character
 * as coroutines. Each public method creates its GameObjects on the map layer at once and hands the
 * list to Popup. Popup centers them in a row, eases them upward, holds them, and then destroys
 * them. The objects are destroyed only if the returned IEnumerator runs to the end.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace InGame
{
	/// <summary>キャラクタの上に出る数字や文字 (ダメージ、回復、ミス、効かなかった) の演出。</summary>
	public static class EffectAnim
	{
		/// <summary>浮き上がる時間 (秒)。</summary>
		const float RiseDuration = 0.2f;

		/// <summary>浮き上がったあと表示しておく時間 (秒)。</summary>
		const float HoldDuration = 0.5f;

		/// <summary>ダメージの数字を出します (プレイヤーへは赤、敵へは白、クリティカルは黄色で「クリティカル」の文字も)。</summary>
		public static IEnumerator PopupDamageValue(CharacterBase target, int damage, bool isCritical, MainSystem sys)
		{
			// A critical hit always shows yellow; otherwise the color depends on whether the
			// target is the player.
			var color = isCritical ? PopupFontColor.Yellow : target is Player ? PopupFontColor.Red : PopupFontColor.White;
			var objects = CreateDigits(damage, color);
			if (isCritical)
				objects.Add(UnityUtils.Create(BundlePath.GetPopupCritical(), LayerManager.GetLayer(LayerName.Map)));
			return Popup(target, objects);
		}

		/// <summary>回復量の数字を緑で出します。</summary>
		public static IEnumerator PopupCureValue(CharacterBase target, int value)
		{
			return Popup(target, CreateDigits(value, PopupFontColor.Green));
		}

		/// <summary>「ミス」を出します。</summary>
		public static IEnumerator PopupMiss(CharacterBase target)
		{
			return Popup(target, new List<GameObject> { UnityUtils.Create(BundlePath.GetPopupMiss(), LayerManager.GetLayer(LayerName.Map)) });
		}

		/// <summary>「効かなかった」を出します。</summary>
		public static IEnumerator PopupResist(CharacterBase target)
		{
			return Popup(target, new List<GameObject> { UnityUtils.Create(BundlePath.GetPopupResist(), LayerManager.GetLayer(LayerName.Map)) });
		}

		static List<GameObject> CreateDigits(int value, PopupFontColor color)
		{
			// Abs drops the sign, so -25 shows the digits 2 and 5, and c - '0' turns each
			// character into its digit 0–9.
			var text = Mathf.Abs(value).ToString();
			var objects = new List<GameObject>();
			foreach (var c in text)
				objects.Add(UnityUtils.Create(BundlePath.GetPopupDigit(c - '0', color), LayerManager.GetLayer(LayerName.Map)));
			return objects;
		}

		/// <summary>objects を横に並べてキャラクタの上に出し、浮き上がらせて、しばらくして消します。</summary>
		static IEnumerator Popup(CharacterBase target, List<GameObject> objects)
		{
			var width = Utils.Dot2Size(8);
			var basePosition = target.PopupPosition + new Vector3(0f, Config.ActualMapChipSize * 0.6f, 0f);
			// The z is offset from the character's z by twice SSCharacter's threshold so the popup
			// sorts apart from the character.
			basePosition.z = target.PositionZ - SSCharacter.GetThresholdZ() * 2f;
			// The row is centered: with 3 objects of width w, left is -w and the x offsets are -w,
			// 0 and w.
			var left = -width * (objects.Count - 1) / 2f;
			for (int i = 0; i < objects.Count; i++)
				objects[i].transform.position = basePosition + new Vector3(left + width * i, 0f, 0f);

			var rise = Utils.Dot2Size(10);
			yield return CAction.Ease(EaseType.OutCubic, RiseDuration, 0f, rise, y =>
			{
				for (int i = 0; i < objects.Count; i++)
				{
					// Unity reports destroyed objects as null, so any object removed during the
					// ease is skipped.
					if (objects[i] != null)
						objects[i].transform.position = basePosition + new Vector3(left + width * i, y, 0f);
				}
			});
			yield return new WaitForSeconds(HoldDuration);

			foreach (var gameObject in objects)
			{
				// Same null check, for objects already destroyed elsewhere.
				if (gameObject != null)
					Object.Destroy(gameObject);
			}
		}
	}
}
