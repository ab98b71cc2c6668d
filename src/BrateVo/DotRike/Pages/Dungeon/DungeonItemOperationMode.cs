/*
 * Lists the item operation modes in the dungeon; Normal is first and so is the zero default.
 */
namespace BrateVo.DotRike.Pages.Dungeon
{
    public enum DungeonItemOperationMode
    {
        Normal,
        RedrawBonusAbility,
        IncreaseUsageCountForWand,
        IdentifyItem,
        RemoveCurse,
        RepairEquipment
    }
}
