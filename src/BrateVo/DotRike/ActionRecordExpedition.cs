/*
 * Expedition variant of the action progress record. It adds no fields, so its registration and
 * accessors cover only the three shared fields at indexes 0–2. It still re-declares the accessor
 * interfaces, so interface calls on an expedition record are answered by these switches, which
 * behave like the base ones.
 */
using GeneratedCommon.Reflection;
using GeneratedCommon.Serialization;

namespace BrateVo.DotRike
{
    /// <summary>エクスペディションアクション進捗記録オブジェクト。</summary>
    public class ActionRecordExpedition : ActionRecord, IRecordAccessor, IRecordNumberAccessor
    {
        /// <summary>新しいインスタンスを初期化します。</summary>
        public ActionRecordExpedition(int masterId = 0, int achievedCount = 0, bool unlocked = false)
            : base(0, 0, false)
        {
            // The base receives zeros and the parameters are applied afterward, so the constructor
            // arguments are the values the instance keeps.
            MasterId = masterId;
            AchievedCount = achievedCount;
            Unlocked = unlocked;
        }

        static ActionRecordExpedition()
        {
            // Same three-field layout as the base; keep these indexes aligned with the switches
            // below.
            TypeRepository.Register(typeof(ActionRecordExpedition), new MergedChildTypeInfo(typeof(ActionRecordExpedition), new[]
            {
                new RecordFieldInfo(typeof(int), "master_id", 0, true),
                new RecordFieldInfo(typeof(int), "achieved_count", 1, true),
                new RecordFieldInfo(typeof(bool), "unlocked", 2, true),
            }, -1383995406, () => new ActionRecordExpedition(), 2, null));
        }

        /// <summary>派生による種別。</summary>
        public override ActionRecordType Discriminator => ActionRecordType.Expedition;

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
                // Indexes outside 0–2 give the default Number.
                default: return default(Number);
            }
        }

        void IRecordAccessor.Set(int index, object value)
        {
            switch (index)
            {
                // Unboxing casts: a wrong boxed type throws InvalidCastException, and unknown
                // indexes are ignored.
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
    }
}
