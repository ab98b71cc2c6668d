/*
 * Creates animated effect objects from prefab paths, then either plays them to the end or hands
 * them to the caller. Every object is made by Create, which parents it under the animation view
 * when that exists, applies the shared scale and sets its world position. Play-and-wait helpers
 * dispose the effect after its animation finishes. Get… methods leave playing and disposal to the
 * caller, and GameObject methods return the bare object.
 */
using System;
using System.Collections;
using UnityEngine;

namespace InGame
{
	/// <summary>
	/// SpriteStudio のエフェクト (状態の変化、魔法の命中、煙、雷、爆発 …)。
	/// IEnumerator のものはエフェクトを出して終わるまで待ち、消します。Get… のものは出すだけで、使う側が再生して Dispose します。
	/// </summary>
	public static class SSEffect
	{
		/// <summary>エフェクトのプレハブのフォルダー。</summary>
		const string EffectRoot = "SpriteStudio/effect/Prefab/";

		/// <summary>特殊なエフェクト (炎、ビーム …) のプレハブのフォルダー。</summary>
		const string SpecialEffectRoot = "SpriteStudio/effect_specials/Prefab/";

		/// <summary>爆発のエフェクトで、ほかの処理を先に進めてよくなるフレーム。</summary>
		const int BlastReleaseFrame = 10;

		// ---- 状態の変化 (キャラクタに重ねて再生して待つ) ----

		public static IEnumerator Blindness(CharacterBase target) => PlayOn("effect_status_blindness", target);

		/// <summary>
		/// Status effects are placed just in front of the target by FrontOf.
		/// </summary>
		public static IEnumerator Confusion(CharacterBase target) => PlayOn("effect_status_confusion", target);

		public static IEnumerator DeepSleep(CharacterBase target) => PlayOn("effect_status_deepsleep", target);

		public static IEnumerator Heal(CharacterBase target) => PlayOn("effect_heal", target);

		public static IEnumerator Invincible(CharacterBase target) => PlayOn("effect_status_invincible", target);

		public static IEnumerator Lower(CharacterBase target) => PlayOn("effect_status_lower", target);

		public static IEnumerator PersistentPoison(CharacterBase target) => PlayOn("effect_status_poison", target);

		public static IEnumerator Rise(CharacterBase target) => PlayOn("effect_status_rise", target);

		public static IEnumerator Seal(CharacterBase target) => PlayOn("effect_status_seal", target);

		// ---- 位置に出して再生して待つ ----

		public static IEnumerator HitMagic(Vector3 position) => PlayAt("effect_hit_magic", position);

		public static IEnumerator HitPotion(Vector3 position) => PlayAt("effect_hit_potion", position);

		public static IEnumerator Lightning(Vector3 position) => PlayAt("effect_lightning", position);

		public static IEnumerator Smoke(Vector3 position) => PlayAt("effect_smoke", position);

		/// <summary>マスの上 (キャラクタの立つ位置) に煙を出します。</summary>
		public static IEnumerator Smoke(Loc loc) => Smoke(loc.ToPosition() + Config.GetCharacterStandPositionOffset());

		public static IEnumerator SmokeRust(Vector3 position) => PlayAt("effect_smoke_rust", position);

		/// <summary>ダンジョンから出るときの光。</summary>
		public static IEnumerator Exit(Vector3 position, float z) => PlayAt("effect_exit", new Vector3(position.x, position.y, z));

		/// <summary>魔王のビームのチャージ。</summary>
		public static IEnumerator MaoubeamCharge(Vector3 position, float z)
		{
			// This prefab is in the special-effects folder, so it is created here rather than
			// through PlayAt(name, position), which uses the regular folder.
			yield return PlayAt(Create(SpecialEffectRoot + "maoubeam_charge", new Vector3(position.x, position.y, z)));
		}

		/// <summary>爆発。爆発が広がったところで releaseBlocking を呼んで (ほかの処理を進めてよくして)、終わるまで待ちます。</summary>
		public static IEnumerator Blast(Loc loc, Action releaseBlocking, MainSystem sys)
		{
			var position = loc.ToPosition() + Config.GetCharacterStandPositionOffset();
			// The same depth shift that FrontOf uses, applied from the cell's stand position.
			position.z -= SSCharacter.GetThresholdZ();
			// Tracks whether releaseBlocking has already run, so it runs at most once.
			var released = false;
			try
			{
				using (var effect = Get("effect_blast", position))
				{
					effect.Play();
					yield return effect.WaitAnimation(BlastReleaseFrame);
					// Set before the callback runs, so an exception from the callback does not
					// make the finally block call it again.
					released = true;
					releaseBlocking?.Invoke();
					yield return effect.WaitAnimation();
				}
			}
			finally
			{
				// If the coroutine ends early, by exception or by the enumerator being disposed
				// before the release frame, release still happens so waiting code is not left
				// blocked.
				if (!released)
					releaseBlocking?.Invoke();
			}
		}

