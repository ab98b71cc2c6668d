/*
 * Defines three master-data record types: enemy and item entries that pair a setting id with an
 * enemy or item id and a probability, and floor rows that reference a setting id plus several
 * optional setting ids. Each type registers its field layout with TypeRepository in a static
 * constructor, giving a parameterless factory and field positions that match the indexes used by
 * Get, Set, GetNumber and SetNumber. A caller can therefore create an empty record and fill it
 * field by field by index. Each record stores a MasterRepository passed through
 * IDependent.SetRepository, and its lookup property reads through that stored reference, so
 * SetRepository has to be called first or the lookup dereferences null.
 */
using GeneratedCommon;
using GeneratedCommon.Reflection;
using GeneratedCommon.Serialization;
using WelneLio.Inventories;

namespace BrateVo.DotRike {
    /// <summary>
    /// Record linking a setting id to an enemy id with a probability; registered field positions 0
    /// to 4 are the same indexes every accessor switch uses.
    /// </summary>
    public class FloorEnemyMaster : GeneratedCommon.Reflection.IRecordAccessor, GeneratedCommon.Reflection.IRecordNumberAccessor, WelneLio.Inventories.IIdentifiable, GeneratedCommon.IDependent<MasterRepository>
    {
        /// <summary>
        /// All parameters are optional, so the registered factory's call with no arguments yields
        /// zeros and a null Memo.
        /// </summary>
        public FloorEnemyMaster(int id = 0, int settingId = 0, int enemyId = 0, int probability = 0, string memo = null) { Id = id; this.SettingId = settingId; this.EnemyId = enemyId; this.Probability = probability; this.Memo = memo; }
        static FloorEnemyMaster()
        {
            // Field order here fixes the index contract: id 0, setting_id 1, enemy_id 2,
            // probability 3, memo 4; the boolean is true for the four int fields and false for
            // memo.
            TypeRepository.Register(typeof(FloorEnemyMaster), new ComplexTypeInfo(typeof(FloorEnemyMaster), new RecordFieldInfo[] { new RecordFieldInfo(typeof(int), "id", 0, true), new RecordFieldInfo(typeof(int), "setting_id", 1, true), new RecordFieldInfo(typeof(int), "enemy_id", 2, true), new RecordFieldInfo(typeof(int), "probability", 3, true), new RecordFieldInfo(typeof(string), "memo", 4, false) }, -146226407, () => new FloorEnemyMaster(), null));
        }
        public int Id { get; set; }
        public int SettingId { get; set; }
        public int EnemyId { get; set; }
        public int Probability { get; set; }
        public string Memo { get; set; }
        /// <summary>
        /// Indexes outside 0 to 4 fall through to null, so an unknown index and a null Memo look
        /// the same to the caller.
        /// </summary>
        object GeneratedCommon.Reflection.IRecordAccessor.Get(int index)
        {
            switch (index) {
            case 0:{ return Id; }
            case 1:{ return SettingId; }
            case 2:{ return EnemyId; }
            case 3:{ return Probability; }
            case 4:{ return Memo; }
}
            return null;
        }
        /// <summary>
        /// Covers only the int fields; index 4 (Memo) and any unknown index return a default
        /// Number, while for example index 3 with Probability 25 returns (Number)25.
        /// </summary>
        Number GeneratedCommon.Reflection.IRecordNumberAccessor.GetNumber(int index)
        {
            switch (index) {
            case 0:{ return (Number)Id; }
            case 1:{ return (Number)SettingId; }
            case 2:{ return (Number)EnemyId; }
            case 3:{ return (Number)Probability; }
}
            return new Number();
        }
        /// <summary>
        /// Each cast unboxes, so indexes 0 to 3 need a boxed int: a boxed long or other type throws
        /// InvalidCastException and null throws NullReferenceException; unknown indexes change
        /// nothing.
        /// </summary>
        void GeneratedCommon.Reflection.IRecordAccessor.Set(int index, object value)
        {
            switch (index) {
            case 0:{ this.Id = (int)value; break; }
            case 1:{ this.SettingId = (int)value; break; }
            case 2:{ this.EnemyId = (int)value; break; }
            case 3:{ this.Probability = (int)value; break; }
            case 4:{ this.Memo = (string)value; break; }
}
        }
        /// <summary>
        /// Memo has no numeric form, so index 4 is ignored here like any unknown index; ints come
        /// from Number's explicit conversion.
        /// </summary>
        void GeneratedCommon.Reflection.IRecordNumberAccessor.SetNumber(int index, Number value)
        {
            switch (index) {
            case 0:{ this.Id = (int)value; break; }
            case 1:{ this.SettingId = (int)value; break; }
            case 2:{ this.EnemyId = (int)value; break; }
            case 3:{ this.Probability = (int)value; break; }
}
        }
        /// <summary>
        /// The identity is built from Id alone; EnemyMaster is not cached and calls GetEnemy with
        /// the current EnemyId on every read, so changing EnemyId changes what it returns.
        /// </summary>
        Identity IIdentifiable.Id { get => Id.ToIdentity(); } protected MasterRepository _masters; private MasterRepository MasterRepository { get=> _masters; } void IDependent<MasterRepository>.SetRepository(MasterRepository repository) { _masters = repository; } public EnemyMaster EnemyMaster { get => MasterRepository.GetEnemy(EnemyId); }

    }


