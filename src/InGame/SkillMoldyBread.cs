/*
 * A food skill for a Player eating spoiled bread. It plays a damage reaction and takes 1 power,
 * then restores satiety by SatietyValue like other food and waits half a second.
 */
using System.Collections;
using BrateVo.DotRike;
using WelneLio.Audio;
using BrateVo.DotRike.ResourceModel;
using UnityEngine;

namespace InGame
{
    public class SkillMoldyBread : SkillFood
    {
        public SkillMoldyBread(Skill skill, SkillOwner skillOwner)
            : base(skill, skillOwner)
        {
        }

        public override IEnumerator Use(CharacterBase sender, MainSystem sys)
        {
            Assert.IsTrue(sender is Player);

            sys.Play(SoundEffects.EffectPlayerPowerDamage);
            yield return sender.ActionDamage(sender.Dir, false);
            var oldPower = sender.Power;
            sender.DamagePower(1);
            // The power message is shown only if power actually dropped; if DamagePower(1) leaves
            // power unchanged, no message appears.
            if (oldPower > sender.Power)
            {
                // 満腹度の回復は筋力減少を上回ることもあるので、
                // 満腹度の回復前にメッセージを出している。
                sys.Message(string.Format(TermDefinition.DungeonPage.SkillMoldyBread));
            }
            sender.IncreaseSatiety(SatietyValue);
            sys.Msg.EatFood(sender.Satiety);
            yield return new WaitForSeconds(0.5f);
        }
    }
}
