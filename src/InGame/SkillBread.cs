/*
 * Eating bread raises the player's satiety by SatietyValue, shows the eat message with the new
 * satiety, and then waits half a second.
 */
using System.Collections;
using BrateVo.DotRike;
using UnityEngine;

namespace InGame
{
	public class SkillBread : SkillFood
	{
		public SkillBread(Skill skill, SkillOwner skillOwner)
			: base(skill, skillOwner)
		{
		}

		public override IEnumerator Use(CharacterBase sender, MainSystem sys)
		{
			Assert.IsTrue(sender is Player);

			RecoverySatiety(sender, sys, SatietyValue);

			yield return new WaitForSeconds(0.5f);
		}

		public static void RecoverySatiety(CharacterBase sender, MainSystem sys, int satietyValue)
		{
			sender.IncreaseSatiety(satietyValue);
			// The message uses the satiety read after the increase.
			sys.Msg.EatFood(sender.Satiety);
		}
	}
}
