/*
 * Maps a dungeon floor to the gift granted for reaching it, as a serializable record. The static
 * constructor registers the two-field layout and a factory. After loading, SetRepository must
 * supply the master repository before GiftMaster is read, because the lookup goes through it.
 */
using System;
using GeneratedCommon;
using GeneratedCommon.Reflection;
using GeneratedCommon.Serialization;

namespace BrateVo.DotRike
{
    /// <summary>
    /// ダンジョンの階層到達報酬 (floor_number が null なら最下層)
    /// </summary>
    public class DungeonReward : IRecordAccessor, IRecordNumberAccessor, IDependent<MasterRepository>
    {
        public int? FloorNumber { get; set; }
        public int GiftMasterId { get; set; }

        public DungeonReward(int? floorNumber = default(int?), int giftMasterId = default(int))
        {
            FloorNumber = floorNumber;
            GiftMasterId = giftMasterId;
        }

        static DungeonReward()
        {
            // The factory builds an empty reward with a null floor and gift ID 0, which the
            // serializer then fills by index.
            TypeRepository.Register(typeof(DungeonReward), new ComplexTypeInfo(typeof(DungeonReward), new RecordFieldInfo[] { new RecordFieldInfo(typeof(int?), "floor_number", 0, true), new RecordFieldInfo(typeof(int), "gift_master_id", 1, true) }, -1019642130, () => new DungeonReward()));
        }

        #region IRecordAccessor Impl

        object IRecordAccessor.Get(int index)
        {
            switch (index)
            {
                case 0: return FloorNumber;
                case 1: return GiftMasterId;
            }
            return null;
        }

        Number IRecordNumberAccessor.GetNumber(int index)
        {
            switch (index)
            {
                case 0: return FloorNumber;
                case 1: return GiftMasterId;
            }
            return default(Number);
        }

        void IRecordAccessor.Set(int index, object value)
        {
            switch (index)
            {
                // Boxing a null int? gives null, and (int?)null unboxes back to null, so the
                // deepest-floor case survives a Get/Set round trip.
                case 0: FloorNumber = (int?)value; break;
                case 1: GiftMasterId = (int)value; break;
            }
        }

        void IRecordNumberAccessor.SetNumber(int index, Number value)
        {
            switch (index)
            {
                case 0: FloorNumber = (int?)value; break;
                case 1: GiftMasterId = (int)value; break;
            }
        }
        #endregion

        private MasterRepository _masters;

        void IDependent<MasterRepository>.SetRepository(MasterRepository repository)
        {
            _masters = repository;
        }

        /// <summary>
        /// Looked up on every read, not cached. It throws NullReferenceException if SetRepository
        /// has not run, because _masters is still null.
        /// </summary>
        public GiftMaster GiftMaster => _masters.GetGift(GiftMasterId);
    }
}
