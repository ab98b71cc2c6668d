/*
 * Plays the player's shooting pose and waits until the release frame. It then flies the arrow from
 * the player's cell toward the target cell, both points shifted to the character stand offset.
 */
using System.Collections;
using BrateVo.DotRike;
using UnityEngine;

namespace InGame
{
	/// <summary>プレイヤーが矢を射る動き。</summary>
	public static class ProcPlayerShoot
	{
		/// <summary>弓を引いて矢を放つフレーム。</summary>
		public const int ShootFrameNo = 10;

		/// <summary>
		/// arrowDir へ矢を射て、dst のマスまで飛ばします。当たる (isHit) ときは dst で止め、外れるときは画面の外までで止めます。
		/// </summary>
		public static IEnumerator ShootArrowAnimation(Player player, Loc dst, bool isHit, Dir arrowDir, int arrowImageId)
		{
			player.PlayShoot(arrowDir, arrowImageId);
			yield return player.WaitAnimation(ShootFrameNo);

			var offset = Config.GetCharacterStandPositionOffset();
			var src = player.Loc.ToPosition() + offset;
			var end = dst.ToPosition() + offset;
			if (!isHit)
			{
				// On a miss, the end point goes through Utils.ClampInScreen with the start point
				// instead of stopping at dst.
				end = Utils.ClampInScreen(src, end);
			}
			// Both ends share the player's attack depth, so the arrow travels at one z.
			src.z = end.z = CharacterUtils.GetAttackPositionZ(player);
			yield return CAction.ShootArrow(src, end, arrowDir, arrowImageId);
		}
	}
}
