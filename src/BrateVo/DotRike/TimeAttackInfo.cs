/*
 * Holds a target time in seconds and a gift id, and resolves that id into a GiftMaster through an
 * injected MasterRepository. Both fields are ints, so every index goes through both the boxed and
 * the number accessors. SetRepository must run before GiftMaster is read.
 */
namespace BrateVo.DotRike {

    public class TimeAttackInfo : GeneratedCommon.Reflection.IRecordAccessor, GeneratedCommon.Reflection.IRecordNumberAccessor, GeneratedCommon.IDependent<MasterRepository> {
        /// <summary>
        /// This is a plain int with no range check. Both the constructor and the factory default it
        /// to 0.
        /// </summary>
        public int TargetSeconds { get; set; }
        /// <summary>
        /// This id is what GiftMaster passes to GetGift. Changing it changes which gift a later
        /// GiftMaster read returns.
        /// </summary>
        public int GiftMasterId { get; set; }

        public TimeAttackInfo(int targetSeconds = 0, int giftMasterId = 0) {
            this.TargetSeconds = targetSeconds;
            this.GiftMasterId = giftMasterId;
        }
        
        static TimeAttackInfo() {
            // Both entries carry a true flag because both fields are ints, which is why the number
            // accessors have the same two cases as Get and Set.
            GeneratedCommon.Reflection.TypeRepository.Register(typeof(TimeAttackInfo), new GeneratedCommon.Reflection.ComplexTypeInfo(typeof(TimeAttackInfo), new GeneratedCommon.Reflection.RecordFieldInfo[] { new GeneratedCommon.Reflection.RecordFieldInfo(typeof(int), "target_seconds", 0, true), new GeneratedCommon.Reflection.RecordFieldInfo(typeof(int), "gift_master_id", 1, true) }, -327376194, new global::System.Func<object>(() => new TimeAttackInfo()), null));
        }
        object GeneratedCommon.Reflection.IRecordAccessor.Get(int index) {
            switch (index) {
            case 0:
                return this.TargetSeconds;
            case 1:
                return this.GiftMasterId;
            }
            return null;
        }
        GeneratedCommon.Serialization.Number GeneratedCommon.Reflection.IRecordNumberAccessor.GetNumber(int index) {
            switch (index) {
            case 0:
                return (GeneratedCommon.Serialization.Number)this.TargetSeconds;
            case 1:
                return (GeneratedCommon.Serialization.Number)this.GiftMasterId;
            }
            return default(GeneratedCommon.Serialization.Number);
        }
        void GeneratedCommon.Reflection.IRecordAccessor.Set(int index, object value) {
            switch (index) {
            case 0:
                this.TargetSeconds = (global::System.Int32)value;
                break;
            case 1:
                this.GiftMasterId = (global::System.Int32)value;
                break;
            }
        }
        void GeneratedCommon.Reflection.IRecordNumberAccessor.SetNumber(int index, GeneratedCommon.Serialization.Number value) {
            switch (index) {
            case 0:
                this.TargetSeconds = (global::System.Int32)value;
                break;
            case 1:
                this.GiftMasterId = (global::System.Int32)value;
                break;
            }
        }
        protected global::BrateVo.DotRike.MasterRepository _masters;
        private global::BrateVo.DotRike.MasterRepository MasterRepository => this._masters;
        /// <summary>
        /// This only stores the repository, because the record has no nested values to pass it on
        /// to.
        /// </summary>
        void GeneratedCommon.IDependent<global::BrateVo.DotRike.MasterRepository>.SetRepository(global::BrateVo.DotRike.MasterRepository repository) {
            this._masters = repository;
        }
        
        /// <summary>
        /// The lookup runs again on every read, with nothing cached. Until SetRepository has been
        /// called, _masters is null and reading this throws NullReferenceException. For example,
        /// new TimeAttackInfo(60, 5).GiftMaster throws, but after SetRepository(repo) the same read
        /// returns repo.GetGift(5).
        /// </summary>
        public global::BrateVo.DotRike.GiftMaster GiftMaster => this.MasterRepository.GetGift(this.GiftMasterId);
    }
}
