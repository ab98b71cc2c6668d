/*
 * A skill type with no behaviour of its own; everything comes from SkillBase.
 */
using BrateVo.DotRike;
using WelneLio.Audio;
using BrateVo.DotRike.ResourceModel;

namespace InGame
{
    public class SkillMimic : SkillBase
    {
        public SkillMimic(Skill skill, SkillOwner skillOwner)
            : base(skill, skillOwner)
        {
        }
    }

}
