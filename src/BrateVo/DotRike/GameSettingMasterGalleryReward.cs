using GeneratedCommon;
using GeneratedCommon.Dependency;
using GeneratedCommon.Reflection;
using GeneratedCommon.Serialization;

namespace BrateVo.DotRike
{
    public class GameSettingMasterGalleryReward : GameSettingMaster, IRecordAccessor, IRecordNumberAccessor, IDependent<MasterRepository>
    {
        public override GameSettingMasterType Discriminator => GameSettingMasterType.GalleryReward;
         public GalleryReward[] Rewards { get; set; }

        /// <summary>
        /// Initializes a new instance of this class with member variables.
        /// </summary>
        public GameSettingMasterGalleryReward(int id = 0, GalleryReward[] rewards = null)
            : base(0)
        {
            this.Id = id;
            Rewards = rewards;
        }


        /// <summary>
        /// A static constructor to set type information. (Automatically set.)
        /// </summary>
        static GameSettingMasterGalleryReward()
        {
            // The indexes here must match the accessor switches. Only the id is flagged true, and
            // only the id is handled by GetNumber and SetNumber. The factory yields Id 0 and a
            // null Rewards.
            TypeRepository.Register(typeof(GameSettingMasterGalleryReward), new MergedChildTypeInfo(typeof(GameSettingMasterGalleryReward), new RecordFieldInfo[] { new RecordFieldInfo(typeof(int), "id", 0, true), new RecordFieldInfo(typeof(GalleryReward[]), "rewards", 1, false) }, 1321271249, () => new GameSettingMasterGalleryReward(), (int)GameSettingMasterType.GalleryReward));
        }

        #region IRecordAccessor members


        object IRecordAccessor.Get(int index)
        {
            switch (index)
            {
                case 0: return this.Id;
                case 1: return Rewards;
            }
            return null;
        }

        /// <summary>
        /// Rewards has no numeric form, so every index except 0 returns default(Number).
        /// </summary>
        Number IRecordNumberAccessor.GetNumber(int index)
        {
            switch (index)
            {
                case 0: return this.Id;
            }
            return default(Number);
        }

        /// <summary>
        /// Index 0 throws on anything but a boxed int. Indexes other than 0 and 1 are ignored.
        /// </summary>
        void IRecordAccessor.Set(int index, object value)
        {
            switch (index)
            {
                case 0:
                    this.Id = (int)value;
                    break;
                case 1:
                    Rewards = (GalleryReward[])value;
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
            }
        }

        #endregion

        /// <summary>
        /// Rewards is null after the default factory, so the guard keeps the repository call off a
        /// missing array.
        /// </summary>
        void IDependent<MasterRepository>.SetRepository(MasterRepository repository)
        {
            _masters = repository;
            if (Rewards != null) Rewards.SetRepository(repository);
        }
    }
}
