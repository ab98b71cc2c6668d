/*
 * Declares the three dungeon settings and the nine menu entries the dungeon page offers. Neither
 * enum assigns numbers, so each member takes its position from zero and reordering changes stored
 * values.
 */
namespace BrateVo.DotRike.Pages.Dungeon
{
    public enum DungeonSettingType {
        Sound, KeyPad, Dash
    }
    
    public enum DungeonMenuType {
        ShowFoot,
        ShowStatus,
        ShowMessageHistory,
        ShowDungeonInterruption,
        ShowDungeonGiveUp,
        ShowSettings,
        ShowEnemyGallery,
        ShowItemGallery,
        ShowEquipmentGallery,
    }
}
