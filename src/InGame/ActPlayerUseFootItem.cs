/*
 * Uses the item lying at the player's feet through the shared use sequence; the field item is
 * hidden when the act starts and removed from the floor when it finishes.
 */
using System.Collections;
using BrateVo.DotRike;

namespace InGame
{
    public class ActPlayerUseFootItem : ActPlayerUseItemBase
    {
        FieldItemContentModel _fieldItem;
        bool _isForceTurnAroundFront;
        DungeonItem _targetItem;

        public ActPlayerUseFootItem(Player player, FieldItemContentModel fieldItem, DungeonItem targetItem) : base(player)
        {
            _fieldItem = fieldItem;
            // Items with the ThrowToFront skill force the use animation to face Dir.Front.
            _isForceTurnAroundFront = fieldItem.Item.HasSkill(SkillType.ThrowToFront);
            _targetItem = targetItem;
        }

        /// <summary>
        /// Escape and next-floor flags are read straight from the foot item.
        /// </summary>
        public override bool IsEscape => _fieldItem.Item.IsEscape;

        public override SkillEscapeDungeonType EscapeType => _fieldItem.Item.EscapeType;

        public override bool IsMoveNextFloorRequested => _fieldItem.Item.IsMoveNextFloorRequested;

        protected override IEnumerator Run(MainSystem sys)
        {
            // Run returns the enumerator without yielding, so hiding happens the moment Run is
            // called.
            _fieldItem.Visible = false;
            return UseItemInternal(_fieldItem.Item, _isForceTurnAroundFront, _targetItem, sys);
        }

        public override void OnFinished(MainSystem sys)
        {
            sys.RemoveFieldItem(_fieldItem);
            base.OnFinished(sys);
        }

        public override PlayerActRecord ToPlayerActRecord() => CreatePlayerUseItemActRecord(_fieldItem.Item, _targetItem, true);
    }
}
