/*
 * Holds fixed display values for one character, set once in the constructor and read-only after
 * that. StandPositionOffset returns the same value as PositionOffset.
 */
using UnityEngine;

namespace InGame
{
	/// <summary>キャラクターの表示の設定 (影の大きさと位置、立ち位置、2x2 の大きさかどうか)。</summary>
	public class SSCharacterSetting
	{
		public SSCharacterSetting(float shadowScale, Vector3 positionOffset, bool isQuad, Vector3? shadowPositionOffset, float shadowZ)
		{
			ShadowScale = shadowScale;
			PositionOffset = positionOffset;
			IsQuad = isQuad;
			// A null shadow offset means the shadow is not shifted from the cell position.
			ShadowPositionOffset = shadowPositionOffset ?? Vector3.zero;
			ShadowZ = shadowZ;
		}

		/// <summary>影の大きさの倍率。</summary>
		public float ShadowScale { get; private set; }

		/// <summary>セルの位置から見たキャラクターの表示位置のずれ。</summary>
		public Vector3 PositionOffset { get; private set; }

		/// <summary>2x2 セルを占めるキャラクターかどうか。</summary>
		public bool IsQuad { get; private set; }

		/// <summary>セルの位置から見た影の位置のずれ。</summary>
		public Vector3 ShadowPositionOffset { get; private set; }

		/// <summary>影の Z 座標。</summary>
		public float ShadowZ { get; private set; }

		/// <summary>キャラクターを立たせる位置のずれ (表示位置のずれと同じ)。</summary>
		public Vector3 StandPositionOffset { get { return PositionOffset; } }
	}
}
