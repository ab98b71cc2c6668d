/*
 * Holds one term entry with a Key, a display text and a memo, all strings. The record layer
 * accesses them by index through the same registry and accessor pattern as the other records. Key
 * also serves as the entry's identity for the inventory interface.
 */
namespace BrateVo.DotRike {

    public class TermDefinitionMaster : GeneratedCommon.Reflection.IRecordAccessor, GeneratedCommon.Reflection.IRecordNumberAccessor, WelneLio.Inventories.IIdentifiable {
        public string Key { get; set; }
        public string DisplayTerm { get; set; }
        public string Memo { get; set; }

        public TermDefinitionMaster(string key = null, string displayTerm = null, string memo = null) {
            this.Key = key;
            this.DisplayTerm = displayTerm;
            this.Memo = memo;
        }
        
        static TermDefinitionMaster() {
            // All three entries carry a false flag, which matches the empty switches in GetNumber
            // and SetNumber.
            GeneratedCommon.Reflection.TypeRepository.Register(typeof(TermDefinitionMaster), new GeneratedCommon.Reflection.ComplexTypeInfo(typeof(TermDefinitionMaster), new GeneratedCommon.Reflection.RecordFieldInfo[] { new GeneratedCommon.Reflection.RecordFieldInfo(typeof(string), "key", 0, false), new GeneratedCommon.Reflection.RecordFieldInfo(typeof(string), "display_term", 1, false), new GeneratedCommon.Reflection.RecordFieldInfo(typeof(string), "memo", 2, false) }, 1127403683, new global::System.Func<object>(() => new TermDefinitionMaster()), null));
        }
        object GeneratedCommon.Reflection.IRecordAccessor.Get(int index) {
            switch (index) {
            case 0:
                return this.Key;
            case 1:
                return this.DisplayTerm;
            case 2:
                return this.Memo;
            }
            return null;
        }
        /// <summary>
        /// There are no numeric fields, so the switch has no cases and every index returns
        /// default(Number).
        /// </summary>
        GeneratedCommon.Serialization.Number GeneratedCommon.Reflection.IRecordNumberAccessor.GetNumber(int index) {
            switch (index) {
            }
            return default(GeneratedCommon.Serialization.Number);
        }
        /// <summary>
        /// A non-string value throws InvalidCastException, while null is accepted and clears the
        /// field.
        /// </summary>
        void GeneratedCommon.Reflection.IRecordAccessor.Set(int index, object value) {
            switch (index) {
            case 0:
                this.Key = (global::System.String)value;
                break;
            case 1:
                this.DisplayTerm = (global::System.String)value;
                break;
            case 2:
                this.Memo = (global::System.String)value;
                break;
            }
        }
        /// <summary>
        /// This has no cases, so calling it with any index changes nothing.
        /// </summary>
        void GeneratedCommon.Reflection.IRecordNumberAccessor.SetNumber(int index, GeneratedCommon.Serialization.Number value) {
            switch (index) {
            }
        }
        /// <summary>
        /// The identity comes from the string Key through ToIdentity. Changing Key after the entry
        /// has been stored under its identity therefore changes the identity it reports.
        /// </summary>
        global::WelneLio.Inventories.Identity WelneLio.Inventories.IIdentifiable.Id => WelneLio.Inventories.IdentityExtensions.ToIdentity(this.Key);
    }
}
