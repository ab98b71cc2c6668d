/*
 * Player act triggered by a mimic lying as a field item. The item is removed and a free tile is
 * found. A mimic enemy is then created on that tile, added to the map, turned toward the player,
 * and revealed with a smoke effect. If no tile is free, a failure message is shown. If the enemy
 * data is missing or has the wrong skill, the act ends silently, and in both cases the item stays
 * removed.
 */
using System.Collections;
using BrateVo.DotRike;
using BrateVo.DotRike.ResourceModel;
using static BrateVo.DotRike.TermDefinition;

namespace InGame
{
    public class ActPlayerEncounterMimic : ActPlayerBase
    {
        private FieldItemContentModel _fieldItemMimic;
        private Dir _playerDir;

        public ActPlayerEncounterMimic(Player player, FieldItemContentModel fieldItemMimic)
            : base(player)
        {
            Assert.IsTrue(fieldItemMimic.Item.IsMimic);

            _fieldItemMimic = fieldItemMimic;
            // The recorded direction is the one the player had when the act was built.
            _playerDir = player.Dir;
        }

        private Loc? FindMimicPlaceLoc(MainSystem sys)
        {
            // When the item shares the player's tile, the neighbours are tried in random order and
            // the first placeable one is used. Otherwise only the item's own tile is tried.
            if (_fieldItemMimic.Loc == Player.Loc)
            {
                // 宝箱がキャラクターの場所にあるので、プレイヤーの周囲に配置を試みる
                foreach (var loc in Player.Loc.Neighbors().InplaceShuffle(sys.Random))
                {
                    if (sys.CanPlaceCharacter(loc))
                    {
                        return loc;
                    }
                }
            }
            else
            {
                if (sys.CanPlaceCharacter(_fieldItemMimic.Loc))
                {
                    return _fieldItemMimic.Loc;
                }
            }

            // Null means no placeable tile was found, for example when every shuffled neighbour is
            // blocked.
            return null;
        }

        private IEnumerator EncounterMimicInternal(int mimicEnemyId, Loc mimicLoc, MainSystem sys)
        {
            var enemyMaster = sys.Masters.GetEnemy(mimicEnemyId);
            if (enemyMaster == null)
            {
                yield break;
            }

            // Enemy data without skill id 4400 is not spawned.
            if ((int)enemyMaster.SkillId != 4400)
            {
                yield break;
            }

            var mimic = EnemyFactory.Create(enemyMaster, mimicLoc, sys.DungeonSettingMaster);

            sys.Message(string.Format(DungeonPage.ActPlayerEncounterMimic_PlacementSuccessFormat, mimic.Name));

            mimic.OnTurnStart();
            sys.AddEnemy(mimic);

            mimic.TurnAround(Player);
            mimic.PlayWalk();

            sys.Play(SoundEffects.EnemyMimic);

            yield return SSEffect.Smoke(mimic.ActualPosition);
        }

        protected override IEnumerator Run(MainSystem sys)
        {
            // The item is removed first, so it disappears even when no mimic gets placed.
            sys.RemoveFieldItem(_fieldItemMimic);

            var mimicLoc = FindMimicPlaceLoc(sys);
            if (mimicLoc == null)
            {
                sys.Message(DungeonPage.ActPlayerEncounterMimic_PlacementFailed);
                yield break;
            }

            var mimicEnemyId = _fieldItemMimic.Item.GetMimicEnemyId();
            yield return EncounterMimicInternal(mimicEnemyId, mimicLoc.Value, sys);
        }

        public override PlayerActRecord ToPlayerActRecord()
        {
            return new PlayerActRecord(PlayerActType.EncounterMimic, _playerDir, _fieldItemMimic.Item.Id, 0);
        }
    }
}
