/*
 * Home-screen setting record with one extra column, a product master id, registered as a merged
 * child of GameSettingMaster under the Home discriminator. The accessors map index 0 to Id and
 * index 1 to that product id. SetRepository stores the repository so that
 * HideAdBannerProductMaster can look the product up.
 */
using System;
using GeneratedCommon;
using GeneratedCommon.Reflection;
using GeneratedCommon.Serialization;

namespace BrateVo.DotRike
{
    /// <summary>
    /// ホームに関するゲーム設定情報
    /// </summary>
    public class GameSettingMasterHome : GameSettingMaster, IRecordAccessor, IRecordNumberAccessor, IDependent<MasterRepository>
    {
        public override GameSettingMasterType Discriminator => GameSettingMasterType.Home;

        /// <summary>
        /// 広告バナーを消すプロダクトの <c>product_master</c> の PK
        /// </summary>
        public int HideAdBannerProductMasterId { get; set; }

        /// <summary>
        /// Both arguments default to 0. The base is given 0, and Id is assigned afterwards.
        /// </summary>
        public GameSettingMasterHome(int id = default(int), int hideAdBannerProductMasterId = default(int))
            : base(default(int))
        {
            Id = id;
            HideAdBannerProductMasterId = hideAdBannerProductMasterId;
        }

        static GameSettingMasterHome()
        {
            TypeRepository.Register(typeof(GameSettingMasterHome), new MergedChildTypeInfo(typeof(GameSettingMasterHome), new RecordFieldInfo[] { new RecordFieldInfo(typeof(int), "id", 0, true), new RecordFieldInfo(typeof(int), "hide_ad_banner_product_master_id", 1, true) }, -331033389, () => new GameSettingMasterHome(), (int)GameSettingMasterType.Home));
        }

        #region IRecordAccessor Impl

        object IRecordAccessor.Get(int index)
        {
            switch (index)
            {
                case 0: return Id;
                case 1: return HideAdBannerProductMasterId;
            }
            return null;
        }

        Number IRecordNumberAccessor.GetNumber(int index)
        {
            switch (index)
            {
                case 0: return Id;
                case 1: return HideAdBannerProductMasterId;
            }
            // Both columns are ints, so GetNumber covers the same indices as Get. Other indices
            // give default(Number).
            return default(Number);
        }

        void IRecordAccessor.Set(int index, object value)
        {
            switch (index)
            {
                case 0: Id = (int)value; break;
                case 1: HideAdBannerProductMasterId = (int)value; break;
            }
        }

        void IRecordNumberAccessor.SetNumber(int index, Number value)
        {
            switch (index)
            {
                case 0: Id = (int)value; break;
                case 1: HideAdBannerProductMasterId = (int)value; break;
            }
        }
        #endregion

        /// <summary>
        /// Re-implemented because the class lists IDependent again. With no nested records, it only
        /// stores the repository.
        /// </summary>
        void IDependent<MasterRepository>.SetRepository(MasterRepository repository)
        {
            _masters = repository;
        }

        /// <summary>
        /// Looked up on each access, and throws NullReferenceException if SetRepository has not
        /// run.
        /// </summary>
        public ProductMaster HideAdBannerProductMaster => MasterRepository.GetProduct(HideAdBannerProductMasterId);
    }
}
