/*
 * Master record that links an enemy to an item it can drop, with a probability value and a memo.
 * The serializer builds it through the registered factory and fills it by index. IIdentifiable
 * exposes Id as an Identity. Once SetRepository supplies the master repository, ItemMaster
 * resolves ItemId through it.
 */
using System;
using GeneratedCommon;
using GeneratedCommon.Reflection;
using GeneratedCommon.Serialization;
using WelneLio.Inventories;

namespace BrateVo.DotRike
{
    /// <summary>
    /// 敵がドロップするアイテム
    /// </summary>
    public class EnemyDropItemMaster : IRecordAccessor, IRecordNumberAccessor, IIdentifiable, IDependent<MasterRepository>
    {
        public int Id { get; set; }
        public int EnemyId { get; set; }
        public int ItemId { get; set; }
        public int Probability { get; set; }
        public string Memo { get; set; }

        public EnemyDropItemMaster(int id = default(int), int enemyId = default(int), int itemId = default(int), int probability = default(int), string memo = default(string))
        {
            Id = id;
            EnemyId = enemyId;
            ItemId = itemId;
            Probability = probability;
            Memo = memo;
        }

        static EnemyDropItemMaster()
        {
            // The index order here must match the accessor switch cases below.
            TypeRepository.Register(typeof(EnemyDropItemMaster), new ComplexTypeInfo(typeof(EnemyDropItemMaster), new RecordFieldInfo[] { new RecordFieldInfo(typeof(int), "id", 0, true), new RecordFieldInfo(typeof(int), "enemy_id", 1, true), new RecordFieldInfo(typeof(int), "item_id", 2, true), new RecordFieldInfo(typeof(int), "probability", 3, true), new RecordFieldInfo(typeof(string), "memo", 4, false) }, -1867063010, () => new EnemyDropItemMaster()));
        }

        #region IRecordAccessor Impl

        object IRecordAccessor.Get(int index)
        {
            switch (index)
            {
                case 0: return Id;
                case 1: return EnemyId;
                case 2: return ItemId;
                case 3: return Probability;
                case 4: return Memo;
            }
            return null;
        }

        /// <summary>
        /// Memo at index 4 is text, so it falls through to default(Number) like an unknown index.
        /// </summary>
        Number IRecordNumberAccessor.GetNumber(int index)
        {
            switch (index)
            {
                case 0: return Id;
                case 1: return EnemyId;
                case 2: return ItemId;
                case 3: return Probability;
            }
            return default(Number);
        }

        /// <summary>
        /// Memo accepts null as well as a string, because casting null to string succeeds. The int
        /// fields throw NullReferenceException on null.
        /// </summary>
        void IRecordAccessor.Set(int index, object value)
        {
            switch (index)
            {
                case 0: Id = (int)value; break;
                case 1: EnemyId = (int)value; break;
                case 2: ItemId = (int)value; break;
                case 3: Probability = (int)value; break;
                case 4: Memo = (string)value; break;
            }
        }

        void IRecordNumberAccessor.SetNumber(int index, Number value)
        {
            switch (index)
            {
                case 0: Id = (int)value; break;
                case 1: EnemyId = (int)value; break;
                case 2: ItemId = (int)value; break;
                case 3: Probability = (int)value; break;
            }
        }
        #endregion

        /// <summary>
        /// This is an explicit implementation, so the Identity form can only be reached through the
        /// interface, and the public Id stays an int.
        /// </summary>
        Identity IIdentifiable.Id => Id.ToIdentity();

        private MasterRepository _masters;

        void IDependent<MasterRepository>.SetRepository(MasterRepository repository)
        {
            _masters = repository;
        }

        /// <summary>
        /// Resolved on each read. With no repository set, this throws NullReferenceException.
        /// </summary>
        public ItemMaster ItemMaster => _masters.GetItem(ItemId);
    }
}
