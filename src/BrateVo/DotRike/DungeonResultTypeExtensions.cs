/*
 * Tells whether a DungeonResultType is one of the five ordinary endings listed in the switch.
 */
using GeneratedCommon;
using GeneratedCommon.Dependency;
using GeneratedCommon.Reflection;
using GeneratedCommon.Serialization;

namespace BrateVo.DotRike
{
    public static class DungeonResultTypeExtensions
    {
        /// <summary>
        ///　通常のリザルトの種類か
        ///     これ以外は
        ///     QuitMiddle
        ///     DataReset
        /// </summary>
        public static bool IsNormalResult(this DungeonResultType type)
        {
            switch (type)
            {
                case DungeonResultType.GameClear:
                case DungeonResultType.GameOver:
                case DungeonResultType.EscapeWithAllItems:
                case DungeonResultType.EscapeWithOnlyEquipments:
                case DungeonResultType.EscapeWithOnlyWeaponAndShield: return true;
            }
            // Any value not named in the cases, even one cast from an arbitrary int, falls through
            // to false.
            return false;
        }

 
    }
}
