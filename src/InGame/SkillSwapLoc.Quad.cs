/*
 * This part of SkillSwapLoc swaps the player with a 2×2 enemy. SwapQuad works out both
 * destinations and checks them with CanSwapQuad. It then plays warp effects on both characters,
 * moves them partway through the effect, updates visibility and room events, and waits for the
 * effect to end.
 */
using System;
using System.Collections;
using BrateVo.DotRike;
using ResourceModel = BrateVo.DotRike.ResourceModel;

namespace InGame
{
	/// <summary>位置交換: 2×2 マスの敵との交換。</summary>
	public partial class SkillSwapLoc
	{
		/// <summary>
		/// プレイヤーと 2×2 の敵の位置を交換します。プレイヤーは敵のマスのうち自分に一番近いマスへ移り、
		/// 敵はその二つのマスの中点で向きを折り返した位置 (プレイヤーのいたマスを含む 2×2) へ移ります。
		/// 敵の移る先に壁や水や他のキャラクターがあれば交換できません。
		/// </summary>
		private IEnumerator SwapQuad(CharacterBase sender, CharacterBase target, MainSystem sys)
		{
			Assert.IsTrue(sender is Player && target.IsQuad);

			var senderLoc = sender.Loc;
			var quadLoc = target.Loc;
			// The player's position is clamped into the quad's rows and columns (its anchor to
			// anchor+1). For example, with the quad at (5,5) and the player at (7,4), senderDst is
			// (6,5).
			var senderDst = new Loc(
				Math.Min(Math.Max(senderLoc.Row, quadLoc.Row), quadLoc.Row + 1),
				Math.Min(Math.Max(senderLoc.Col, quadLoc.Col), quadLoc.Col + 1));
			// Continuing the example: quadDst = (7+6-5-1, 4+5-5-1) = (7,3). That 2×2 covers rows
			// 7–8 and columns 3–4, which includes the player's old cell (7,4).
			var quadDst = new Loc(
				senderLoc.Row + senderDst.Row - quadLoc.Row - 1,
				senderLoc.Col + senderDst.Col - quadLoc.Col - 1);

			if (!CanSwapQuad(sender, target, senderDst, quadDst, sys))
			{
				yield return LogNotWorking(sys);
				yield break;
			}

			using (var effect1 = new WarpEffect(sender))
			using (var effect2 = new WarpEffect(target))
			{
				effect1.Play();
				effect2.Play();
				sys.Play(ResourceModel.SoundEffects.EffectReplacement);
				// The positions change once effect1 reaches frame 30; the rest of the animation
				// plays after the move.
				yield return effect1.WaitAnimation(30);

				// 位置交換
				sender.UpdateLoc(senderDst);
				target.UpdateLoc(quadDst);
				effect1.SetPosition(sender);
				effect2.SetPosition(target);

				// The old room is looked up from the position before the move. Room-enter events
				// fire only when the new cell is in a room different from the old one.
				var prevRoom = sys.FindRoom(senderLoc);
				sys.UpdateSpot(sender.Loc);
				sys.UpdateEnemyVisible();
				var room = sys.FindRoom(sender.Loc);
				if (room != null && prevRoom != room)
				{
					sys.OnRoomEntering(room, sender.Loc);
					sys.OnRoomEntered(room, sender.Loc);
				}

				yield return effect1.WaitAnimation();
			}
		}

		private static bool CanSwapQuad(CharacterBase sender, CharacterBase target, Loc senderDst, Loc quadDst, MainSystem sys)
		{
			if (sys.Floor.IsWaterCell(senderDst) && !sender.CanMoveWater)
			{
				return false;
			}

			foreach (var loc in quadDst.Quad())
			{
				// Cells that the quad or the player holds now are freed by the swap, so only walls
				// and water are checked there; every other cell must pass CanPlaceCharacter.
				if (loc == sender.Loc || target.IsOccupy(loc))
				{
					if (sys.IsWallCell(loc) || (sys.Floor.IsWaterCell(loc) && !target.CanMoveWater))
					{
						return false;
					}
					continue;
				}
				if (!sys.CanPlaceCharacter(loc, true))
				{
					return false;
				}
			}
			return true;
		}
	}
}
