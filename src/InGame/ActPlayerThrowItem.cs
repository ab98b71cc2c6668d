/*
 * Throws an item from the player's bag and removes it from the bag when the act finishes, unless
 * it is a cursed item the player has equipped, which stays.
 */
using System.Collections;
using UnityEngine;
using BrateVo.DotRike;
using BrateVo.DotRike.ResourceModel;

namespace InGame
{
    public class ActPlayerThrowItem : ActPlayerThrowItemBase
    {
        private readonly bool _isCursedEquipmentItem;

        public ActPlayerThrowItem(Player player, DungeonItem item, FindFrontResult findResult)
            : base(player, item, findResult)
        {
            // Taken once here, before ThrowItemInternal calls RemoveEquipmentIf, so Run and
            // OnFinished both see the state from before the throw.
            _isCursedEquipmentItem = item.IsCursed && Player.IsEquipItem(item);
        }

        protected override IEnumerator Run(MainSystem sys)
        {
            if (_isCursedEquipmentItem)
            {
                sys.Play(SoundEffects.PlayerEquipmentCursed);
                sys.Msg.CursedEquipmentItemAction();
                yield return new WaitForSeconds(0.7f);
                yield break;
            }

            yield return ThrowItemInternal(sys);
        }

        public override void OnFinished(MainSystem sys)
        {
            if (!_isCursedEquipmentItem)
            {
                Player.RemoveItem(Item);
            }
            base.OnFinished(sys);
        }

        public override PlayerActRecord ToPlayerActRecord() => new PlayerActRecord(PlayerActType.ThrowOwnItem, Player.Dir, Item.Id);
    }
}
