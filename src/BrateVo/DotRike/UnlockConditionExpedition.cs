/*
 * Holds an expedition master id and a required count for an unlock condition, with index-based
 * accessors for the record serializer. The static constructor maps index 0 to expedition_master_id
 * and index 1 to count, and every accessor switch follows that mapping. Adding a field therefore
 * means updating the registration array and all four switches together. ExpeditionMaster fetches
 * the referenced master from MasterRepository.
 */
using System;
using GeneratedCommon;
using GeneratedCommon.Reflection;
using GeneratedCommon.Serialization;

namespace BrateVo.DotRike
{
    /// <summary>
    /// ツアーを指定回数達成すると解禁
    /// </summary>
    public class UnlockConditionExpedition : UnlockCondition, IRecordAccessor, IRecordNumberAccessor
    {
        /// <summary>
        /// Kept equal to the discriminator int given in the registration below.
        /// </summary>
        public override UnlockConditionType Discriminator => UnlockConditionType.Expedition;

        public int ExpeditionMasterId { get; set; }
        public int Count { get; set; }

        public UnlockConditionExpedition(int expeditionMasterId = default(int), int count = default(int))
            : base()
        {
            ExpeditionMasterId = expeditionMasterId;
            Count = count;
        }

        static UnlockConditionExpedition()
        {
            TypeRepository.Register(typeof(UnlockConditionExpedition), new MergedChildTypeInfo(typeof(UnlockConditionExpedition), new RecordFieldInfo[] { new RecordFieldInfo(typeof(int), "expedition_master_id", 0, true), new RecordFieldInfo(typeof(int), "count", 1, true) }, -290799904, () => new UnlockConditionExpedition(), (int)UnlockConditionType.Expedition));
        }

        #region IRecordAccessor Impl

        object IRecordAccessor.Get(int index)
        {
            switch (index)
            {
                case 0: return ExpeditionMasterId;
                case 1: return Count;
            }
            return null;
        }

        Number IRecordNumberAccessor.GetNumber(int index)
        {
            switch (index)
            {
                case 0: return ExpeditionMasterId;
                case 1: return Count;
            }
            // Out-of-range indexes give the default Number rather than an error.
            return default(Number);
        }

        void IRecordAccessor.Set(int index, object value)
        {
            switch (index)
            {
                // The cast throws for a value that is not a boxed int; other indexes are silently
                // skipped.
                case 0: ExpeditionMasterId = (int)value; break;
                case 1: Count = (int)value; break;
            }
        }

        void IRecordNumberAccessor.SetNumber(int index, Number value)
        {
            switch (index)
            {
                case 0: ExpeditionMasterId = (int)value; break;
                case 1: Count = (int)value; break;
            }
        }
        #endregion

        /// <summary>
        /// Resolved on each read, so a changed id takes effect at once.
        /// </summary>
        public ExpeditionMaster ExpeditionMaster => MasterRepository.GetExpedition(ExpeditionMasterId);
    }
}
