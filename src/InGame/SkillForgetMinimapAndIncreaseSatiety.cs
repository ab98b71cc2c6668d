/*
 * Used skill that erases the floor minimap and then raises the user's satiety by Value1 through
 * SkillBread.RecoverySatiety. It plays the negative-effect sound and message before the satiety
 * change and ends with a half-second pause.
 */
using System.Collections;
using BrateVo.DotRike;
using BrateVo.DotRike.ResourceModel;
using UnityEngine;

namespace InGame
{
    // 地図忘却・満腹度増加
    public class SkillForgetMinimapAndIncreaseSatiety : SkillBase
    {
        public SkillForgetMinimapAndIncreaseSatiety(Skill skill, SkillOwner skillOwner) : base(skill, skillOwner)
        {
        }

        public override IEnumerator Use(CharacterBase sender, MainSystem sys)
        {
            sys.Play(SoundEffects.EffectBadness);
            sys.ForgetMinimap();
            sys.Message(TermDefinition.DungeonPage.SkillForgetMinimap);

            int satietyUpValue = Value1;
            // The satiety step reuses SkillBread's static helper, so bread and this skill apply
            // satiety the same way.
            SkillBread.RecoverySatiety(sender, sys, satietyUpValue);

            // The half-second wait keeps the caller's coroutine paused after the messages before
            // the next action.
            yield return new WaitForSeconds(0.5f);
        }
    }
}
