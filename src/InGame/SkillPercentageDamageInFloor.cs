/*
 * Damages each enemy that ChooseEnemies returns for an always-true filter by Value1 percent of its
 * current HP, rounded up. Use builds one coroutine per enemy, runs them all in parallel and then
 * waits half a second. Each enemy either resists through its GuardPercentageDamage ability and
 * shows the resist popup, or plays the lowering effect and takes fixed damage.
 */
using System;
using System.Collections;
using BrateVo.DotRike;
using WelneLio.Audio;
using BrateVo.DotRike.ResourceModel;
using UnityEngine;
using System.Linq;
using System.Collections.Generic;

namespace InGame
{
    public class SkillPercentageDamageInFloor : SkillBase
    {
        public SkillPercentageDamageInFloor(Skill skill, SkillOwner skillOwner)
            : base(skill, skillOwner)
        {
        }

        protected override SkillDamageAttribute SkillDamageAttribute
        {
            get { return SkillDamageAttribute.PercentageDamage; }
        }

        public override IEnumerator Use(CharacterBase sender, MainSystem sys)
        {
            var routines = Run(sender, sys.ChooseEnemies(_ => true), sys);
            yield return sys.Parallel(routines);
            yield return new WaitForSeconds(0.5f);
        }

        private IEnumerator Hit(CharacterBase sender, Enemy targetEnemy, bool isShowLogMesssage, MainSystem sys)
        {
            sys.Play(SoundEffects.EffectStatusLower);
            yield return SSEffect.Lower(targetEnemy);
            // IF:整数同士の演算は、円法反や法馬歩に代表される誤動作につながるため、
            //    小数を使った演算を明示的に使うこと。
            int damage = (int)Math.Ceiling((double)targetEnemy.Hp * Value1 / 100);
			// The damage is current HP times Value1 over 100, computed as a double and rounded up.
			// For example, Hp 35 and Value1 25 give 8.75, which is dealt as 9. Any HP above 0 with
			// a positive percentage deals at least 1.
			sys.PlaySeDamage(targetEnemy, false);

            // Only the first enemy that fails to guard posts the percentage message, so a group
            // hit logs it once.
            if (isShowLogMesssage)
            {
                sys.Message(string.Format(
                                TermDefinition.DungeonPage.SkillPercentageDamageInFloorFormat, Value1));
            }
            yield return DamageFixed(targetEnemy, damage, sender, sys, false);
        }

        private IEnumerator Resist(Enemy targetEnemy, bool isShowLogMessage, MainSystem sys)
        {
            yield return EffectPopupResist(targetEnemy, sys, isShowLogMessage);
        }

        /// <summary>
        /// The guard is rolled while the list is built, so every outcome is settled before any
        /// animation starts. The resist popup logs only when exactly one enemy is affected. Because
        /// n advances only on the Hit branch, the first enemy that fails to guard gets the message
        /// even if earlier ones resisted. With no enemies the returned array is empty.
        /// </summary>
        private IEnumerator[] Run(CharacterBase sender, Enemy[] enemies, MainSystem sys)
        {
            var isShowOneTargetMessage = enemies.Length == 1;
            var n = 0;
            var routines = new List<IEnumerator>();
            foreach (var e in enemies)
            {
                routines.Add(e.Guard(AbilityType.GuardPercentageDamage, sys.Random)
                                 ? Resist(e, isShowOneTargetMessage, sys)
                                 : Hit(sender, e, (n++ == 0), sys));
            }
            return routines.ToArray();
        }
    }
}
