/*
 * Keeps per-dungeon score rankings in one file as a map from dungeon id to ranked results. The map
 * is loaded lazily through Ranking and rewritten whole after each change. Add merges a result,
 * re-sorts it with a comparer chosen by the time-attack flag, and drops results outside both the
 * ranking size and the history window, deleting their replays. Protected results never drop, and
 * TrySetProtect caps their number. Limits come from the masters at each use.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GeneratedCommon;
using GeneratedCommon.Dependency;
using GeneratedCommon.Serialization;
using WelneLio;
using WelneLio.Storage;

namespace BrateVo.DotRike.Game.Storages
{
    public class RankingStorage : DungeonStorageBase
    {
        private const string FileName = "ranking.dat";
        private Func<MasterRepository> _getMasters;

        private DungeonReplayStorage _dungeonReplayStorage;

        // season1リリース時の時間種別を移行前設定に指定するため、循環依存はないはずだがMasterRepositoryのgetterにして遅延。
        private int HistoryMax => this._getMasters().DungeonSettingMaster.HistoryMaxCount;

        private ISerializerFactory _serializer;

        /// <summary>
        /// Cached map; null until first loaded through Ranking.
        /// </summary>
        private Dictionary<int, AdventureResult[]> _ranking;

        public Dictionary<int, AdventureResult[]> Ranking
        {
            get
            {
                // A missing file resets the cache to empty and writes it, even when a copy was
                // loaded before. After Delete, the next access therefore starts from an empty
                // ranking.
                if (!Exists())
                {
                    this._ranking = new Dictionary<int, AdventureResult[]>();
                    Save();
                }

                // Loads from the file once; later accesses reuse the cache.
                if (this._ranking == null)
                {
                    Read();
                }

                return this._ranking;
            }
        }

        public RankingStorage(
            Func<MasterRepository> getMasters,
            IStorage storage,
            ISerializerFactory serializer,
            string aesKey,
            DungeonReplayStorage dungeonReplayStorage) : base(storage, aesKey)
        {
            this._getMasters = getMasters;
            this._serializer = serializer;
            this._dungeonReplayStorage = dungeonReplayStorage;
        }

        public IEnumerable<AdventureResult> GetRanking(int dungeonMasterId)
        {
            AdventureResult[] ranking;
            if (this.Ranking.TryGetValue(dungeonMasterId, out ranking))
            {
                return ranking;
            }
            else
            {
                return Enumerable.Empty<AdventureResult>();
            }
        }

        /// <summary>
        /// Spans every dungeon, and Add uses this same newest-HistoryMax window to decide what may
        /// be dropped.
        /// </summary>
        public IEnumerable<AdventureResult> GetHistory()
        {
            // ランキング履歴を新しい順で取得。保護策は除く。
            return this.Ranking.SelectMany(x => x.Value)
                       .Where(x => !x.IsProtected)
                       .OrderByDescending(x => x.Date.Ticks)
                       .Take(this.HistoryMax);
        }

        /// <summary>
        /// 保護済みの結果を抽出
        /// </summary>
        /// <returns>保護済みの結果。</returns>
        public IEnumerable<AdventureResult> GetProtectedItems()
        {
            // No count limit here; TrySetProtect caps how many protected results can exist.
            return this.Ranking.SelectMany(x => x.Value)
                .Where(x => x.IsProtected)
                .OrderByDescending(x => x.Date.Ticks);
        }

        /// <summary>
        /// Removal candidates are collected before the new result is stored, so the new result can
        /// never be one. The candidates are unprotected results from any dungeon that fall past the
        /// newest HistoryMax by date.
        /// </summary>
        public void Add(AdventureResult adventureResult)
        {
            // 保護されていないもののスコアが下位の要素を抽出。保護されているものは除外。
            var toBeDeleteds = this.Ranking.SelectMany(x => x.Value)
                                   .Where(x => !x.IsProtected)
                                   .OrderByDescending(x => x.Date.Ticks)
                                   .Skip(this.HistoryMax)
                                   .ToArray();

            AdventureResult[] adventureResults;
            if (!this.Ranking.TryGetValue(adventureResult.DungeonMasterId, out adventureResults))
            {
                // まだランキングが1件も存在しない場合、無条件で順位は1位になる。
                adventureResult.Rank = 1;
                adventureResults = new[] { adventureResult };
            }
            else
            {
                var isTimeAttack = adventureResult.DungeonMaster.IsTimeAttack;

                // id順（実行順）で部分ソートされているので、このまま足し
                // て２枠目を実行していたら上位に入っていたのに順位が低く
                // なったりしないように再ソートして確実に順位を求める。
                var items = adventureResults.Concat(adventureResult.Yield()).OrderBy(x => x.Date.Ticks);
                // OrderBy is stable, so results the comparer calls equal keep the date order set
                // just above.
                var list = SortByRank(items, isTimeAttack).ToList();

                var maxCount = _getMasters().DungeonSettingMaster.ScoreRankingMaxCount;

                // A result goes only if it is both past ScoreRankingMaxCount and a removal
                // candidate. With a maximum of 10 and a HistoryMax of 20, the 11th-ranked result
                // stays if it is protected or among the 20 newest unprotected results, so a list
                // can exceed the maximum.
                var deleteIds = list.Skip(maxCount).Intersect(toBeDeleteds).ToArray();

                // リプレイデータの削除
                for (var i = deleteIds.Count() - 1; i >= 0; i--)
                {
                    var removeItem = deleteIds[i];
                    var filePrefix = DungeonReplayStorage.GetReplayDataFileNamePrefix(removeItem.Date);
                    // The replay file name is rebuilt from the result's Date using the same
                    // UTC-seconds prefix rule.
                    this._dungeonReplayStorage.Delete(filePrefix);
                    list.Remove(removeItem);
                }

                // 順位を設定し直して置き換え。
                adventureResults = SetRank(list.ToArray(), isTimeAttack);
            }

            // Writes the field directly; the Ranking getter used above has already loaded or
            // created it.
            this._ranking[adventureResult.DungeonMasterId] = adventureResults;

            Save();
        }

        private AdventureResult[] SortByRank(IEnumerable<AdventureResult> items, bool isTimeAttack)
        {
            return items.OrderBy(x => x, this.CreateRankComparer(isTimeAttack)).ToArray();
        }

        /// <summary>
        /// Dense ranking over an array already sorted by the same comparer. Equal neighbours share
        /// a rank, and the next different item gets one more: scores 500, 500 and 300 give ranks 1,
        /// 1 and 2. Ranks are written into the given items, and the same array is returned.
        /// </summary>
        private AdventureResult[] SetRank(AdventureResult[] items, bool isTimeAttack)
        {
            // Prevents items[0] from throwing on an empty array.
            if (items.Length == 0)
            {
                return items;
            }

            var comparer = CreateRankComparer(isTimeAttack);
            var rank = 1;
            items[0].Rank = rank;

            for (int i = 1, e = items.Length; i < e; i++)
            {
                if (comparer.Compare(items[i - 1], items[i]) != 0)
                {
                    rank++;
                }
                items[i].Rank = rank;
            }
            return items;
        }

        public bool TrySetProtect(DateTimeOffset date, bool isProtected)
        {
            if (isProtected)
            {
                // 保護数の検証
                var protectedCount = this.Ranking.SelectMany(x => x.Value).Where(x => x.IsProtected).Count();
                var maxCount = this._getMasters().DungeonSettingMaster.ProtectionMaxCount;
                // The count includes the target itself, so at the cap even an already protected
                // result reports false.
                if (protectedCount >= maxCount)
                {
                    return false;
                }
            }

            // Matches by exact Date across all dungeons and takes the first hit. DateTimeOffset
            // equality compares instants, not offsets.
            var result = this.Ranking.SelectMany(x => x.Value).FirstOrDefault(x => x.Date == date);
            if (result != null)
            {
                result.IsProtected = isProtected;
                
                Save();
            }

            // True is returned even when no result has that date, and nothing is saved in that
            // case.
            return true;
        }

        private void Save()
        {
            var ranking = new Ranking(this._ranking.Select(x => new RankingItem(x.Key, x.Value))
                                                   .ToArray());
            SaveRanking(ranking);
        }

        private void Read()
        {
            var ranking = ReadRanking();

            // Every dungeon's list is re-sorted and re-ranked on load. ToDictionary throws if the
            // file holds two items with the same dungeon id.
            _ranking = ranking.Items.ToDictionary(x => x.DungeonMasterId, GetRankedItems);
        }

        private void SaveRanking(Ranking ranking)
        {
            var data = this._serializer.SerializeToBytes(ranking);
            this.SaveData(FileName, data);
        }

        private Ranking ReadRanking()
        {
            var data = this.ReadData(FileName);
            var ranking = this._serializer.DeserializeFromBytes<Ranking>(data);
            ranking.SetRepository(this._getMasters());
            return ranking;
        }

        #region IO

        public bool Exists()
        {
            return Storage.Exists(FileName);
        }

        /// <summary>
        /// Leaves the cached map in memory; the Ranking getter replaces it once it sees the file
        /// gone.
        /// </summary>
        public void Delete()
        {
            Storage.Delete(FileName);
        }

        #endregion

        /// <summary>
        /// Time-attack dungeons rank by clear state, time and laps; all others rank by score alone.
        /// </summary>
        private IComparer<AdventureResult> CreateRankComparer(bool isTimeAttack)
        {
            if (isTimeAttack)
            {
                return new TimeAttackDungeonRankComparer();
            }
            else
            {
                return new NormalDungeonRankComparer();
            }
        }

        private class NormalDungeonRankComparer : IComparer<AdventureResult>
        {
            public int Compare(AdventureResult a, AdventureResult b)
            {
                // Negated so higher scores sort first.
                return -a.Score.CompareTo(b.Score);
            }
        }

        private class TimeAttackDungeonRankComparer : IComparer<AdventureResult>
        {
            private bool IsClear(AdventureResult item)
            {
                return item.ResultType == DungeonResultType.Clear;
            }

            /// <summary>
            /// A cleared run sorts ahead of any uncleared one, whatever its score or laps.
            /// </summary>
            public int Compare(AdventureResult a, AdventureResult b)
            {
                if (this.IsClear(a) && this.IsClear(b))
                {
                    // 生存時間が短い方が上位
                    return a.ElapsedSeconds.CompareTo(b.ElapsedSeconds);
                }
                else if (this.IsClear(a))
                {
                    return -1;
                }
                else if (this.IsClear(b))
                {
                    return 1;
                }

                // クリアしてなければラップ数が多い方が上位、同数でスコアの高い方が上位
                // 100ms未満のものは計測していないのでELの中身で判断
                var aLapCount = a.LapRecordsSeconds.Where(x => x > 0).Count();
                var bLapCount = b.LapRecordsSeconds.Where(x => x > 0).Count();

                // Laps [30, 45, 0] count 2 and laps [30, 0, 0] count 1, so the first ranks higher
                // whatever the scores. Only equal lap counts fall back to the higher score first.
                if (aLapCount == bLapCount)
                {
                    return -a.Score.CompareTo(b.Score);
                }
                else
                {
                    return -aLapCount.CompareTo(bLapCount);
                }
            }
        }
        /// <summary>
        /// Takes the time-attack flag from the dungeon master and applies the same date-ordering
        /// and stable rank sort as Add before renumbering.
        /// </summary>
        private AdventureResult[] GetRankedItems(RankingItem x)
        {
            var isTimeAttack = this._getMasters().GetDungeon(x.DungeonMasterId).IsTimeAttack;
            var items = x.Items.OrderBy(y => y.Date.Ticks);
            var sortedItems = this.SortByRank(items, isTimeAttack);
            return SetRank(sortedItems, isTimeAttack);
        }
    }
}
