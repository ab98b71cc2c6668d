/*
 * Calls sys.RevealFloorItemAll after playing a sound, then waits on the effect message; sender is
 * not used.
 */
using System.Collections;
using BrateVo.DotRike;
using WelneLio.Audio;
using BrateVo.DotRike.ResourceModel;


namespace InGame
{
    public class SkillRevealFloorItemAll : SkillBase
    {
        public SkillRevealFloorItemAll(Skill skill, SkillOwner skillOwner)
            : base(skill, skillOwner)
        {
        }

        public override IEnumerator Use(CharacterBase sender, MainSystem sys)
        {
            sys.Play(SoundEffects.EffectGoodness);
            sys.RevealFloorItemAll();
            yield return sys.EffectMessage(TermDefinition.DungeonPage.SkillRevealFloorItemAll);
        }
    }
}
