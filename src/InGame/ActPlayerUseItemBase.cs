/*
 * Shared item-use sequence for player acts: a use message and a type-specific sound, a drink, eat,
 * read or crystal animation, potion satiety, identification of unidentified potions and scrolls,
 * and finally the item's Use call, with or without a target item. It also builds the act record
 * that names the item by bag id or as the foot item.
 */
using System;
using System.Collections;
using UnityEngine;
using BrateVo.DotRike;
using BrateVo.DotRike.ResourceModel;

namespace InGame
{
    public abstract class ActPlayerUseItemBase : ActPlayerBase
    {
        protected ActPlayerUseItemBase(Player player) : base(player)
        {
        }

        protected IEnumerator Anim_UseItem(DungeonItem item, bool isForceTurnAroundFront)
        {
            // Item types without a case fall through the switch and play no animation.
            var dir = isForceTurnAroundFront ? Dir.Front : Player.Dir;
            switch (item.Type)
            {
                case ItemCategoryType.Potion:
                    {
                        // LuckyPotion passes dontRestoreEquipment to the drink action.
                        var dontRestoreEquipment = item.SkillId == SkillType.LuckyPotion;
                        yield return Player.ActionDrink(dir, dontRestoreEquipment);
                        break;
                    }

                case ItemCategoryType.Food:
                    yield return Player.ActionEat(dir);
                    break;

                case ItemCategoryType.Scroll:
                    yield return Player.ActionRead(dir);
                    break;

                case ItemCategoryType.Crystal:
                    yield return ActionUseEnemyCrystal(item);
                    break;
            }
        }

        private IEnumerator ActionUseEnemyCrystal(DungeonItem item)
        {
            // Only the UseEnemysCrystal and UseEnemysCrystalOneTimeOnly skills hide the weapon
            // trail.
            var isHideWeaponTrail = false;
            switch (item.SkillId)
            {
                case SkillType.UseEnemysCrystal:
                case SkillType.UseEnemysCrystalOneTimeOnly:
                    isHideWeaponTrail = true;
                    break;
            }
            // Status icons stay off for the whole crystal animation and come back after it.
            Player.DeactivateStatusIcon();

            // For crystals the item's Value holds the enemy image id to show.
            var enemyImageId = item.Value;
            yield return Player.EnemyCrystal(enemyImageId, Player.Dir, Player.ActualPosition, isHideWeaponTrail);

            Player.ActivateStatusIcon();
        }

        protected IEnumerator UseItemInternal(DungeonItem item, bool isForceTurnAroundFront, DungeonItem targetItem, MainSystem sys)
        {
            sys.Msg.UseItem(item);

            switch (item.Type)
            {
                case ItemCategoryType.Potion:
                    sys.Play(SoundEffects.PlayerSwallowing);
                    break;

                case ItemCategoryType.Scroll:
                    sys.Play(SoundEffects.PlayerMagic);
                    break;

                case ItemCategoryType.Food:
                    sys.Play(SoundEffects.PlayerEating);
                    break;

                case ItemCategoryType.Crystal:
                    sys.Play(SoundEffects.CrystalInvoke);
                    break;
            }
            yield return Anim_UseItem(item, isForceTurnAroundFront);

            // Potions raise satiety by the dungeon setting after the drink animation, before the
            // item takes effect.
            if (item.IsPotion)
            {
                Player.IncreaseSatiety(sys.DungeonSettingMaster.PlayerSatietyIncreaseValueByPotion);
            }

            switch (item.Type)
            {
                case ItemCategoryType.Potion:
                case ItemCategoryType.Scroll:
                    // Drinking or reading an unidentified potion or scroll reveals it, then waits
                    // 0.45 seconds before the effect runs.
                    if (item.IsUnidentified)
                    {
                        RevealUnidentifiedItem(item, ItemIdentificationState.Identified, null, sys);
                        yield return new WaitForSeconds(0.45f);
                    }
                    break;
            }

            if (targetItem != null)
            {
                // An IdentifyItem scroll marks its target with the ReadScroll state before Use
                // runs on that target.
                if (item.SkillId == SkillType.IdentifyItem)
                {
                    RevealUnidentifiedItem(targetItem, ItemIdentificationState.ReadScroll, null, sys);
                }
                yield return item.Use(Actor, targetItem, sys);
            }
            else
            {
                yield return item.Use(Actor, sys);
            }
        }

        protected PlayerActRecord CreatePlayerUseItemActRecord(DungeonItem item, DungeonItem targetItem, bool isFootItem)
        {
            // Four cases: an own item alone records its id; a foot item alone records none; with a
            // target, a foot item records the target id only and an own item records both ids.
            if (targetItem == null)
            {
                if (isFootItem)
                {
                    return new PlayerActRecord(PlayerActType.UseFootItem, Player.Dir);
                }
                else
                {
                    return new PlayerActRecord(PlayerActType.UseOwnItem, Player.Dir, item.Id);
                }
            }
            else
            {
                if (isFootItem)
                {
                    return new PlayerActRecord(PlayerActType.ApplyOwnItemByFootItem, Player.Dir, targetItem.Id);
                }
                else
                {
                    return new PlayerActRecord(PlayerActType.ApplyOwnItemByOwnItem, Player.Dir, item.Id, targetItem.Id);
                }
            }
        }
    }
}
