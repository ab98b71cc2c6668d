/*
 * Looks up an inventory item from a raw value. It builds the alias type through a constructor that
 * takes that value, then queries the inventory by the alias's Id.
 */
using System;
using GeneratedCommon;
using WelneLio.Inventories;

namespace BrateVo.DotRike.Game
{
    public static class IInventoryExtensions
    {
        public static TAlias GetItemByAliased<TAlias, TValue>(this IInventory<TAlias> inventory, TValue id)
            where TAlias : IIdentifiable, ITypeAlias<TValue>
        {
            var item = (TAlias)Activator.CreateInstance(typeof(TAlias), id);
            return inventory.GetItem(item.Id);
        }
    }
}
