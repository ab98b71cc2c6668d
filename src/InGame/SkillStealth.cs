/*
 * Stealth status skill. Only its Use hook is routed, applying Stealth to the user through the base
 * Run. Hit and Apply fall back to the base not-working log.
 */
using System.Collections;
using WelneLio.Audio;
using BrateVo.DotRike;
using ResourceModel = BrateVo.DotRike.ResourceModel;

namespace InGame
{
    /// <summary>
    /// 隠れ身(配下にする: 消滅ガマン)
    /// </summary>
    public class SkillStealth : SkillStatusBase
    {
        public SkillStealth(Skill skill, SkillOwner skillOwner) : base(skill, skillOwner)
        {
        }

        protected override StatusType StatusType => StatusType.Stealth;

        protected override IPlayList AppliedSe => ResourceModel.SoundEffects.EffectGoodness2;

        protected override IEnumerator Status_Use(CharacterBase sender, MainSystem sys)
        {
            return Run(sender, sys);
        }
    }
}
