/*
 * Throws the item lying at the player's feet through the shared throw sequence in
 * ActPlayerThrowItemBase.
 */
using System.Collections;
using BrateVo.DotRike;
using BrateVo.DotRike.ResourceModel;

namespace InGame
{
    public class ActPlayerThrowFootItem : ActPlayerThrowItemBase
    {
        FieldItemContentModel _fieldItem;

        public ActPlayerThrowFootItem(Player player, FieldItemContentModel fieldItem, FindFrontResult findResult)
            : base(player, fieldItem.Item, findResult)
        {
            _fieldItem = fieldItem;
        }

        /// <summary>
        /// Run is not an iterator, so the foot item leaves the floor as soon as Run is called; the
        /// throw then places its own field item for the flight.
        /// </summary>
        protected override IEnumerator Run(MainSystem sys)
        {
            sys.RemoveFieldItem(_fieldItem);
            return ThrowItemInternal(sys);
        }

        public override PlayerActRecord ToPlayerActRecord() => new PlayerActRecord(PlayerActType.ThrowFootItem, Player.Dir);
    }
}
