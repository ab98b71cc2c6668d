/*
 * Wraps one baggage item for a confirmation-dialog row and records whether it is equipped.
 */
using GeneratedCommon.Data;
using BrateVo.DotRike.Game.Children;
using System.Linq;

namespace BrateVo.DotRike.Pages.Home
{
    public class DungeonConfirmationItemContentModel : BindableBase
    {
        public DungeonConfirmationItemContentModel(ItemModel itemModel, Item item)
        {
            Item = item;
            // Checked once against the equipped ids and never updated, so new rows are needed
            // after equipping.
            IsEquiped = itemModel.EquippedItemIds.Items.Contains((Id)item.Id);
        }

        public Item Item { get; private set; }

        public bool IsEquiped { get; private set; }
    }
}