		// ---- 出すだけのもの (使う側が Play / WaitAnimation / Dispose) ----

		public static SSEffectObject GetCurse(CharacterBase target) => Get("effect_curse", FrontOf(target));

		/// <summary>
		/// The returned object is neither played nor disposed; the caller owns both steps.
		/// </summary>
		public static SSEffectObject GetFire(CharacterBase target) => Get("effect_fire", FrontOf(target));

		public static SSEffectObject GetIce(CharacterBase target) => Get("effect_ice", FrontOf(target));

		public static SSEffectObject GetHeal(CharacterBase target) => Get("effect_heal", FrontOf(target));

		/// <summary>HP 入れ替えの輪 (アニメーション 0 が後ろ、1 が前)。</summary>
		public static SSEffectObject GetExchange(Vector3 position) => Get("effect_exchange", position);

		/// <summary>場所替えの輪 (アニメーション 0 が後ろ、1 が前)。</summary>
		public static SSEffectObject GetReplacement(Vector3 position) => Get("effect_replacement", position);

		public static SSEffectObject GetGravityBall(Vector3 position) => Get("effect_gravityball", position);

		public static SSEffectObject GetRemover(Vector3 position) => Get("effect_remover", position);

		public static SSEffectObject GetLightning(Vector3 position) => Get("effect_lightning", position);

		public static SSEffectObject GetLightning2(Vector3 position) => Get("effect_lightning2", position);

		/// <summary>結晶の強斬り (effectType は見た目の種類)。</summary>
		public static SSEffectObject GetCrystalHardSlash(Vector3 position, int effectType) =>
			Get(string.Format("effect_crystal_hardslash_{0:D2}", effectType), position);

		/// <summary>特殊なエフェクトのオブジェクト (アニメーションは使う側が選んで再生します)。</summary>
		public static GameObject GetEffectGameObject(string name, Vector3 position) => Create(SpecialEffectRoot + name, position);

		/// <summary>飛んでいく火の玉 (アニメーション "fireball")。</summary>
		public static GameObject GetFireGameObject(Vector3 position) => Create(SpecialEffectRoot + "effect_fireball", position);

		/// <summary>飛んでいく氷の玉。</summary>
		public static GameObject GetIceballGameObject(Vector3 position)
		{
			var gameObject = Create(SpecialEffectRoot + "effect_iceball", position);
			// If a root part is found, playback starts at once with AnimationPlay(-1, 0);
			// otherwise the object is returned unplayed.
			var root = Library_SpriteStudio.Utility.Parts.RootGetChild(gameObject);
			if (root != null)
				root.AnimationPlay(-1, 0);
			return gameObject;
		}

		/// <summary>敵が結晶から現れる演出のオブジェクト。</summary>
		public static GameObject GetEnemyCrystalGameObject(Vector3 position) => Create(SpecialEffectRoot + "effect_enemy_crystal", position);

		// ----

		/// <summary>キャラクタの手前 (奥行きを少し前にした表示位置)。</summary>
		static Vector3 FrontOf(CharacterBase target)
		{
			// Keeps the x and y of the displayed position and sets z from PositionZ minus the
			// threshold.
			var position = target.ActualPosition;
			position.z = target.PositionZ - SSCharacter.GetThresholdZ();
			return position;
		}

		static IEnumerator PlayOn(string name, CharacterBase target) => PlayAt(name, FrontOf(target));

		static IEnumerator PlayAt(string name, Vector3 position)
		{
			yield return PlayAt(Create(EffectRoot + name, position));
		}

		static IEnumerator PlayAt(GameObject gameObject)
		{
			// The using block disposes the effect once WaitAnimation finishes, or when the
			// enumerator is disposed early.
			using (var effect = new SSEffectObject(gameObject))
			{
				effect.Play();
				yield return effect.WaitAnimation();
			}
		}

		/// <summary>
		/// Created and wrapped but not played.
		/// </summary>
		static SSEffectObject Get(string name, Vector3 position) => new SSEffectObject(Create(EffectRoot + name, position));

		static GameObject Create(string path, Vector3 position)
		{
			var gameObject = UnityUtils.Create(path);
			// When no view exists, the object keeps the parent it was created with.
			if (Global.SpriteStudioView != null)
				gameObject.transform.SetParent(Global.SpriteStudioView, false);
			gameObject.transform.localScale = Utils.GetSpriteStudioScale();
			// The position is set after parenting and scaling, so the world position is exact
			// whatever the parent's transform.
			gameObject.transform.position = position;
			return gameObject;
		}
	}
}
