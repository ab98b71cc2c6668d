/*
 * The alarm trap. Use plays the alert sound and waits AlertSeconds. It then wakes every enemy from
 * ChooseEnemies that has a sleep-family status or the Sleep strategy.
 */
using System.Collections;
using BrateVo.DotRike;
using BrateVo.DotRike.ResourceModel;
using UnityEngine;

namespace InGame
{
	/// <summary>警報の罠: 警報が鳴り、フロアの眠っている敵がみな目を覚ます。</summary>
	public class SkillAlert : SkillBase
	{
		/// <summary>警報が鳴っている時間 (秒)。</summary>
		const float AlertSeconds = 1.0f;

		public SkillAlert(Skill skill, SkillOwner skillOwner)
			: base(skill, skillOwner)
		{
		}

		public override IEnumerator Use(CharacterBase sender, MainSystem sys)
		{
			sys.Play(SoundEffects.EffectAlert);
			// The wait comes first, so the enemies wake only after the alarm has sounded for its
			// full time.
			yield return new WaitForSeconds(AlertSeconds);

			// Both tests are needed because an enemy can sleep by status or by strategy. Each
			// cause is cleared on its own: the status is removed, the strategy is switched to
			// Normal only when it was Sleep, and then the walk animation plays.
			var sleepers = sys.ChooseEnemies(e => e.IsStatusSleepFamily() || e.StrategyType == StrategyType.Sleep);
			foreach (var enemy in sleepers)
			{
				enemy.RemoveStatusSleepFamily();
				if (enemy.StrategyType == StrategyType.Sleep)
				{
					enemy.ChangeStrategy(StrategyType.Normal);
				}
				enemy.PlayWalk();
			}
		}
	}
}
