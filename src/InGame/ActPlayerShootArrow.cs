/*
 * Fires one equipped arrow forward, using the target and tiles found beforehand in
 * FindFrontResult. Three outcomes follow the animation: with no target the arrow drops at FallLoc,
 * on a miss it drops at the target's tile, and on a hit it deals arrow damage.
 */
using System;
using System.Collections;
using BrateVo.DotRike;
using BrateVo.DotRike.ResourceModel;

namespace InGame
{
	/// <summary>
	/// プレイヤーが装備している矢を 1 本、向いている方へ射ます。当たりは PlayerArrowHitProbability (%) で決まり、
	/// 外れた矢と、誰もいなかったときの矢はその先に落ちます。
	/// </summary>
	public class ActPlayerShootArrow : ActPlayerBase
	{
		private readonly FindFrontResult _findResult;

		public ActPlayerShootArrow(Player player, FindFrontResult findResult)
			: base(player)
		{
			Assert.IsNotNull(findResult);
			_findResult = findResult;
		}

		public override bool IsInvalid()
		{
			// The same check is made again at the start of Run.
			return !Player.IsEquipArrow();
		}

		protected override IEnumerator Run(MainSystem sys)
		{
			if (!Player.IsEquipArrow())
			{
				yield break;
			}

			// The arrow is removed from the equipment before the outcome is known; it either lands
			// on the floor or is used up by a hit.
			var arrow = Player.TakeEquipArrowOne();
			var target = _findResult.Target;
			// With no target, the hit roll is not made at all.
			var isHit = target != null && sys.IsFire(sys.DungeonSettingMaster.PlayerArrowHitProbability);

			sys.Play(SoundEffects.PlayerShotArrow);
			yield return ProcPlayerShoot.ShootArrowAnimation(Player, _findResult.DestinationLoc, isHit, Player.Dir, arrow.ImageId);
			Player.PlayWalk();

			if (target == null)
			{
				// 誰もいない：矢は飛んだ先に落ちる
				DropArrow(arrow, _findResult.FallLoc, sys);
				yield break;
			}

			if (!isHit)
			{
				sys.Play(SoundEffects.PlayerArrowMiss);
				DropArrow(arrow, target.Loc, sys);
				yield return EffectAnim.PopupMiss(target);
				yield break;
			}

			var damage = DamageCalculator.CalcEnemyArrowDamage(Player, arrow, target, sys.Random);
			if (Utils.IsMetalBody(target))
			{
				// Metal bodies take at most 1: a rolled 7 becomes 1, while 0 stays 0.
				damage = Math.Min(1, damage);
			}

			sys.PlaySeDamage(target, false);
			sys.Msg.Damage(target, damage);
			yield return Proc.DirectDamage(Player, target, damage, false, CauseType.ItemArrow, sys);
		}

		private void DropArrow(DungeonItem arrow, Loc loc, MainSystem sys)
		{
			sys.DropItemToFloor(loc, FieldItemFactory.CreateWithDiscovered(arrow, loc, Player.IsBlindness));
		}

		public override PlayerActRecord ToPlayerActRecord()
		{
			return new PlayerActRecord(PlayerActType.ShootArrow, Player.Dir);
		}
	}
}