    /// <summary>
    /// Same layout and accessor contract as FloorEnemyMaster, with item_id at index 2 in place of
    /// enemy_id.
    /// </summary>
    public class FloorItemMaster : GeneratedCommon.Reflection.IRecordAccessor, GeneratedCommon.Reflection.IRecordNumberAccessor, WelneLio.Inventories.IIdentifiable, GeneratedCommon.IDependent<MasterRepository>
    {
        public FloorItemMaster(int id = 0, int settingId = 0, int itemId = 0, int probability = 0, string memo = null) { Id = id; this.SettingId = settingId; this.ItemId = itemId; this.Probability = probability; this.Memo = memo; }
        static FloorItemMaster()
        {
            // Field positions: id 0, setting_id 1, item_id 2, probability 3, memo 4; only memo is
            // registered with false.
            TypeRepository.Register(typeof(FloorItemMaster), new ComplexTypeInfo(typeof(FloorItemMaster), new RecordFieldInfo[] { new RecordFieldInfo(typeof(int), "id", 0, true), new RecordFieldInfo(typeof(int), "setting_id", 1, true), new RecordFieldInfo(typeof(int), "item_id", 2, true), new RecordFieldInfo(typeof(int), "probability", 3, true), new RecordFieldInfo(typeof(string), "memo", 4, false) }, -484863923, () => new FloorItemMaster(), null));
        }
        public int Id { get; set; }
        public int SettingId { get; set; }
        public int ItemId { get; set; }
        public int Probability { get; set; }
        public string Memo { get; set; }
        object GeneratedCommon.Reflection.IRecordAccessor.Get(int index)
        {
            switch (index) {
            case 0:{ return Id; }
            case 1:{ return SettingId; }
            case 2:{ return ItemId; }
            case 3:{ return Probability; }
            case 4:{ return Memo; }
}
            return null;
        }
        Number GeneratedCommon.Reflection.IRecordNumberAccessor.GetNumber(int index)
        {
            switch (index) {
            case 0:{ return (Number)Id; }
            case 1:{ return (Number)SettingId; }
            case 2:{ return (Number)ItemId; }
            case 3:{ return (Number)Probability; }
}
            // Index 4 (Memo) and unknown indexes yield a default Number rather than failing.
            return new Number();
        }
        /// <summary>
        /// Indexes 0 to 3 need a boxed int, and index 4 takes a string or null; out-of-range
        /// indexes are ignored.
        /// </summary>
        void GeneratedCommon.Reflection.IRecordAccessor.Set(int index, object value)
        {
            switch (index) {
            case 0:{ this.Id = (int)value; break; }
            case 1:{ this.SettingId = (int)value; break; }
            case 2:{ this.ItemId = (int)value; break; }
            case 3:{ this.Probability = (int)value; break; }
            case 4:{ this.Memo = (string)value; break; }
}
        }
        void GeneratedCommon.Reflection.IRecordNumberAccessor.SetNumber(int index, Number value)
        {
            switch (index) {
            case 0:{ this.Id = (int)value; break; }
            case 1:{ this.SettingId = (int)value; break; }
            case 2:{ this.ItemId = (int)value; break; }
            case 3:{ this.Probability = (int)value; break; }
}
        }
        /// <summary>
        /// ItemMaster looks up GetItem(ItemId) on each read through the repository stored by
        /// SetRepository.
        /// </summary>
        Identity IIdentifiable.Id { get => Id.ToIdentity(); } protected MasterRepository _masters; private MasterRepository MasterRepository { get=> _masters; } void IDependent<MasterRepository>.SetRepository(MasterRepository repository) { _masters = repository; } public ItemMaster ItemMaster { get => MasterRepository.GetItem(ItemId); }

    }


