/*
 * Uses an item from the player's bag through the shared use sequence and removes it from the bag
 * in OnFinished, before the base finish step.
 */
using System.Collections;
using BrateVo.DotRike;

namespace InGame
{
    public class ActPlayerUseItem : ActPlayerUseItemBase
    {
        DungeonItem _item;
        bool _isForceTurnAroundFront;
        DungeonItem _targetItem;

        public ActPlayerUseItem(Player player, DungeonItem item, DungeonItem targetItem) : base(player)
        {
            _item = item;
            // ThrowToFront items make the use animation face Dir.Front regardless of the player's
            // direction.
            _isForceTurnAroundFront = item.HasSkill(SkillType.ThrowToFront);
            _targetItem = targetItem;
        }

        public override bool IsEscape => _item.IsEscape;

        public override SkillEscapeDungeonType EscapeType => _item.EscapeType;

        public override bool IsMoveNextFloorRequested => _item.IsMoveNextFloorRequested;

        protected override IEnumerator Run(MainSystem sys)
        {
            return UseItemInternal(_item, _isForceTurnAroundFront, _targetItem, sys);
        }

        public override void OnFinished(MainSystem sys)
        {
            Player.RemoveItem(_item);
            base.OnFinished(sys);
        }

        /// <summary>
        /// The record carries the item id, plus the target id when a target item was chosen.
        /// </summary>
        public override PlayerActRecord ToPlayerActRecord() => CreatePlayerUseItemActRecord(_item, _targetItem, false);
    }
}
