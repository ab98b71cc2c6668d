/*
 * Plays an enemy's slash motion toward a target with the same quarter-chip lunge as the real
 * attacks, but deals no damage, spends no act count and is not saved for interruption.
 */
using System.Collections;
using UnityEngine;

namespace InGame
{
	/// <summary>
	/// 攻撃するふり（盗みなどのスキルの前の動き）。対象の方を向いて斬りつけの動きをするだけで、ダメージはありません。
	/// 他の行動の中で実行されるので、行動回数は使いません。
	/// </summary>
	public class ActEnemyAttackPretense : ActEnemyBase
	{
		private const float StepInRate = 0.25f;

		private readonly CharacterBase _target;

		public ActEnemyAttackPretense(Enemy enemy, CharacterBase target)
			: base(enemy)
		{
			Assert.IsNotNull(target);
			_target = target;
		}

		public override int ConsumptionActCount
		{
			get { return 0; }
		}

		public override bool ShouldSaveInterruptionData
		{
			get { return false; }
		}

		protected override IEnumerator Run(MainSystem sys)
		{
			Actor.TurnAround(_target);

			if (Enemy.AttackMotionType == BrateVo.DotRike.EnemyAttackMotionType.Kamae)
			{
				yield return Actor.PlayOneShotKamae();
			}

			var src = Actor.Position;
			var sign = (_target.Loc - Actor.Loc).Sign();
			var offset = new Vector3(sign.Col, -sign.Row) * (Config.ActualMapChipSize * StepInRate);
			var duration = Config.WalkingDuration * 0.5f;

			// The slash animation starts before the lunge so both run together; WaitAnimation then
			// waits for whatever remains of it.
			Actor.PlaySlashAttack();
			yield return CAction.Move(Actor, duration, src + offset);
			yield return CAction.Move(Actor, duration, src);
			yield return Actor.WaitAnimation();

			// Snaps the sprite back onto its tile's position before returning to the walk
			// animation.
			Actor.Position = Actor.Loc.ToPosition();
			Actor.PlayWalk();
		}
	}
}
