/*
 * Abstract base for game setting records. It holds only the id column and, on registration, lists
 * nine concrete setting kinds with no factory, because the class is abstract. Each subclass
 * overrides Discriminator, registers its own full column list and supplies its own accessors. The
 * repository passed to SetRepository is kept in the protected _masters field, which subclasses
 * that re-implement SetRepository assign directly.
 */
using System;
using GeneratedCommon;
using GeneratedCommon.Reflection;
using GeneratedCommon.Serialization;
using WelneLio.Inventories;

namespace BrateVo.DotRike
{
    /// <summary>
    /// ゲーム設定マスタの基底 (<c>game_setting_master</c>、id は種類の値)
    /// </summary>
    public abstract class GameSettingMaster : IRecordAccessor, IRecordNumberAccessor, IIdentifiable, IDependent<MasterRepository>
    {
        /// <summary>
        /// Yields the enum default here. GameSettingMasterDungeon and GameSettingMasterHome, for
        /// example, override it with Dungeon and Home.
        /// </summary>
        public virtual GameSettingMasterType Discriminator => default(GameSettingMasterType);

        /// <summary>
        /// <c>game_setting_master</c> テーブルの PK
        /// </summary>
        public int Id { get; set; }

        protected GameSettingMaster(int id = default(int))
        {
            Id = id;
        }

        static GameSettingMaster()
        {
            TypeRepository.Register(typeof(GameSettingMaster), new MergedBaseTypeInfo(typeof(GameSettingMaster), new RecordFieldInfo[] { new RecordFieldInfo(typeof(int), "id", 0, true) }, -1067215147, new[] { typeof(GameSettingMasterDungeon), typeof(GameSettingMasterDrama), typeof(GameSettingMasterStorehouse), typeof(GameSettingMasterCheat), typeof(GameSettingMasterExpedition), typeof(GameSettingMasterHome), typeof(GameSettingMasterGifts), typeof(GameSettingMasterOptionMenu), typeof(GameSettingMasterGalleryReward) }, null));
        }

        #region IRecordAccessor Impl

        object IRecordAccessor.Get(int index)
        {
            switch (index)
            {
                case 0: return Id;
            }
            return null;
        }

        Number IRecordNumberAccessor.GetNumber(int index)
        {
            switch (index)
            {
                case 0: return Id;
            }
            return default(Number);
        }

        void IRecordAccessor.Set(int index, object value)
        {
            switch (index)
            {
                case 0: Id = (int)value; break;
            }
        }

        void IRecordNumberAccessor.SetNumber(int index, Number value)
        {
            switch (index)
            {
                case 0: Id = (int)value; break;
            }
        }
        #endregion

        Identity IIdentifiable.Id => Id.ToIdentity();

        /// <summary>
        /// Stays null until SetRepository runs, so any subclass lookup through MasterRepository
        /// before that throws NullReferenceException.
        /// </summary>
        protected MasterRepository _masters;

        protected MasterRepository MasterRepository => _masters;

        void IDependent<MasterRepository>.SetRepository(MasterRepository repository)
        {
            _masters = repository;
        }
    }
}
