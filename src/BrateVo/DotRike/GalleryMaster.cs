/*
 * Defines gallery master records as an abstract base with three concrete kinds (enemy, item and
 * equipment), each holding an array of IDs from another table. Each type's static constructor
 * registers its field layout with TypeRepository. The base registers the list of child types, and
 * each child registers a factory plus an index that matches its position in that list. Fields are
 * read and written by index through IRecordAccessor, and the int, int? and bool fields can also be
 * read and written as Number through IRecordNumberAccessor. The lookup properties resolve IDs
 * through the MasterRepository given by SetRepository, so that call must come before they are
 * enumerated.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using WelneLio.Inventories;
using GeneratedCommon;
using GeneratedCommon.Reflection;
using GeneratedCommon.Serialization;

namespace BrateVo.DotRike
{
    /// <summary>
    /// ギャラリー マスタ
    /// </summary>
    public abstract class GalleryMaster : IRecordAccessor, IRecordNumberAccessor, IIdentifiable, IDependent<MasterRepository>
    {
        /// <summary>
        /// Runs once, before the type is first used, and registers the shared four-field layout
        /// together with the child types. The indices 0 to 3 here must match the cases in Get, Set,
        /// GetNumber and SetNumber below.
        /// </summary>
        static GalleryMaster()
        {
            // The last argument is true for exactly the fields that the Number accessors handle
            // (id, order and the hide flag) and false for memo, which they skip.
            RecordFieldInfo[] recordFieldInfos =
            {
                new RecordFieldInfo(typeof(int), "id", 0, true),
                new RecordFieldInfo(typeof(int?), "order", 1, true),
                new RecordFieldInfo(typeof(bool), "hide_if_not_aquired", 2, true),
                new RecordFieldInfo(typeof(string), "memo", 3, false),
            };

            // Order matters: each child registration passes 0, 1 or 2, which matches its position
            // in this array (Enemy, Item, Equipment).
            IEnumerable<Type> childTypeList = new Type[] { typeof(GalleryMasterEnemy), typeof(GalleryMasterItem), typeof(GalleryMasterEquipment) };
            TypeRepository.Register(typeof(GalleryMaster),
                new MergedBaseTypeInfo(typeof(GalleryMaster), recordFieldInfos, -1419484313, childTypeList, null));
        }

        /// <summary>
        /// Returns the field at the registered index, boxed as object, and gives null for any index
        /// outside 0 to 3 instead of throwing. Index 1 returns the raw nullable OrderInternal, not
        /// the Order fallback.
        /// </summary>
        object IRecordAccessor.Get(int index)
        {
            switch (index)
            {
                case 0: return this.Id;
                case 1: return this.OrderInternal;
                case 2: return this.HideIfNotAquired;
                case 3: return this.Memo;
            }
            return null;
        }

        /// <summary>
        /// Covers only the numeric fields; memo (index 3) and any unknown index give
        /// default(Number).
        /// </summary>
        Number IRecordNumberAccessor.GetNumber(int index)
        {
            switch (index)
            {
                case 0: return this.Id;
                case 1: return this.OrderInternal;
                case 2: return this.HideIfNotAquired;
            }
            return default(Number);
        }

        /// <summary>
        /// Casts follow the registered types. Unboxing null for index 0 or 2 throws
        /// NullReferenceException, and a value of the wrong type throws InvalidCastException.
        /// Unknown indices are ignored.
        /// </summary>
        void IRecordAccessor.Set(int index, object value)
        {
            switch (index)
            {
                case 0: this.Id = (int)value; break;
                case 1: this.OrderInternal = (int?)value; break;
                case 2: this.HideIfNotAquired = (bool)value; break;
                case 3: this.Memo = (string)value; break;
            }
        }

        /// <summary>
        /// Assigns the Number straight to int, int? and bool through conversions that Number itself
        /// defines; memo cannot be set this way.
        /// </summary>
        void IRecordNumberAccessor.SetNumber(int index, Number value)
        {
            switch (index)
            {
                case 0: this.Id = value; break;
                case 1: this.OrderInternal = value; break;
                case 2: this.HideIfNotAquired = value; break;
            }
        }

        /// <summary>
        /// Stays null until SetRepository runs; the ID lookup properties in the subclasses read it
        /// through MasterRepository.
        /// </summary>
        protected MasterRepository _masters;

        // ------------------------------------------------
        // -- 並び順.
        // ------------------------------------------------
        public int Order => this.OrderInternal ?? this.Id;

        // ------------------------------------------------
        // -- 種類.
        // ------------------------------------------------
        public virtual GalleryMasterType Discriminator => GalleryMasterType.Enemy;

        // ------------------------------------------------
        // -- ID.
        // ------------------------------------------------
        public int Id { get; set; }

        // ------------------------------------------------
        // -- 並び順.
        // ------------------------------------------------
        internal int? OrderInternal { get; set; }

        // ------------------------------------------------
        // -- 未解放時に非表示.
        // ------------------------------------------------
        public bool HideIfNotAquired { get; set; }

        // ------------------------------------------------
        // -- メモ.
        // ------------------------------------------------
        public string Memo { get; set; }

        // ------------------------------------------------
        // -- コンストラクタ.
        // ------------------------------------------------
        public GalleryMaster(int id = 0, int? orderInternal = null, bool hideIfNotAquired = false, string memo = null)
        {
            // With the defaults, OrderInternal stays null and Order falls back to Id: a record
            // with id 7 and no order sorts as 7, while one with order 3 sorts as 3.
            this.Id = id;
            this.OrderInternal = orderInternal;
            this.HideIfNotAquired = hideIfNotAquired;
            this.Memo = memo;
        }

        /// <summary>
        /// Maps a kind to a new, empty subclass instance; any value outside the three listed kinds
        /// falls back to an enemy record rather than throwing.
        /// </summary>
        public static GalleryMaster New(GalleryMasterType disc)
        {
            switch (disc)
            {
                case GalleryMasterType.Enemy: return new GalleryMasterEnemy();
                case GalleryMasterType.Item: return new GalleryMasterItem();
                case GalleryMasterType.Equipment: return new GalleryMasterEquipment();
                default: return new GalleryMasterEnemy();
            }
        }

        /// <summary>
        /// Exposes Id under the IIdentifiable contract, converted with ToIdentity.
        /// </summary>
        Identity IIdentifiable.Id => this.Id.ToIdentity();
        protected MasterRepository MasterRepository => this._masters;

        /// <summary>
        /// Only stores the reference. Subclasses that redeclare IDependent run their own copy of
        /// this method in its place.
        /// </summary>
        void IDependent<MasterRepository>.SetRepository(MasterRepository repository)
        {
            this._masters = repository;
        }
    }

    /// <summary>
    /// ギャラリー マスタ（敵）
    /// </summary>
    public class GalleryMasterEnemy : GalleryMaster, IRecordAccessor, IRecordNumberAccessor, IDependent<MasterRepository>
    {
        /// <summary>
        /// Registers the five-field enemy layout. The first four entries repeat the base layout so
        /// shared indices line up, and 0 is this type's position in the base child list.
        /// </summary>
        static GalleryMasterEnemy()
        {
            RecordFieldInfo[] recordFieldInfos =
            {
                new RecordFieldInfo(typeof(int), "id", 0, true),
                new RecordFieldInfo(typeof(int?), "order", 1, true),
                new RecordFieldInfo(typeof(bool), "hide_if_not_aquired", 2, true),
                new RecordFieldInfo(typeof(string), "memo", 3, false),
                new RecordFieldInfo(typeof(int[]), "enemy_master_ids", 4, false),
            };

            TypeRepository.Register(typeof(GalleryMasterEnemy),
                new MergedChildTypeInfo(typeof(GalleryMasterEnemy), recordFieldInfos, -1169911647, () => new GalleryMasterEnemy(), 0, null));
        }

        /// <summary>
        /// Same as the base accessor plus index 4, which returns the EnemyMasterIds array itself,
        /// so changes made through that reference show on the record.
        /// </summary>
        object IRecordAccessor.Get(int index)
        {
            switch (index)
            {
                case 0: return this.Id;
                case 1: return this.OrderInternal;
                case 2: return this.HideIfNotAquired;
                case 3: return this.Memo;
                case 4: return this.EnemyMasterIds;
            }
            return null;
        }

        /// <summary>
        /// The ID array at index 4 is not numeric, so it yields default(Number), as memo does.
        /// </summary>
        Number IRecordNumberAccessor.GetNumber(int index)
        {
            switch (index)
            {
                case 0: return this.Id;
                case 1: return this.OrderInternal;
                case 2: return this.HideIfNotAquired;
            }
            return default(Number);
        }

        /// <summary>
        /// Index 4 accepts null or an int[]; any other type throws InvalidCastException.
        /// </summary>
        void IRecordAccessor.Set(int index, object value)
        {
            switch (index)
            {
                case 0: this.Id = (int)value; break;
                case 1: this.OrderInternal = (int?)value; break;
                case 2: this.HideIfNotAquired = (bool)value; break;
                case 3: this.Memo = (string)value; break;
                case 4: this.EnemyMasterIds = (int[])value; break;
            }
        }

        void IRecordNumberAccessor.SetNumber(int index, Number value)
        {
            switch (index)
            {
                case 0: this.Id = value; break;
                case 1: this.OrderInternal = value; break;
                case 2: this.HideIfNotAquired = value; break;
            }
        }

        /// <summary>
        /// Because this class redeclares the interface, calls through IDependent run this body, not
        /// the base one; it sets the same inherited field.
        /// </summary>
        void IDependent<MasterRepository>.SetRepository(MasterRepository repository)
        {
            this._masters = repository;
        }

        // ------------------------------------------------
        // -- 敵マスタ生成確定前 ID.
        // 別テーブルで管理される Enemy の ID を列挙
        // ------------------------------------------------
        public int[] EnemyMasterIds { get; set; }

        // ------------------------------------------------
        // -- 敵マスタ生成確定前 ID.
        // 別テーブルで管理される Enemy の ID
        // ------------------------------------------------
        public int EnemyMasterId => this.EnemyMasterIds.First();

        // ------------------------------------------------
        // -- 種類.
        // ------------------------------------------------
        public override GalleryMasterType Discriminator => GalleryMasterType.Enemy;

        /// <summary>
        /// Evaluated lazily, with one GetEnemy call per ID on every enumeration. SetRepository must
        /// have run first, or MasterRepository is null when the lambda runs.
        /// </summary>
        public IEnumerable<EnemyMaster> EnemyMaster => EnemyMasterIds.Select(x => this.MasterRepository.GetEnemy(x));

        // ------------------------------------------------
        // -- コンストラクタ.
        // ------------------------------------------------
        public GalleryMasterEnemy(
            int id = 0,
            int? orderInternal = null,
            bool hideIfNotAquired = false,
            string memo = null,
            int[] enemyMasterIds = null)
        : base(
            id: id,
            orderInternal: orderInternal,
            hideIfNotAquired: hideIfNotAquired,
            memo: memo)
        {
            // Null by default, and then EnemyMaster throws ArgumentNullException from Select and
            // EnemyMasterId throws from First. An empty array also makes EnemyMasterId throw
            // InvalidOperationException.
            this.EnemyMasterIds = enemyMasterIds;
        }
    }

    /// <summary>
    /// ギャラリー マスタ（アイテム）
    /// </summary>
    public class GalleryMasterItem : GalleryMaster, IRecordAccessor, IRecordNumberAccessor, IDependent<MasterRepository>
    {
        /// <summary>
        /// Same layout as the enemy kind, with item_master_ids at index 4, registered as child 1.
        /// </summary>
        static GalleryMasterItem()
        {
            RecordFieldInfo[] recordFieldInfos =
            {
                new RecordFieldInfo(typeof(int), "id", 0, true),
                new RecordFieldInfo(typeof(int?), "order", 1, true),
                new RecordFieldInfo(typeof(bool), "hide_if_not_aquired", 2, true),
                new RecordFieldInfo(typeof(string), "memo", 3, false),
                new RecordFieldInfo(typeof(int[]), "item_master_ids", 4, false),
            };

            TypeRepository.Register(typeof(GalleryMasterItem),
                new MergedChildTypeInfo(typeof(GalleryMasterItem), recordFieldInfos, -1615768739, () => new GalleryMasterItem(), 1, null));
        }

        /// <summary>
        /// Index 4 returns the ItemMasterIds array reference; unknown indices give null.
        /// </summary>
        object IRecordAccessor.Get(int index)
        {
            switch (index)
            {
                case 0: return this.Id;
                case 1: return this.OrderInternal;
                case 2: return this.HideIfNotAquired;
                case 3: return this.Memo;
                case 4: return this.ItemMasterIds;
            }
            return null;
        }

        /// <summary>
        /// Only id, order and the hide flag are numeric; the ID array is not.
        /// </summary>
        Number IRecordNumberAccessor.GetNumber(int index)
        {
            switch (index)
            {
                case 0: return this.Id;
                case 1: return this.OrderInternal;
                case 2: return this.HideIfNotAquired;
            }
            return default(Number);
        }

        /// <summary>
        /// Index 4 accepts null or an int[]; unboxing null for index 0 or 2 throws.
        /// </summary>
        void IRecordAccessor.Set(int index, object value)
        {
            switch (index)
            {
                case 0: this.Id = (int)value; break;
                case 1: this.OrderInternal = (int?)value; break;
                case 2: this.HideIfNotAquired = (bool)value; break;
                case 3: this.Memo = (string)value; break;
                case 4: this.ItemMasterIds = (int[])value; break;
            }
        }

        /// <summary>
        /// Mirrors the base SetNumber; indices 3 and 4 are ignored here.
        /// </summary>
        void IRecordNumberAccessor.SetNumber(int index, Number value)
        {
            switch (index)
            {
                case 0: this.Id = value; break;
                case 1: this.OrderInternal = value; break;
                case 2: this.HideIfNotAquired = value; break;
            }
        }

        /// <summary>
        /// Redeclared for the same reason as in the enemy kind; it writes the shared inherited
        /// field.
        /// </summary>
        void IDependent<MasterRepository>.SetRepository(MasterRepository repository)
        {
            this._masters = repository;
        }

        // ------------------------------------------------
        // -- アイテムマスタ生成確定前 ID.
        // 別テーブルで管理される Item の ID を列挙.
        // 複数参照する
        // ------------------------------------------------
        public int[] ItemMasterIds { get; set; }

        // ------------------------------------------------
        // -- アイテムマスタ生成確定前 ID.
        // 別テーブルで管理される Item　の ID.
        // ------------------------------------------------
        public int ItemMasterId => this.ItemMasterIds.First();

        /// <summary>
        /// Lazy like the enemy lookup, with one GetItem call per ID on each enumeration. It needs
        /// SetRepository first, and a null ItemMasterIds makes Select throw.
        /// </summary>
        public IEnumerable<ItemMaster> ItemMaster => ItemMasterIds.Select(x => this.MasterRepository.GetItem(x));

        // ------------------------------------------------
        // -- 種類.
        // ------------------------------------------------
        public override GalleryMasterType Discriminator => GalleryMasterType.Item;

        // ------------------------------------------------
        // -- コンストラクタ.
        // ------------------------------------------------
        public GalleryMasterItem(
            int id = 0,
            int? orderInternal = null,
            bool hideIfNotAquired = false,
            string memo = null,
            int[] itemMasterIds = null)
            : base(
            id: id,
            orderInternal: orderInternal,
            hideIfNotAquired: hideIfNotAquired,
            memo: memo)
        {
            // Left null by default. ItemMasterId then throws from First, as it also does on an
            // empty array.
            this.ItemMasterIds = itemMasterIds;
        }
    }

    /// <summary>
    /// ギャラリー マスタ（所持装備品）
    /// </summary>
    public class GalleryMasterEquipment : GalleryMaster, IRecordAccessor, IRecordNumberAccessor, IDependent<MasterRepository>
    {
        /// <summary>
        /// Reuses the column name item_master_ids and the ItemMasterIds property, so this kind has
        /// the same shape as the item kind. It differs only in registration index 2 and in
        /// Discriminator.
        /// </summary>
        static GalleryMasterEquipment()
        {
            RecordFieldInfo[] recordFieldInfos =
            {
                new RecordFieldInfo(typeof(int), "id", 0, true),
                new RecordFieldInfo(typeof(int?), "order", 1, true),
                new RecordFieldInfo(typeof(bool), "hide_if_not_aquired", 2, true),
                new RecordFieldInfo(typeof(string), "memo", 3, false),
                new RecordFieldInfo(typeof(int[]), "item_master_ids", 4, false),
            };

            TypeRepository.Register(typeof(GalleryMasterEquipment),
                new MergedChildTypeInfo(typeof(GalleryMasterEquipment), recordFieldInfos, 1172030064, () => new GalleryMasterEquipment(), 2, null));
        }

        /// <summary>
        /// Same mapping as the item kind: index 4 returns the array reference and unknown indices
        /// give null.
        /// </summary>
        object IRecordAccessor.Get(int index)
        {
            switch (index)
            {
                case 0: return this.Id;
                case 1: return this.OrderInternal;
                case 2: return this.HideIfNotAquired;
                case 3: return this.Memo;
                case 4: return this.ItemMasterIds;
            }
            return null;
        }

        /// <summary>
        /// Only the first three indices convert to Number.
        /// </summary>
        Number IRecordNumberAccessor.GetNumber(int index)
        {
            switch (index)
            {
                case 0: return this.Id;
                case 1: return this.OrderInternal;
                case 2: return this.HideIfNotAquired;
            }
            return default(Number);
        }

        /// <summary>
        /// Index 4 accepts null or an int[]; a mismatched type throws InvalidCastException.
        /// </summary>
        void IRecordAccessor.Set(int index, object value)
        {
            switch (index)
            {
                case 0: this.Id = (int)value; break;
                case 1: this.OrderInternal = (int?)value; break;
                case 2: this.HideIfNotAquired = (bool)value; break;
                case 3: this.Memo = (string)value; break;
                case 4: this.ItemMasterIds = (int[])value; break;
            }
        }

        /// <summary>
        /// Mirrors the base SetNumber; memo and the ID array cannot be set as Number.
        /// </summary>
        void IRecordNumberAccessor.SetNumber(int index, Number value)
        {
            switch (index)
            {
                case 0: this.Id = value; break;
                case 1: this.OrderInternal = value; break;
                case 2: this.HideIfNotAquired = value; break;
            }
        }

        /// <summary>
        /// Redeclared so that calls through IDependent on this type run this body; it sets the
        /// inherited field.
        /// </summary>
        void IDependent<MasterRepository>.SetRepository(MasterRepository repository)
        {
            this._masters = repository;
        }

        // ------------------------------------------------
        // -- アイテムマスタ生成確定前 ID.
        // 別テーブルで管理される Item の ID を列挙.
        // 複数参照する.
        // ------------------------------------------------
        public int[] ItemMasterIds { get; set; }

        // ------------------------------------------------
        // -- アイテムマスタ生成確定前 ID.
        // 別テーブルで管理される Item　のIDを参照.
        // ------------------------------------------------
        public int ItemMasterId => this.ItemMasterIds.First();

        /// <summary>
        /// Resolves item IDs through GetItem each time it is enumerated, so the repository must
        /// already be set.
        /// </summary>
        public IEnumerable<ItemMaster> ItemMaster => ItemMasterIds.Select(x => this.MasterRepository.GetItem(x));

        // ------------------------------------------------
        // -- 種類.
        // ------------------------------------------------
        public override GalleryMasterType Discriminator => GalleryMasterType.Equipment;

        // ------------------------------------------------
        // -- コンストラクタ.
        // ------------------------------------------------
        public GalleryMasterEquipment(
            int id = 0,
            int? orderInternal = null,
            bool hideIfNotAquired = false,
            string memo = null,
            int[] itemMasterIds = null)
        : base(
            id: id,
            orderInternal: orderInternal,
            hideIfNotAquired: hideIfNotAquired,
            memo: memo)
        {
            // Null by default, in which case both ItemMasterId and ItemMaster throw when read.
            this.ItemMasterIds = itemMasterIds;
        }
    }
}
