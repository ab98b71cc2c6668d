/*
 * Raises the power of whichever character Run is given; Use passes the sender and Hit passes the
 * target. A Player gains max power and current power by the same random amount. An Enemy instead
 * gains an offense correction tied to its Atk. Any other kind of character is left unchanged and
 * nothing is shown.
 */
using System;
using System.Collections;
using BrateVo.DotRike;
using WelneLio.Audio;
using BrateVo.DotRike.ResourceModel;

namespace InGame
{
    public class SkillMaxPowerUp : SkillBase
    {
        public SkillMaxPowerUp(Skill skill, SkillOwner skillOwner)
            : base(skill, skillOwner)
        {
        }

        IEnumerator Run(CharacterBase target, MainSystem sys)
        {
            if (target is Player)
            {
                sys.Play(SoundEffects.EffectGoodness2);

                // Clamps the range so the increase is at least 1 and max is never below min, even
                // when Value1 or Value2 is zero or negative.
                var min = Math.Max(1, Value1);
                var max = Math.Max(min, Value2);
                var n = Utils.RandomRange(min, max, sys.Random);
                target.IncreaseMaxPower(n);
                // Current power is healed by the same n, so the gain is not only to the cap.
                target.HealPower(n);
                yield return sys.MessageFormatWithWait(
                    TermDefinition.DungeonPage.SkillMaxPowerUpFormat,
                    target.Name, MessageManager.MessagePositive(n));
            }
            else if (target is Enemy)
            {
                sys.Play(SoundEffects.EffectStatusRise);
                yield return SSEffect.Rise(target);

                sys.Play(SoundEffects.EffectGoodness2);

                var enemy = (Enemy)target;
                // One tenth of Atk, truncated, with a minimum of 1; Atk 25 gives 2, and Atk 5
                // gives 0, which is raised to 1.
                var upValue = Math.Max(1, (int)(enemy.Atk * 0.1));
                enemy.IncreaseOffenseCorrection(upValue);

                yield return sys.MessageFormatWithWait(
                    TermDefinition.DungeonPage.SkillMaxPowerUpForEnemyFormat,
                    target.Name);
            }
        }

        public override IEnumerator Use(CharacterBase sender, MainSystem sys)
        {
            return Run(sender, sys);
        }

        public override IEnumerator Hit(CharacterBase sender, CharacterBase target, MainSystem sys)
        {
            return Run(target, sys);
        }
    }
}
