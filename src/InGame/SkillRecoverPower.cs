/*
 * Restores the power of the sender (Use) or the target (Hit). Only a Player gets the effect
 * message and its wait; other characters recover silently and the coroutine ends at once.
 */
using System.Collections;
using BrateVo.DotRike;

namespace InGame
{
    public class SkillRecoverPower : SkillBase
    {
        public SkillRecoverPower(Skill skill, SkillOwner skillOwner)
            : base(skill, skillOwner)
        {
        }

        public override IEnumerator Use(CharacterBase sender, MainSystem sys)
        {
            sender.RecoverPower();

            // NOTE: 敵が使うことはところとNPCメソッドのため、メッセージが出ないようにしている。
            if (sender is Player)
                yield return sys.EffectMessage(TermDefinition.DungeonPage.SkillRecoverPower);
        }

        public override IEnumerator Hit(CharacterBase sender, CharacterBase target, MainSystem sys)
        {
            return Use(target, sys);
        }
    }
}
