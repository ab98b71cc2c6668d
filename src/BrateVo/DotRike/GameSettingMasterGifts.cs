/*
 * Holds the gift setting record: an array of one-time gift ids and an optional daily gift id. Both
 * ids are turned into GiftMaster objects through the repository. The static constructor registers
 * the type under GameSettingMasterType.Gifts, and the accessor methods use the registered indexes
 * 0 to 2. SetRepository has to attach a MasterRepository before StartingGiftMaster or
 * DailyGiftMaster can resolve anything.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using GeneratedCommon;
using GeneratedCommon.Dependency;
using GeneratedCommon.Reflection;
using GeneratedCommon.Serialization;

namespace BrateVo.DotRike
{
    public class GameSettingMasterGifts : GameSettingMaster, IRecordAccessor, IRecordNumberAccessor, IDependent<MasterRepository>
    {
        public override GameSettingMasterType Discriminator => GameSettingMasterType.Gifts;
         public int[] OneTimeGiftMasterIds { get; set; }
         /// <summary>
         /// This is nullable, and the registered factory leaves it null.
         /// </summary>
         public int? DailyGiftMasterId { get; set; }

        /// <summary>
        /// Initializes a new instance of this class with member variables.
        /// </summary>
        public GameSettingMasterGifts(int id = 0, int[] oneTimeGiftMasterIds = null, int? dailyGiftMasterId = default(int?))
            : base(0)
        {
            this.Id = id;
            OneTimeGiftMasterIds = oneTimeGiftMasterIds;
            DailyGiftMasterId = dailyGiftMasterId;
        }


        /// <summary>
        /// A static constructor to set type information. (Automatically set.)
        /// </summary>
        static GameSettingMasterGifts()
        {
            // The nullable int field is flagged true like the plain ints, and GetNumber and
            // SetNumber handle index 2 accordingly.
            TypeRepository.Register(typeof(GameSettingMasterGifts), new MergedChildTypeInfo(typeof(GameSettingMasterGifts), new RecordFieldInfo[] { new RecordFieldInfo(typeof(int), "id", 0, true), new RecordFieldInfo(typeof(int[]), "one_time_gift_master_ids", 1, false), new RecordFieldInfo(typeof(int?), "daily_gift_master_id", 2, true) }, 1512832159, () => new GameSettingMasterGifts(), (int)GameSettingMasterType.Gifts));
        }

        #region IRecordAccessor members


        object IRecordAccessor.Get(int index)
        {
            switch (index)
            {
                case 0: return this.Id;
                case 1: return OneTimeGiftMasterIds;
                case 2: return DailyGiftMasterId;
            }
            // Unknown indexes return null, and index 2 also returns null when no daily id is set.
            return null;
        }

        Number IRecordNumberAccessor.GetNumber(int index)
        {
            switch (index)
            {
                case 0: return this.Id;
                case 2: return DailyGiftMasterId;
            }
            return default(Number);
        }

        void IRecordAccessor.Set(int index, object value)
        {
            switch (index)
            {
                case 0:
                    this.Id = (int)value;
                    break;
                case 1:
                    OneTimeGiftMasterIds = (int[])value;
                    break;
                case 2:
                    // Unboxing to int? accepts both null and a boxed int, so this case does not
                    // throw on null the way index 0 does.
                    DailyGiftMasterId = (int?)value;
                    break;
            }
        }

        void IRecordNumberAccessor.SetNumber(int index, Number value)
        {
            switch (index)
            {
                case 0:
                    this.Id = (int)value;
                    break;
                case 2:
                    DailyGiftMasterId = (int?)value;
                    break;
            }
        }

        #endregion

        /// <summary>
        /// This only stores the repository. The ids are resolved lazily by the properties below.
        /// </summary>
        void IDependent<MasterRepository>.SetRepository(MasterRepository repository)
        {
            _masters = repository;
        }

            
        /// <summary>
        /// Select is deferred, so GetGift runs once per id on each enumeration, using the
        /// repository as it is at that time. Reading this while OneTimeGiftMasterIds is null throws
        /// ArgumentNullException.
        /// </summary>
        public IEnumerable<GiftMaster> StartingGiftMaster 
        {
            get
            {
                return OneTimeGiftMasterIds.Select(x => this.MasterRepository.GetGift(x));
            }
        }

        /// <summary>
        /// The nullable id goes straight to GetGift, so what a null id yields is decided there.
        /// </summary>
        public GiftMaster DailyGiftMaster
        {
            get
            {
                return this.MasterRepository.GetGift(DailyGiftMasterId);
            }
        }

    }
}
