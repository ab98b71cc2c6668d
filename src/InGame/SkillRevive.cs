/*
 * Revive skill whose Use and Hit both only run the base LogNotWorking coroutine to completion, so
 * neither call changes any character.
 */
using System.Collections;
using BrateVo.DotRike;

namespace InGame
{
    /// <summary>
    /// 死者蘇生 (復活)
    /// </summary>
    public class SkillRevive : SkillBase
    {
        public SkillRevive(Skill skill, SkillOwner skillOwner) : base(skill, skillOwner)
        {
        }

        public override IEnumerator Use(CharacterBase sender, MainSystem sys)
        {
            // Use and Hit behave the same: each waits on the log coroutine and then ends.
            yield return LogNotWorking(sys);
        }

        public override IEnumerator Hit(CharacterBase sender, CharacterBase target, MainSystem sys)
        {
            yield return LogNotWorking(sys);
        }
    }
}
