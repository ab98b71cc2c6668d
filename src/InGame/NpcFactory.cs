/*
 * Builds an Npc from an image id, name, location and masters, creating its Npc-type sprite
 * character and all-zero animation parameters.
 */
using BrateVo.DotRike;

namespace InGame
{
    /// ゲームの NPC を作る
    public static class NpcFactory
    {
        public static Npc Create(
            int imageId, string name, Loc loc,
            EnemyMaster enemyMaster,
            GameSettingMasterDungeon settingMaster)
        {
            var ssCharacter = SSCharacter.Create(CharacterType.Npc, imageId, null);
            var anim = new EnemyAnimationParams(0, 0, 0);
            return new Npc(name, loc, ssCharacter, enemyMaster, anim, settingMaster);
        }
    }
}
