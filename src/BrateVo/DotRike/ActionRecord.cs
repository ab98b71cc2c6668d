/*
 * Abstract base for per-master action progress records: a master id, an achieved count and an
 * unlock flag. The static constructor registers these three fields together with the two concrete
 * subtypes, and New picks the subtype from an ActionRecordType value. Subclasses re-declare the
 * accessor interfaces and replace these index switches with their own, keeping indexes 0–2 for the
 * shared fields. The master id also serves as the record's identity.
 */
using GeneratedCommon.Reflection;
using GeneratedCommon.Serialization;
using WelneLio.Inventories;

namespace BrateVo.DotRike
{
    /// <summary>アクション記録オブジェクト。</summary>
    public abstract class ActionRecord : IRecordAccessor, IRecordNumberAccessor, IIdentifiable
    {
        /// <summary>新しいインスタンスを初期化します。</summary>
        /// <param name="masterId">マスタID。</param>
        /// <param name="achievedCount">アクション条件の達成済み回数。</param>
        /// <param name="unlocked">この進行状況で現れていいか。</param>
        public ActionRecord(int masterId = 0, int achievedCount = 0, bool unlocked = false)
        {
            MasterId = masterId;
            AchievedCount = achievedCount;
            Unlocked = unlocked;
        }

        static ActionRecord()
        {
            // Only the dungeon and expedition subtypes are listed, both here and in New. A further
            // subtype would have to appear in both places to be built and registered alongside
            // these.
            TypeRepository.Register(typeof(ActionRecord), new MergedBaseTypeInfo(typeof(ActionRecord), new[]
            {
                new RecordFieldInfo(typeof(int), "master_id", 0, true),
                new RecordFieldInfo(typeof(int), "achieved_count", 1, true),
                new RecordFieldInfo(typeof(bool), "unlocked", 2, true),
            }, 110788817, new[] { typeof(ActionRecordDungeon), typeof(ActionRecordExpedition) }, null));
        }

        /// <summary>アクション記録オブジェクトのファクトリです。</summary>
        /// <param name="disc">アクション記録オブジェクトの種別。</param>
        /// <returns>アクション記録オブジェクト。</returns>
        public static ActionRecord New(ActionRecordType disc)
        {
            switch (disc)
            {
                case ActionRecordType.Dungeon: return new ActionRecordDungeon();
                case ActionRecordType.Expedition: return new ActionRecordExpedition();
            }

            // Any discriminator not matched above, including an undefined enum value, falls back
            // to a dungeon record instead of throwing.
            return new ActionRecordDungeon();
        }

        /// <summary>派生による種別。</summary>
        public virtual ActionRecordType Discriminator => default(ActionRecordType);
        /// <summary>マスタID。</summary>
        public int MasterId { get; set; }
        /// <summary>アクション条件の達成済み回数。</summary>
        public int AchievedCount { get; set; }
        /// <summary>この進行状況で現れていいか。</summary>
        public bool Unlocked { get; set; }

        object IRecordAccessor.Get(int index)
        {
            switch (index)
            {
                case 0: return MasterId;
                case 1: return AchievedCount;
                case 2: return Unlocked;
                // Indexes outside 0–2 give null.
                default: return null;
            }
        }

        Number IRecordNumberAccessor.GetNumber(int index)
        {
            switch (index)
            {
                case 0: return (Number)MasterId;
                case 1: return (Number)AchievedCount;
                case 2: return (Number)Unlocked;
                // Every field is an int or a bool, so all three indexes have a numeric form.
                default: return default(Number);
            }
        }

        void IRecordAccessor.Set(int index, object value)
        {
            switch (index)
            {
                // Unboxing casts: a boxed value of the wrong type throws InvalidCastException, and
                // unknown indexes are ignored.
                case 0: MasterId = (int)value; break;
                case 1: AchievedCount = (int)value; break;
                case 2: Unlocked = (bool)value; break;
            }
        }

        void IRecordNumberAccessor.SetNumber(int index, Number value)
        {
            switch (index)
            {
                case 0: MasterId = (int)value; break;
                case 1: AchievedCount = (int)value; break;
                case 2: Unlocked = (bool)value; break;
            }
        }

        /// <summary>
        /// The identity is built from MasterId alone; no other field takes part.
        /// </summary>
        Identity IIdentifiable.Id => MasterId.ToIdentity();
    }
}
