/*
 * A skill that needs a target chosen first. It lifts the curse from the chosen item, then posts a
 * message and plays a sound.
 */
using System.Collections;
using BrateVo.DotRike;
using WelneLio.Audio;
using BrateVo.DotRike.ResourceModel;

namespace InGame
{
    public class SkillRemoveCurse : SkillBase
    {
        public SkillRemoveCurse(Skill skill, SkillOwner skillOwner)
            : base(skill, skillOwner)
        {
        }

        public override SkillExecuteType SkillExecuteType
        {
            get { return SkillExecuteType.TargetSelection; }
        }

        public override IEnumerator Use(CharacterBase sender, DungeonItem targetItem, MainSystem sys)
        {
            // The chosen item must already be cursed. Its name is captured before RemoveCurse
            // changes the item, and that captured name is what the message uses.
            Assert.IsTrue(targetItem.IsCursed);
            var itemName = MessageManager.MessageItemName(targetItem);
            targetItem.RemoveCurse();
            sys.Msg.RemoveCurse(itemName);
            sys.Play(SoundEffects.EffectRemoveCurse);
            yield break;
        }

    }
}
