/*
 * Wraps one SpriteStudio effect game object. The constructor looks up its animation root, Play
 * starts one pass, and callers yield WaitAnimation to hold a coroutine until that pass ends. The
 * position and alpha setters act on the game object itself. Dispose destroys the object only once,
 * and after that WaitAnimation stops looping.
 */
using System;
using System.Collections;
using UnityEngine;

namespace InGame
{
	/// <summary>SpriteStudio のエフェクト 1 つ (再生、待ち、位置、不透明度)。Dispose で消えます。</summary>
	public class SSEffectObject : IDisposable
	{
		/// <summary>アニメーションを待つ最長の時間 (秒)。止まらないアニメーションで止まらないようにします。</summary>
		const float MaxWaitSeconds = 5f;

		public SSEffectObject(GameObject gameObject)
		{
			GameObject = gameObject;
			// Root can be null here; Play and WaitAnimation both treat a null Root as nothing to
			// play or wait for.
			Root = Library_SpriteStudio.Utility.Parts.RootGetChild(gameObject);
		}

		public GameObject GameObject { get; }

		public Script_SpriteStudio_Root Root { get; }

		public bool IsDisposed { get; private set; }

		/// <summary>今のアニメーションを 1 回再生します。</summary>
		public void Play()
		{
			Play(-1);
		}

		/// <summary>animationNo のアニメーション (-1: 今のもの) を 1 回再生します。</summary>
		public void Play(int animationNo)
		{
			if (Root != null)
				Root.AnimationPlay(animationNo, 1);
		}

		/// <summary>アニメーションが終わるか、frameCount のフレーム (-1: 最後) に達するまで待ちます。</summary>
		public IEnumerator WaitAnimation(int frameCount = -1)
		{
			var elapsed = 0f;
			while (!IsDisposed && Root != null && Root.AnimationCheckPlay())
			{
				// For example, WaitAnimation(30) returns as soon as FrameNoNow reaches 30, even
				// while the animation is still playing.
				if (frameCount != -1 && Root.FrameNoNow >= frameCount)
					break;
				// Time.deltaTime sums the real frame time, so the loop ends after just over
				// MaxWaitSeconds even if AnimationCheckPlay never turns false.
				elapsed += Time.deltaTime;
				if (elapsed > MaxWaitSeconds)
					break;
				yield return null;
			}
		}

		public void SetAlpha(float alpha)
		{
			GameObject.SetAlpha(alpha);
		}

		/// <summary>奥行きはそのままで、x と y を position にします。</summary>
		public void SetPositionXY(Vector3 position)
		{
			var transform = GameObject.transform;
			// Only x and y are taken from position; the current z is kept so the draw order does
			// not change.
			transform.position = new Vector3(position.x, position.y, transform.position.z);
		}

		public void SetPositionZ(float z)
		{
			var transform = GameObject.transform;
			var position = transform.position;
			transform.position = new Vector3(position.x, position.y, z);
		}

		public void Dispose()
		{
			if (IsDisposed)
				return;
			// The flag is set before destroying, so a second Dispose returns early and Destroy is
			// never called twice.
			IsDisposed = true;
			if (GameObject != null)
				UnityEngine.Object.Destroy(GameObject);
		}
	}
}
