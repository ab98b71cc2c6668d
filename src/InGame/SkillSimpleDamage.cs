/*
 * Use deals a random damage between Value1 and Value2 to the sender itself, passing the sender
 * both as the target and as the damage source.
 */
using System.Collections;
using BrateVo.DotRike;

namespace InGame
{
    /// <summary>
    /// 単純なダメージ
    /// </summary>
    public class SkillSimpleDamage : SkillBase
    {
        public SkillSimpleDamage(Skill skill, SkillOwner skillOwner) : base(skill, skillOwner)
        {
        }

        public override IEnumerator Use(CharacterBase sender, MainSystem sys)
        {
            var damage = RandomRangeDamage(Value1, Value2, sys.Random);
            yield return DamageFixed(sender, damage, sender, sys);
        }
    }
}
