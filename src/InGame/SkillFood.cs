/*
 * Abstract base for food skills that exposes Value1 as SatietyValue.
 */
using BrateVo.DotRike;

namespace InGame
{
    public abstract class SkillFood : SkillBase
    {
        public SkillFood(Skill skill, SkillOwner skillOwner) : base(skill, skillOwner)
        {
        }

        public int SatietyValue { get { return this.Value1; } }
    }
}