    /// <summary>
    /// Floor row with a required setting id and four optional setting ids; seven registered fields,
    /// indexes 0 to 6.
    /// </summary>
    public class FloorMaster : GeneratedCommon.Reflection.IRecordAccessor, GeneratedCommon.Reflection.IRecordNumberAccessor, WelneLio.Inventories.IIdentifiable, GeneratedCommon.IDependent<MasterRepository>
    {
        /// <summary>
        /// The four optional setting ids default to null rather than zero, which keeps absent and
        /// zero distinct.
        /// </summary>
        public FloorMaster(int id = 0, int settingId = 0, int? floorItemSettingId = null, int? floorEnemySettingId = null, int? floorTrapSettingId = null, int? floorPopupEnemySettingId = null, string memo = null) { Id = id; this.SettingId = settingId; this.FloorItemSettingId = floorItemSettingId; this.FloorEnemySettingId = floorEnemySettingId; this.FloorTrapSettingId = floorTrapSettingId; this.FloorPopupEnemySettingId = floorPopupEnemySettingId; this.Memo = memo; }
        static FloorMaster()
        {
            // The optional ids are registered as int? at positions 2 to 5, still flagged true like
            // the other numeric fields; memo at 6 is the only false one.
            TypeRepository.Register(typeof(FloorMaster), new ComplexTypeInfo(typeof(FloorMaster), new RecordFieldInfo[] { new RecordFieldInfo(typeof(int), "id", 0, true), new RecordFieldInfo(typeof(int), "setting_id", 1, true), new RecordFieldInfo(typeof(int?), "floor_item_setting_id", 2, true), new RecordFieldInfo(typeof(int?), "floor_enemy_setting_id", 3, true), new RecordFieldInfo(typeof(int?), "floor_trap_setting_id", 4, true), new RecordFieldInfo(typeof(int?), "floor_popup_enemy_setting_id", 5, true), new RecordFieldInfo(typeof(string), "memo", 6, false) }, -386853567, () => new FloorMaster(), null));
        }
        public int Id { get; set; }
        public int SettingId { get; set; }
        public int? FloorItemSettingId { get; set; }
        public int? FloorEnemySettingId { get; set; }
        public int? FloorTrapSettingId { get; set; }
        public int? FloorPopupEnemySettingId { get; set; }
        public string Memo { get; set; }
        object GeneratedCommon.Reflection.IRecordAccessor.Get(int index)
        {
            switch (index) {
            case 0:{ return Id; }
            case 1:{ return SettingId; }
            case 2:{ return FloorItemSettingId; }
            case 3:{ return FloorEnemySettingId; }
            case 4:{ return FloorTrapSettingId; }
            case 5:{ return FloorPopupEnemySettingId; }
            case 6:{ return Memo; }
}
            // Null here may mean an unknown index, a null Memo, or any of the four unset optional
            // ids.
            return null;
        }
        Number GeneratedCommon.Reflection.IRecordNumberAccessor.GetNumber(int index)
        {
            switch (index) {
            case 0:{ return (Number)Id; }
            case 1:{ return (Number)SettingId; }
            // Indexes 2 to 5 cast an int? to Number; the result for a null id depends on that
            // conversion.
            case 2:{ return (Number)FloorItemSettingId; }
            case 3:{ return (Number)FloorEnemySettingId; }
            case 4:{ return (Number)FloorTrapSettingId; }
            case 5:{ return (Number)FloorPopupEnemySettingId; }
}
            return new Number();
        }
        void GeneratedCommon.Reflection.IRecordAccessor.Set(int index, object value)
        {
            switch (index) {
            case 0:{ this.Id = (int)value; break; }
            case 1:{ this.SettingId = (int)value; break; }
            // Unboxing to int? accepts null and stores null, so unlike indexes 0 and 1 these
            // fields can be cleared through Set.
            case 2:{ this.FloorItemSettingId = (int?)value; break; }
            case 3:{ this.FloorEnemySettingId = (int?)value; break; }
            case 4:{ this.FloorTrapSettingId = (int?)value; break; }
            case 5:{ this.FloorPopupEnemySettingId = (int?)value; break; }
            case 6:{ this.Memo = (string)value; break; }
}
        }
        void GeneratedCommon.Reflection.IRecordNumberAccessor.SetNumber(int index, Number value)
        {
            switch (index) {
            case 0:{ this.Id = (int)value; break; }
            case 1:{ this.SettingId = (int)value; break; }
            // Converting the incoming Number to int? goes through Number's explicit conversion;
            // index 6 (Memo) is not reachable here.
            case 2:{ this.FloorItemSettingId = (int?)value; break; }
            case 3:{ this.FloorEnemySettingId = (int?)value; break; }
            case 4:{ this.FloorTrapSettingId = (int?)value; break; }
            case 5:{ this.FloorPopupEnemySettingId = (int?)value; break; }
}
        }
        /// <summary>
        /// Only SettingId has a lookup property: FloorSettingMaster calls
        /// GetFloorSetting(SettingId) on every read, and the four optional setting ids get no
        /// resolving property in this class.
        /// </summary>
        Identity IIdentifiable.Id { get => Id.ToIdentity(); } protected MasterRepository _masters; private MasterRepository MasterRepository { get=> _masters; } void IDependent<MasterRepository>.SetRepository(MasterRepository repository) { _masters = repository; } public FloorSettingMaster FloorSettingMaster { get => MasterRepository.GetFloorSetting(SettingId); }

    }

}
