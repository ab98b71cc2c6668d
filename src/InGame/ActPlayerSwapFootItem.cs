/*
 * Swaps a bag item with the item lying at the player's feet. The bag item becomes a new field item
 * at the player's location and the foot item goes into the bag, followed by a message and a
 * half-second wait. A cursed item the player has equipped blocks the swap.
 */
using System.Collections;
using UnityEngine;
using BrateVo.DotRike;
using BrateVo.DotRike.ResourceModel;
using static BrateVo.DotRike.TermDefinition;

namespace InGame
{
    public class ActPlayerSwapFootItem : ActPlayerBase
    {
        int _baggageItemId;
        FieldItemContentModel _fieldItem;

        public ActPlayerSwapFootItem(Player player, int baggageItemId, FieldItemContentModel fieldItem) : base(player)
        {
            _baggageItemId = baggageItemId;
            _fieldItem = fieldItem;
        }

        protected override IEnumerator Run(MainSystem sys)
        {
            var baggageItem = Player.GetItem(_baggageItemId);
            // A cursed equipped item cannot leave the bag, so the act ends after the sound, the
            // message and a 0.7 second wait, with nothing moved.
            if (baggageItem.IsCursed && Player.IsEquipItem(baggageItem))
            {
                sys.Play(SoundEffects.PlayerEquipmentCursed);
                sys.Msg.CursedEquipmentItemAction();
                yield return new WaitForSeconds(0.7f);
                yield break;
            }

            Player.RemoveItem(baggageItem);
            sys.AddPlayerItem(_fieldItem.Item);

            var fieldItem = FieldItemFactory.CreateWithDiscovered(baggageItem, Player.Loc, Player.IsBlindness);

            sys.RemoveFieldItem(_fieldItem);
            sys.AddFieldItem(fieldItem);

            var message = string.Format(DungeonPage.ActPlayerSwapFootItemFormat, _fieldItem.Item.DisplayName, baggageItem.DisplayName);
            sys.Message(message);

            yield return new WaitForSeconds(0.5f);
        }

        public override PlayerActRecord ToPlayerActRecord() => new PlayerActRecord(PlayerActType.SwapFootItem, Player.Dir, _baggageItemId);
    }
}
