/*
 * The player strikes every distinct enemy along Value1 cells straight ahead, with damage scaled by
 * the Value2 percentage. The swing-down fist helper runs the damage routines in parallel, using a
 * crystal slash effect picked by Value3.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using BrateVo.DotRike;
using BrateVo.DotRike.ResourceModel;
using UnityEngine;

namespace InGame
{
	public class SkillCrystalAttackFront1 : SkillBase
	{
		public SkillCrystalAttackFront1(Skill skill, SkillOwner skillOwner)
			: base(skill, skillOwner)
		{
		}

		private IEnumerator[] Collect(Player player, Enemy[] targets, float damageFactor, MainSystem sys)
		{
			// Returns an empty array early, so ProcDamage can end without calling Parallel.
			if (targets.Length == 0)
			{
				return Stubs.Empty<IEnumerator>();
			}
			var procs = new List<IEnumerator>();
			for (var i = 0; i < targets.Length; i++)
			{
				var target = targets[i];
				// The per-target attack plays no attack animation, because the fist helper
				// supplies the motion.
				procs.Add(ProcPlayerDirectAttack.RunNoAttackAnimation(player, target, damageFactor, null, sys));
			}
			return procs.ToArray();
		}
		
		private IEnumerator ProcDamage(Player player, Enemy[] targets , float damageFactor, MainSystem sys)
		{
			var procs = Collect(player, targets, damageFactor, sys);
			if (procs.Length == 0)
			{
				yield break;
			}

			yield return sys.Parallel(procs);
		}

		public override IEnumerator Use(CharacterBase sender, MainSystem sys)
		{
			// A sender that is not a Player ends the skill with no effect.
			var player = sender as Player;
			if (player == null)
			{
				yield break;
			}

			var range = Value1;
			var front = sender.Dir;
			var targets = new List<Enemy>();
			var loc = sender.Loc;
			// Steps one cell at a time from the player's cell; Value1 of 0 finds nothing. IndexOf
			// keeps out an enemy already listed, so it is struck only once.
			for (var i = 0; i < range; i++)
			{
				loc = loc.Forward(front);
				var target = sys.FindEnemy(loc);
				if (target != null && targets.IndexOf(target) == -1)
				{
					targets.Add(target);
				}
			}
			
			var damageFactor = Value2 / 100f;
			var effectType = Value3;
			Func<Vector3, SSEffectObject> createEffect = (aPosition) => SSEffect.GetCrystalHardSlash(aPosition, effectType);

			// ProcDamage is passed unstarted, so the fist helper decides when the damage runs.
			yield return CharacterUtils.SwingingDownFistWithEffect(player, ProcDamage(player, targets.ToArray(), damageFactor, sys), createEffect, SoundEffects.CrystalAttackFront1_3, sys);
		}
	}
}
