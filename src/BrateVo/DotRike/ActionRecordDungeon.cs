/*
 * Dungeon variant of the action progress record. It adds failure, special-achievement, play-count
 * and floor-progress counters to the three shared fields. Its registration lists all eight fields,
 * repeating the base three at indexes 0–2 and putting the dungeon counters at 3–7, and the four
 * accessor switches use the same numbering. The class re-declares IRecordAccessor and
 * IRecordNumberAccessor, so interface calls on a dungeon record land in these switches instead of
 * the base ones. That is how the extra fields become reachable by index.
 */
using GeneratedCommon.Reflection;
using GeneratedCommon.Serialization;

namespace BrateVo.DotRike
{
    /// <summary>ダンジョンアクション進捗記録オブジェクト。</summary>
    public class ActionRecordDungeon : ActionRecord, IRecordAccessor, IRecordNumberAccessor
    {
        /// <summary>新しいインスタンスを初期化します。</summary>
        public ActionRecordDungeon(int masterId = 0, int achievedCount = 0, bool unlocked = false, int failCount = 0, int specialAchievedCount = 0, int specialAchievedCountFromCheckpoint = 0, int totalPlayCount = 0, int completedFloorNumber = 0)
            : base(0, 0, false)
        {
            // The base constructor is given zeros, and the real values are assigned here, so the
            // parameters decide the final state. For example, new ActionRecordDungeon(5, 2) ends
            // with MasterId 5 and AchievedCount 2, and every other counter 0.
            MasterId = masterId;
            AchievedCount = achievedCount;
            Unlocked = unlocked;
            FailCount = failCount;
            SpecialAchievedCount = specialAchievedCount;
            SpecialAchievedCountFromCheckpoint = specialAchievedCountFromCheckpoint;
            TotalPlayCount = totalPlayCount;
            CompletedFloorNumber = completedFloorNumber;
        }

        static ActionRecordDungeon()
        {
            // Indexes 0–2 must match the base registration and the base accessors; indexes 3–7
            // exist only in this subtype.
            TypeRepository.Register(typeof(ActionRecordDungeon), new MergedChildTypeInfo(typeof(ActionRecordDungeon), new[]
            {
                new RecordFieldInfo(typeof(int), "master_id", 0, true),
                new RecordFieldInfo(typeof(int), "achieved_count", 1, true),
                new RecordFieldInfo(typeof(bool), "unlocked", 2, true),
                new RecordFieldInfo(typeof(int), "fail_count", 3, true),
                new RecordFieldInfo(typeof(int), "special_achieved_count", 4, true),
                new RecordFieldInfo(typeof(int), "special_achieved_count_from_checkpoint", 5, true),
                new RecordFieldInfo(typeof(int), "total_play_count", 6, true),
                new RecordFieldInfo(typeof(int), "completed_floor_number", 7, true),
            }, 1951632961, () => new ActionRecordDungeon(), 1, null));
        }

        /// <summary>派生による種別。</summary>
        public override ActionRecordType Discriminator => ActionRecordType.Dungeon;
        /// <summary>失敗回数。</summary>
        public int FailCount { get; set; }
        /// <summary>特殊なアクション条件の達成済み回数。</summary>
        public int SpecialAchievedCount { get; set; }
        /// <summary>特殊なアクション条件の達成済み回数。（チェックポイント方式用）</summary>
        public int SpecialAchievedCountFromCheckpoint { get; set; }
        /// <summary>合計プレイ回数。</summary>
        public int TotalPlayCount { get; set; }
        /// <summary>クリアしたフロアの次のフロアの番号。</summary>
        public int CompletedFloorNumber { get; set; }

        /// <summary>
        /// Follows the registration order: indexes 0–2 read the inherited properties, 3–7 the
        /// dungeon counters, and any other index gives null.
        /// </summary>
        object IRecordAccessor.Get(int index)
        {
            switch (index)
            {
                case 0: return MasterId;
                case 1: return AchievedCount;
                case 2: return Unlocked;
                case 3: return FailCount;
                case 4: return SpecialAchievedCount;
                case 5: return SpecialAchievedCountFromCheckpoint;
                case 6: return TotalPlayCount;
                case 7: return CompletedFloorNumber;
                default: return null;
            }
        }

        /// <summary>
        /// Every field here is an int or a bool, so all eight indexes have a numeric form, unlike
        /// the string field in ActionLimitInfo. Other indexes give the default Number.
        /// </summary>
        Number IRecordNumberAccessor.GetNumber(int index)
        {
            switch (index)
            {
                case 0: return (Number)MasterId;
                case 1: return (Number)AchievedCount;
                case 2: return (Number)Unlocked;
                case 3: return (Number)FailCount;
                case 4: return (Number)SpecialAchievedCount;
                case 5: return (Number)SpecialAchievedCountFromCheckpoint;
                case 6: return (Number)TotalPlayCount;
                case 7: return (Number)CompletedFloorNumber;
                default: return default(Number);
            }
        }

        /// <summary>
        /// Same unboxing rules as the base: a boxed value of the wrong type throws
        /// InvalidCastException, null throws for every index here, and unknown indexes are ignored.
        /// </summary>
        void IRecordAccessor.Set(int index, object value)
        {
            switch (index)
            {
                case 0: MasterId = (int)value; break;
                case 1: AchievedCount = (int)value; break;
                case 2: Unlocked = (bool)value; break;
                case 3: FailCount = (int)value; break;
                case 4: SpecialAchievedCount = (int)value; break;
                case 5: SpecialAchievedCountFromCheckpoint = (int)value; break;
                case 6: TotalPlayCount = (int)value; break;
                case 7: CompletedFloorNumber = (int)value; break;
            }
        }

        /// <summary>
        /// Numeric writes cover all eight indexes, casting the Number to int or bool for each
        /// field. Unknown indexes are ignored.
        /// </summary>
        void IRecordNumberAccessor.SetNumber(int index, Number value)
        {
            switch (index)
            {
                case 0: MasterId = (int)value; break;
                case 1: AchievedCount = (int)value; break;
                case 2: Unlocked = (bool)value; break;
                case 3: FailCount = (int)value; break;
                case 4: SpecialAchievedCount = (int)value; break;
                case 5: SpecialAchievedCountFromCheckpoint = (int)value; break;
                case 6: TotalPlayCount = (int)value; break;
                case 7: CompletedFloorNumber = (int)value; break;
            }
        }
    }
}
