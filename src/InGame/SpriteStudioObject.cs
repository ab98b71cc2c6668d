/*
 * Base class for objects backed by a SpriteStudio animation. The constructor asserts both the game
 * object and its animation root. Visible toggles the object's active state, and SetPositionZ and
 * BringToFront move the root's Z to change draw order. Dispose destroys the game object once.
 */
using System;
using Library_SpriteStudio.Utility;
using UnityEngine;

namespace InGame
{
	/// <summary>
	/// SpriteStudio のアニメーションを持つゲームオブジェクトの基底。破棄するとゲームオブジェクトも消えます。
	/// </summary>
	public abstract class SpriteStudioObject : IDisposable
	{
		/// <summary>最前面に出すときの Z 座標。</summary>
		const float FrontZ = 0.0f;

		bool _visible = true;

		protected SpriteStudioObject(GameObject gameObject)
		{
			Assert.IsNotNull(gameObject);
			GameObject = gameObject;
			Root = gameObject.RootGetChild();
			Assert.IsNotNull(Root);
		}

		/// <summary>プレハブから作ったゲームオブジェクト。</summary>
		public GameObject GameObject { get; private set; }

		/// <summary>アニメーションのルート。</summary>
		public Script_SpriteStudio_Root Root { get; private set; }

		public bool IsDisposed { get; private set; }

		public virtual bool Visible
		{
			get { return _visible; }
			set
			{
				// Setting the same value does nothing, so SetActive is called only on a real
				// change.
				if (_visible == value)
				{
					return;
				}
				_visible = value;
				// After disposal the flag still changes, but the destroyed object is never
				// touched.
				if (!IsDisposed)
				{
					GameObject.SetActive(value);
				}
			}
		}

		/// <summary>アニメーションの本体 (ルートの Transform)。</summary>
		public Transform GetBody()
		{
			return Root.transform;
		}

		/// <summary>ほかのオブジェクトより手前に表示します。</summary>
		public void BringToFront()
		{
			SetPositionZ(FrontZ);
		}

		/// <summary>表示の前後 (Z 座標) を変えます。</summary>
		public void SetPositionZ(float z)
		{
			// Transform.position returns a Vector3 copy, so z is changed on the copy and the copy
			// is assigned back.
			var position = Root.transform.position;
			position.z = z;
			Root.transform.position = position;
		}

		public virtual void Dispose()
		{
			if (IsDisposed)
			{
				return;
			}
			// The flag is set first, so repeat calls return early and Destroy runs only once.
			IsDisposed = true;
			if (GameObject != null)
			{
				UnityEngine.Object.Destroy(GameObject);
			}
		}
	}
}
