/*
 * Choices a memories dialog can return; Cancel is first and so is the zero default.
 */
namespace BrateVo.DotRike.Pages
{
    public enum MemoriesDialogResult
    {
        Cancel,
        Ranking,
        EnemyGallery,
        ItemGallery,
        EquipmentGallery,
        History,
        Achievements,
        Leaderboards,
        BattleRecord
    }
}
