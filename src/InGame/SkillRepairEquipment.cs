/*
 * A skill that needs a target chosen first, and repairs a chosen weapon or shield. An item counts
 * as broken when its Value is below 0; any other item is left as it is, with no sound or message.
 * The name is read before Repair changes the item.
 */
using System.Collections;
using BrateVo.DotRike;
using WelneLio.Audio;
using BrateVo.DotRike.ResourceModel;

namespace InGame
{
    public class SkillRepairEquipment : SkillBase
    {
        public SkillRepairEquipment(Skill skill, SkillOwner skillOwner)
            : base(skill, skillOwner)
        {
        }

        public override SkillExecuteType SkillExecuteType
        {
            get { return SkillExecuteType.TargetSelection; }
        }

        public override IEnumerator Use(CharacterBase sender, DungeonItem targetItem, MainSystem sys)
        {
            Assert.IsTrue(targetItem.IsWeapon || targetItem.IsShield);
            var isBroken = targetItem.Value < 0;
            if (!isBroken)
                yield break;
            var itemName = targetItem.GetDungeonItemName();
            targetItem.Repair();
            sys.Play(SoundEffects.EffectGoodness2);
            sys.Message(string.Format(
                TermDefinition.DungeonPage.SkillRepairEquipmentFormat, itemName));
        }
    }
}
