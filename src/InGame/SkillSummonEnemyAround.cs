/*
 * On Use, summons enemies into free squares around the user. It shuffles the neighboring squares,
 * draws how many enemies to summon, and keeps that many placeable squares. It then asks the system
 * for enemy ids and plays every placement together.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using BrateVo.DotRike;
using ResourceModel = BrateVo.DotRike.ResourceModel;

namespace InGame
{
    /// <summary>
    /// 周辺の空きマスに敵を召喚する
    /// </summary>
    public class SkillSummonEnemyAround : SkillBase
    {
        public SkillSummonEnemyAround(Skill skill, SkillOwner skillOwner) : base(skill, skillOwner)
        {
        }

        private IEnumerator PopupEnemy(int enemyId, Loc senderLoc, Loc loc, MainSystem sys)
        {
            var dir = loc.Toward(senderLoc); // 召喚した配下の向き
            sys.PlaceEnemy(enemyId, loc, dir, false);
            yield return SSEffect.Smoke(loc);
        }

        /// <summary>
        /// Draws an index with weights 30, 55, 10, 5 and returns that index plus one, so the count
        /// is 1 to 4, capped by how many more enemies may be placed. For example, index 1 gives 2,
        /// or 1 if only one slot remains. If the draw fails, the full remaining count is used.
        /// </summary>
        private int GetSummonEnemyCount(MainSystem sys)
        {
            var placeableEnemyRemainCount = sys.GetPlaceableEnemyRemainCount();

            int[] percentages = { 30, 55, 10, 5 };
            if (Utils.ChooseWithPercent(percentages, sys.Random, out var value))
            {
                return Math.Min(value + 1, placeableEnemyRemainCount);
            }

            return placeableEnemyRemainCount;
        }

        private IEnumerator[] Summon(Loc src, MainSystem sys)
        {
            var neighbors = src.Neighbors().InplaceShuffle(sys.Random);
            var count = GetSummonEnemyCount(sys);

            // Shuffling first spreads the summons randomly over the neighboring squares instead of
            // always taking the same ones.
            var locs = neighbors.Where(e => sys.CanPlaceCharacter(e)).Take(count).ToArray();
            // Value1 is passed on to the id picker; if it returns fewer ids than squares, the loop
            // below stops early.
            var enemyIds = sys.PickUpSummonEnemyIds(locs.Length, Value1);

            var list = new List<IEnumerator>();
            for (var i = 0; i < Math.Min(locs.Length, enemyIds.Length); ++i)
            {
                var i1 = i;
                list.Add(PopupEnemy(enemyIds[i1], src, locs[i1], sys));
            }

            return list.ToArray();
        }

        public override IEnumerator Use(CharacterBase sender, MainSystem sys)
        {
            sys.Play(ResourceModel.SoundEffects.EffectSummon);
            var xs = Summon(sender.Loc, sys);
            // With nothing placeable the summon sound still plays, but no effect runs.
            if (xs.Length == 0)
            {
                yield break;
            }

            yield return sys.Parallel(xs);
        }
    }
}
