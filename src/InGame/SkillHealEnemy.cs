/*
 * An enemy skill that heals a target by a random HP amount between Value2 and Value3, passing the
 * actual heal to a SkillCure built for this call.
 */
using System;
using System.Collections;
using BrateVo.DotRike;
using WelneLio.Audio;
using BrateVo.DotRike.ResourceModel;

namespace InGame
{
    public class SkillHealEnemy : SkillBase
    {
        public SkillHealEnemy(Skill skill, SkillOwner skillOwner)
            : base(skill, skillOwner)
        {
        }

        public override IEnumerator Apply(Enemy sender, CharacterBase target, MainSystem sys)
        {
            var cureHp = Utils.RandomRange(Value2, Value3, sys.Random);
            // A one-off CureHp skill whose only value is the rolled amount, owned by this skill's
            // Owner.
            var cure = new SkillCure(new Skill(SkillType.CureHp, new[] { cureHp }), Owner);
            yield return cure.Use(target, sys);
        }
    }
}
