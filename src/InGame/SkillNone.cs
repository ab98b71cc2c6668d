/*
 * A skill with no behaviour beyond SkillBase's defaults.
 */
using BrateVo.DotRike;

namespace InGame
{
    public class SkillNone : SkillBase
    {
        public SkillNone(Skill skill, SkillOwner skillOwner)
            : base(skill, skillOwner)
        {
        }
    }
}
