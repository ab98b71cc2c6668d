/*
 * Sorts inventory items in ascending order: first by a priority number from ItemComparerBase, then
 * by the master's Order, then by the master's Name. Equipped weapons, shields, accessories and
 * arrows get 10 to 13, ahead of the unequipped listed categories at 100 to 108. Unlisted
 * categories get 0 and sort first of all.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using GeneratedCommon;
using GeneratedCommon.Dependency;
using GeneratedCommon.Reflection;
using GeneratedCommon.Serialization;

namespace BrateVo.DotRike
{
    /// <summary>
    /// アイテム比較処理クラス
    /// </summary>
    public class ItemComparer : ItemComparerBase, IComparer<Item>
    {
        public ItemComparer(int[] equippedItemIds)
            : base(equippedItemIds)
        {
        }


        /// <summary>
        /// Each tie-break runs only when the earlier keys are equal. For example, two unequipped
        /// potions (both 105) with equal Order are settled by string comparison of their names.
        /// </summary>
        public int Compare(Item a, Item b)
        {
            var ap = GetItemPriority(a.Id, a.ItemMaster);
            var bp = GetItemPriority(b.Id, b.ItemMaster);
            if (ap != bp)
            {
                return ap.CompareTo(bp);
            }
            
            if (a.ItemMaster.Order != b.ItemMaster.Order)
            {
                return a.ItemMaster.Order.CompareTo(b.ItemMaster.Order);
            }
            
            return a.ItemMaster.Name.CompareTo(b.ItemMaster.Name);
        }
    }

    public class ItemComparerBase
    {
        private int[] _equippedItemIds;
        public ItemComparerBase(int[] equippedItemIds)
        {
            _equippedItemIds = equippedItemIds;
        }

        /// <summary>
        /// An item counts as equipped when its id is in the constructor's list, which passes
        /// through EmptyIfNull before Contains. An equipped food has no case in the first switch,
        /// so it gets the unequipped 104.
        /// </summary>
        public int GetItemPriority(int id, ItemMaster master)
        {
            if (_equippedItemIds.EmptyIfNull().Contains(id))
            {
                switch (master.Type)
                {
                    case ItemCategoryType.Weapon: return 10;
                    case ItemCategoryType.Shield: return 11;
                    case ItemCategoryType.Accessory: return 12;
                    case ItemCategoryType.Arrow: return 13;
                }
            }
            // それ以外
            switch (master.Type)
            {
                case ItemCategoryType.Weapon: return 100;
                case ItemCategoryType.Shield: return 101;
                case ItemCategoryType.Accessory: return 102;
                case ItemCategoryType.Arrow: return 103;
                case ItemCategoryType.Food: return 104;
                case ItemCategoryType.Potion: return 105;
                case ItemCategoryType.Magic: return 106;
                case ItemCategoryType.Wand: return 107;
                case ItemCategoryType.Gold: return 108;
            }

            // Any category not listed gets 0, which places it before even an equipped weapon at
            // 10.
            return 0;
        }
    }

}
