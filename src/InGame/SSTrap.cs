/*
 * Builds a trap sprite that stays hidden until found. The constructor looks up the "on" and "off"
 * animation indices once. PlayOn and PlayOff loop the matching animation, and Stop halts whatever
 * is playing.
 */
using BrateVo.DotRike;
using UnityEngine;

namespace InGame
{
	/// <summary>罠の SpriteStudio オブジェクト。発動前 (off) と発動中 (on) のアニメーションを持ちます。</summary>
	public class SSTrap : SpriteStudioObject
	{
		/// <summary>罠は床の上、キャラクターと影より奥に置きます。</summary>
		const float TrapZ = 0.99995f;

		const int Infinity = 0;

		readonly int _onAnimation;
		readonly int _offAnimation;

		SSTrap(GameObject gameObject)
			: base(gameObject)
		{
			// A negative index stored here is clamped to 0 by Play, so the first animation plays
			// in its place.
			_onAnimation = Root.IndexGetAnimation("on");
			_offAnimation = Root.IndexGetAnimation("off");
		}

		public static SSTrap Create(TrapMaster trapMaster, Vector3 position)
		{
			Assert.IsNotNull(trapMaster);
			var gameObject = Utils.CreateSpriteStudioGameObject(Global.SpriteStudioView, BundlePath.GetTrap(trapMaster.ImageName), Utils.SubstituteZ(position, TrapZ));
			var trap = new SSTrap(gameObject);
			// 発見されるまでは見えない
			trap.Visible = false;
			return trap;
		}

		/// <summary>発動中のアニメーションを繰り返し再生します。</summary>
		public void PlayOn()
		{
			Play(_onAnimation);
		}

		/// <summary>発動前のアニメーションを再生します。</summary>
		public void PlayOff()
		{
			Play(_offAnimation);
		}

		public void Stop()
		{
			Root.AnimationStop();
		}

		void Play(int animation)
		{
			// Mathf.Max keeps the index at 0 or above; the count Infinity (0) makes the animation
			// repeat.
			Root.AnimationPlay(Mathf.Max(0, animation), Infinity, 0, 1.0f, Script_SpriteStudio_Root.PlayStyle.NO_CHANGE);
		}
	}
}
