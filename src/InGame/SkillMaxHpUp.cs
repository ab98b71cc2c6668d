/*
 * Raises the max HP of the sender (Use) or of the hit target (Hit) by a random amount, then shows
 * a message and waits on it.
 */
using System;
using System.Collections;
using BrateVo.DotRike;
using WelneLio.Audio;
using BrateVo.DotRike.ResourceModel;

namespace InGame
{
    public class SkillMaxHpUp : SkillBase
    {
        public SkillMaxHpUp(Skill skill, SkillOwner skillOwner)
            : base(skill, skillOwner)
        {
        }

        public override IEnumerator Use(CharacterBase sender, MainSystem sys)
        {
            sys.Play(SoundEffects.EffectGoodness2);

            // Clamps the range so the increase is at least 1 and max is never below min; for
            // example, Value1 = 0 and Value2 = 0 give RandomRange(1, 1).
            var min = Math.Max(1, Value1);
            var max = Math.Max(min, Value2);
            var n = Utils.RandomRange(min, max, sys.Random);
            sender.IncreaseMaxHp(n);
            yield return sys.MessageFormatWithWait(
                TermDefinition.DungeonPage.SkillMaxHpUpFormat,
                sender.Name, MessageManager.MessageHeal(n));
        }

        public override IEnumerator Hit(CharacterBase sender, CharacterBase target, MainSystem sys)
        {
            return Use(target, sys);
        }
    }
}
