/*
 * Player act that equips or removes an owned weapon, shield, accessory or arrow, calling the
 * player's equip method that matches the item type. The equip result chooses the sound. A weapon,
 * shield or accessory that was unidentified and ended up equipped is identified as if by scroll
 * and announced before the equip message.
 */
using System.Collections;
using BrateVo.DotRike;
using BrateVo.DotRike.ResourceModel;
using UnityEngine;

namespace InGame
{
    public class ActPlayerEquipItem : ActPlayerBase
    {
        private DungeonItem _item;

        public ActPlayerEquipItem(Player player, DungeonItem item)
            : base(player)
        {
            Assert.IsTrue(player.IsOwnItem(item));
            _item = item;
        }

        protected override IEnumerator Run(MainSystem sys)
        {
            // This is sampled before the equip call, so the later check uses the state the item
            // had beforehand.
            var isUnidentified = _item.IsUnidentified;
            // This default stays only for types that fall into the default branch.
            var equipResult = EquipResult.Equipped;

            switch (_item.Type)
            {
                case ItemCategoryType.HandWeapon:
                    equipResult = Player.EquipWeapon(_item);
                    break;
                case ItemCategoryType.HandShield:
                    equipResult = Player.EquipShield(_item);
                    break;
                case ItemCategoryType.Accessory:
                    equipResult = Player.EquipAccessory(_item);
                    break;
                case ItemCategoryType.Arrow:
                    equipResult = Player.EquipArrow(_item);
                    break;
                default:
                    Assert.Fail("装備できないアイテムタイプ:{0}", _item.Type);
                    break;
            }

            // Both cursed results share one sound, and any result without a case plays nothing
            // here.
            switch (equipResult)
            {
                case EquipResult.Equipped:
                    sys.Play(_item.IsAccessory ? SoundEffects.PlayerEquipAccessories : SoundEffects.PlayerEquipment); break;
                case EquipResult.Removed:
                    sys.Play(_item.IsAccessory ? SoundEffects.PlayerRemoveAccessories : SoundEffects.PlayerRemoveEquipment); break;
                case EquipResult.EquippedCursed:
                case EquipResult.CannotRemoveForCursed:
                    sys.Play(SoundEffects.PlayerEquipmentCursed);
                    break;
            }

            // Arrows are left out, so equipping an unidentified arrow never triggers the reveal
            // step.
            var isVisibleType = false;
            switch (_item.Type)
            {
                // 可視
                case ItemCategoryType.HandWeapon:
                case ItemCategoryType.HandShield:
                case ItemCategoryType.Accessory:
                    isVisibleType = true;
                    break;
            }

            // 未鑑定
            if (isVisibleType && isUnidentified)
            {
                // 装備が外れただけでなかった(外すと鑑定副作用があるアイテムがあるときここへ来る)
                if (equipResult == EquipResult.Equipped || equipResult == EquipResult.EquippedCursed)
                {
                    // Identification is forced with the ReadScroll state and no old name. The 0.2
                    // s pause follows only when a message was actually logged.
                    var logged = RevealUnidentifiedItem(_item, ItemIdentificationState.ReadScroll, null, sys);
                    if (logged)
                    {
                        yield return new WaitForSeconds(0.2f);
                    }
                }
            }

            sys.Msg.EquipItem(_item, equipResult);

            // Every equip act ends with a 0.3 s pause after its message.
            yield return new WaitForSeconds(0.3f);
        }

        public override PlayerActRecord ToPlayerActRecord()
        {
            // The act is recorded as using an owned item, with the item id and the player's
            // current direction.
            return new PlayerActRecord(PlayerActType.UseOwnItem, Player.Dir, _item.Id, 0);
        }
    }
}
