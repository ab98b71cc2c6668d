/*
 * Packages the running dungeon's interruption state, together with build and device details, into
 * a JSON string for debugging. The constructor stores the game model, the main system and the
 * dungeon. CreateDebugDungeonInterruptionDataJson asks the main system for its interruption data,
 * pairs it with a freshly built DebugInfo record and serializes the pair.
 */
using GeneratedCommon.Data;
using GeneratedCommon.Serialization.Json;
using InGame;
using BrateVo.DotRike.Game;
using UnityEngine;

namespace BrateVo.DotRike.Development
{
    public class DebugDungeonDialogModel : BindableBase
    {
        GameModel _game;

        public DebugDungeonDialogModel(GameModel game, MainSystem sys, Dungeon dungeon)
        {
            _game = game;
            MainSystem = sys;
            Dungeon = dungeon;
        }

        public MainSystem MainSystem { get; private set; }
        public Dungeon Dungeon { get; private set; }

        /// <summary>
        /// Builds a new record on every call from the app version, build number, device model,
        /// operating system and the game's master version, so an export always carries the values
        /// current at that moment.
        /// </summary>
        DebugInfo CreateDebugInfo()
        {
            return new DebugInfo(Application.version,
                                 BuildNumber.GetBuildNumber(),
                                 SystemInfo.deviceModel,
                                 SystemInfo.operatingSystem,
                                 _game.MasterVersion);
        }

        /// <summary>
        /// DebugDungeonInterruptionData型json生成
        /// </summary>
        public string CreateDebugDungeonInterruptionDataJson()
        {
            // The dungeon data comes from MainSystem; the stored Dungeon property plays no part in
            // the export.
            var dungeonInterruptionData = MainSystem.ToInterruptionData();
            var debugDungeonInterruptionData = new DebugDungeonInterruptionData(
                CreateDebugInfo(),
                dungeonInterruptionData);

            return debugDungeonInterruptionData.ToJson();
        }
    }
}
