/*
 * Holds a tip entry with an int Id and three strings, and exposes that Id as its inventory
 * identity. Only index 0 is numeric, so the number accessors cover just that index, while Get and
 * Set cover indices 0 through 3.
 */
namespace BrateVo.DotRike {

    public class TipsMaster : GeneratedCommon.Reflection.IRecordAccessor, GeneratedCommon.Reflection.IRecordNumberAccessor, WelneLio.Inventories.IIdentifiable {
        /// <summary>
        /// The public int Id and the explicit IIdentifiable.Id can share a name because the
        /// interface member is reachable only through an IIdentifiable reference.
        /// </summary>
        public int Id { get; set; }
        public string Title { get; set; }
        public string Description { get; set; }
        public string Memo { get; set; }

        public TipsMaster(int id = 0, string title = null, string description = null, string memo = null) {
            this.Id = id;
            this.Title = title;
            this.Description = description;
            this.Memo = memo;
        }
        
        static TipsMaster() {
            // Only "id" has a true flag, which matches the single case in GetNumber and SetNumber.
            GeneratedCommon.Reflection.TypeRepository.Register(typeof(TipsMaster), new GeneratedCommon.Reflection.ComplexTypeInfo(typeof(TipsMaster), new GeneratedCommon.Reflection.RecordFieldInfo[] { new GeneratedCommon.Reflection.RecordFieldInfo(typeof(int), "id", 0, true), new GeneratedCommon.Reflection.RecordFieldInfo(typeof(string), "title", 1, false), new GeneratedCommon.Reflection.RecordFieldInfo(typeof(string), "description", 2, false), new GeneratedCommon.Reflection.RecordFieldInfo(typeof(string), "memo", 3, false) }, 653922694, new global::System.Func<object>(() => new TipsMaster()), null));
        }
        object GeneratedCommon.Reflection.IRecordAccessor.Get(int index) {
            switch (index) {
            case 0:
                return this.Id;
            case 1:
                return this.Title;
            case 2:
                return this.Description;
            case 3:
                return this.Memo;
            }
            return null;
        }
        /// <summary>
        /// Title, Description and Memo are strings and have no case here, so indices 1 to 3 return
        /// default(Number), just as unknown indices do.
        /// </summary>
        GeneratedCommon.Serialization.Number GeneratedCommon.Reflection.IRecordNumberAccessor.GetNumber(int index) {
            switch (index) {
            case 0:
                return (GeneratedCommon.Serialization.Number)this.Id;
            }
            return default(GeneratedCommon.Serialization.Number);
        }
        /// <summary>
        /// Index 0 needs a boxed int exactly, while indices 1 to 3 accept a string or null. Any
        /// other index is ignored.
        /// </summary>
        void GeneratedCommon.Reflection.IRecordAccessor.Set(int index, object value) {
            switch (index) {
            case 0:
                this.Id = (global::System.Int32)value;
                break;
            case 1:
                this.Title = (global::System.String)value;
                break;
            case 2:
                this.Description = (global::System.String)value;
                break;
            case 3:
                this.Memo = (global::System.String)value;
                break;
            }
        }
        void GeneratedCommon.Reflection.IRecordNumberAccessor.SetNumber(int index, GeneratedCommon.Serialization.Number value) {
            switch (index) {
            case 0:
                this.Id = (global::System.Int32)value;
                break;
            }
        }
        /// <summary>
        /// This uses the int overload of ToIdentity, unlike TermDefinitionMaster, which builds its
        /// identity from a string Key. The identity therefore follows the current value of Id.
        /// </summary>
        global::WelneLio.Inventories.Identity WelneLio.Inventories.IIdentifiable.Id => WelneLio.Inventories.IdentityExtensions.ToIdentity(this.Id);
    }
}
