/*
 * A boss drops a gravity ball on one target and deals darkness-reduced damage when the ball
 * reaches frame 50. Apply turns toward the target and waits for frame 20 of the skill motion. It
 * then runs the attack and the rest of the motion side by side, and returns the boss to walking at
 * the end. DarknessReduction is public and also used by the dragon beam.
 */
using System;
using System.Collections;
using WelneLio.Audio;
using BrateVo.DotRike;
using BrateVo.DotRike.ResourceModel;
using UnityEngine;

namespace InGame
{
	public class SkillBossSkillAttack : SkillBase
	{
		public SkillBossSkillAttack(Skill skill, SkillOwner skillOwner)
			: base(skill, skillOwner)
		{
		}

		private IEnumerator WaitSkillMotion(CharacterBase sender)
		{
			yield return sender.WaitAnimation(-1);
			sender.PlayWalk();
		}

		private IEnumerator WaitGravityBall(SSEffectObject effect)
		{
			// The effect is made transparent once its animation ends, before the using block
			// disposes it.
			yield return effect.WaitAnimation(-1);

			effect.SetAlpha(0);
		}

		public static int DarknessReduction(CharacterBase target, int damage)
		{
			// Each ability value maps to v/100, so 50 gives 0.5; when the lookup returns null,
			// damage is unchanged. The int cast truncates, so 31 × 0.5 deals 15.
			var reductionFactor = target.GetAbilityProductValue(AbilityType.DarknessReduction, v => v / 100f) ?? 1f;
			return (int)(damage * reductionFactor);
		}

		private IEnumerator StartAttack(CharacterBase sender, CharacterBase target, MainSystem sys)
		{
			using (var effect = SSEffect.GetGravityBall(target.ActualPosition))
			{
				effect.Play(-1);
				sys.Play(SoundEffects.EnemyGravityAttack);
				yield return effect.WaitAnimation(50);
				var damage = DarknessReduction(target, RandomRangeDamage(Value1, Value2, sys.Random));
				// Damage and the end of the ball animation run in parallel, so the effect stays
				// alive until both finish.
				yield return sys.Parallel(DamageFixed(target, damage, sender, sys, true), WaitGravityBall(effect));
			}
		}

		public override IEnumerator Apply(Enemy sender, CharacterBase target, MainSystem sys)
		{
			sender.TurnAround(target);
			sender.PlaySkill(sender.Dir);
			yield return sender.WaitAnimation(20);

			yield return sys.Parallel(
				StartAttack(sender, target, sys),
				WaitSkillMotion(sender)
			);
		}
	}
}
