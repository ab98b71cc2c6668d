/*
 * Draws enemy IDs for a floor by weighted lottery over each floor entry's Probability, and keeps a
 * stock of enemies built from masters that callers later take out one at a time with PopEnemy.
 * Both lottery paths share the weights fixed at construction, and they do nothing when those
 * weights sum to zero or less.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using WelneLio.Randoms;
using BrateVo.DotRike;

namespace InGame
{
    /// <summary>
    /// 敵の出現を管理する
    /// </summary>
    public class PopupEnemyManager : IDisposable
    {
        readonly FloorEnemyMaster[] _floorEnemyMasters;
        readonly int[] _weights;
        /// <summary>
        /// True when the weights sum to zero or less, so there is no positive weight to choose by
        /// and no draw is made.
        /// </summary>
        readonly bool _isInvalidWeights;
        readonly EnemyStocker _enemyStocker;

        public PopupEnemyManager(FloorEnemyMaster[] floorEnemyMasters, int enemyPopupTurns)
        {
            _floorEnemyMasters = floorEnemyMasters;
            // Values of zero or below are clamped to 1; for example, -3 gives 1.
            EnemyPopupTurns = Math.Max(1, enemyPopupTurns);
            // The weights keep the order of floorEnemyMasters, so an index chosen from them maps
            // straight back to the same entry.
            _weights = floorEnemyMasters.Select(e => e.Probability).ToArray();
            _isInvalidWeights = _weights.Sum() <= 0;

            _enemyStocker = new EnemyStocker();
        }

        /// <summary>
        /// ストックしている敵キャラクターの個数を取得する
        /// </summary>
        public int EnemyStockCount
        {
            get { return _enemyStocker.StockCount; }
        }

        /// <summary>
        /// 何ターン毎に敵キャラクターの抽選を行うか取得する
        /// </summary>
        public int EnemyPopupTurns { get; private set; }

        public void Dispose()
        {
            _enemyStocker.Dispose();
        }

        int ChoicePopupEnemyId(RandomBase random)
        {
            // 抽選を行い、敵キャラクターIDを取得する
            int index = Utils.ChooseWithProbability(_weights, random);
            return _floorEnemyMasters[index].EnemyId;
        }

        /// <summary>
        /// ポップする敵キャラクターの敵IDを抽選により選んで取得する
        /// </summary>
        public int[] PickUpPopupEnemyIds(int nenemies, RandomBase random)
        {
            if (_isInvalidWeights)
            {
                // Returns an empty array instead of drawing, even when nenemies is positive.
                return Stubs.Empty<int>();
            }

            return Extensions.RepeatFunc(nenemies, () => ChoicePopupEnemyId(random))
                .ToArray();
        }

        /// <summary>
        /// ポップする敵キャラクターの敵IDを抽選により選んでストックする
        /// </summary>
        public void StockPopupEnemy(IEnumerable<EnemyMaster> enemyMasters, RandomBase random, GameSettingMasterDungeon settingMaster)
        {
            if (_isInvalidWeights) return;

            // 抽選を行い、敵キャラクターを取得する
            int enemyId = ChoicePopupEnemyId(random);
            // A drawn ID with no matching master yields null, and that draw is skipped below.
            var enemyMaster = enemyMasters.FirstOrDefault(x => x.Id == enemyId);

            // キャラクターを生成する
            // 出現させないキャラクターは出現をスキップする
            if (enemyMaster == null || enemyMaster.IsBoss || enemyMaster.IsQuad) return;

            _enemyStocker.Stock(enemyMaster, settingMaster);
        }

        /// <summary>
        /// 事前に計算された敵キャラクターマスタをストックする
        /// </summary>
        public void StockPopupEnemy(EnemyMaster enemyMaster, GameSettingMasterDungeon settingMaster)
        {
            // Unlike the lottery overload, this path skips the weight, boss and IsQuad checks.
            Assert.IsNotNull(enemyMaster);
            _enemyStocker.Stock(enemyMaster, settingMaster);
        }

        public Enemy PopEnemy()
        {
            return _enemyStocker.Pop();
        }
    }
}
