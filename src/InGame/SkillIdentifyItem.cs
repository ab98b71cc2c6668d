/*
 * A skill that only declares that it needs a target chosen first; it overrides no effect method of
 * its own.
 */
using BrateVo.DotRike;

namespace InGame
{
    public class SkillIdentifyItem : SkillBase
    {
        public SkillIdentifyItem(Skill skill, SkillOwner skillOwner)
            : base(skill, skillOwner)
        {
        }

        public override SkillExecuteType SkillExecuteType
        {
            get { return SkillExecuteType.TargetSelection; }
        }


    }
}
