/*
 * Holds a pair of ints, TipsId and Loc, read and written by index like the other records. It takes
 * no repository, so it can be used as soon as it is built.
 */
namespace BrateVo.DotRike {

    public class TipsInterruptionData : GeneratedCommon.Reflection.IRecordAccessor, GeneratedCommon.Reflection.IRecordNumberAccessor {
        /// <summary>
        /// Both constructor parameters default to 0, so the factory-built instance starts as (0,
        /// 0).
        /// </summary>
        public int TipsId { get; set; }
        public int Loc { get; set; }

        public TipsInterruptionData(int tipsId = 0, int loc = 0) {
            this.TipsId = tipsId;
            this.Loc = loc;
        }
        
        static TipsInterruptionData() {
            // Both entries carry a true flag, so indices 0 and 1 are served by the boxed accessors
            // and the number accessors alike.
            GeneratedCommon.Reflection.TypeRepository.Register(typeof(TipsInterruptionData), new GeneratedCommon.Reflection.ComplexTypeInfo(typeof(TipsInterruptionData), new GeneratedCommon.Reflection.RecordFieldInfo[] { new GeneratedCommon.Reflection.RecordFieldInfo(typeof(int), "tips_id", 0, true), new GeneratedCommon.Reflection.RecordFieldInfo(typeof(int), "loc", 1, true) }, 1911834360, new global::System.Func<object>(() => new TipsInterruptionData()), null));
        }
        object GeneratedCommon.Reflection.IRecordAccessor.Get(int index) {
            switch (index) {
            case 0:
                return this.TipsId;
            case 1:
                return this.Loc;
            }
            return null;
        }
        /// <summary>
        /// For example, GetNumber(1) returns Loc converted through Number, and GetNumber(2) falls
        /// through to default(Number).
        /// </summary>
        GeneratedCommon.Serialization.Number GeneratedCommon.Reflection.IRecordNumberAccessor.GetNumber(int index) {
            switch (index) {
            case 0:
                return (GeneratedCommon.Serialization.Number)this.TipsId;
            case 1:
                return (GeneratedCommon.Serialization.Number)this.Loc;
            }
            return default(GeneratedCommon.Serialization.Number);
        }
        /// <summary>
        /// Unboxing requires a boxed int exactly. A boxed long or short throws
        /// InvalidCastException, null throws NullReferenceException, and an index other than 0 or 1
        /// is ignored.
        /// </summary>
        void GeneratedCommon.Reflection.IRecordAccessor.Set(int index, object value) {
            switch (index) {
            case 0:
                this.TipsId = (global::System.Int32)value;
                break;
            case 1:
                this.Loc = (global::System.Int32)value;
                break;
            }
        }
        /// <summary>
        /// These are the same two indices as Set, but they take a Number and so skip boxing. Any
        /// other index is ignored.
        /// </summary>
        void GeneratedCommon.Reflection.IRecordNumberAccessor.SetNumber(int index, GeneratedCommon.Serialization.Number value) {
            switch (index) {
            case 0:
                this.TipsId = (global::System.Int32)value;
                break;
            case 1:
                this.Loc = (global::System.Int32)value;
                break;
            }
        }
    }
}
