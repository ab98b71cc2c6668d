/*
 * Carries the anti-cheat row of the game settings: a network failure limit and a required run of
 * successive successes. Both of these may have no value. The static constructor registers the
 * three columns and the Cheat discriminator with TypeRepository. The accessor methods read and
 * write by the same ordinals, 0 to 2. Unlike the item and reward records, it takes no repository
 * and performs no lookups.
 */
using System;
using GeneratedCommon;
using GeneratedCommon.Reflection;
using GeneratedCommon.Serialization;

namespace BrateVo.DotRike
{
    public class GameSettingMasterCheat : GameSettingMaster, IRecordAccessor, IRecordNumberAccessor
    {
        /// <summary>
        /// Same enum value as the last argument of the registration below.
        /// </summary>
        public override GameSettingMasterType Discriminator => GameSettingMasterType.Cheat;

        /// <summary>
        /// 通信に失敗できる回数
        /// </summary>
        public Int32? NetworkFailedCountLimit { get; set; }
        /// <summary>
        /// 成功率判定に必要な連続した試行の成功回数
        /// </summary>
        public Int32? RequiredSuccessiveSuccessCount { get; set; }

        /// <summary>
        /// チート防止に関するゲーム設定情報
        /// </summary>
        /// <param name="id"><c>game_setting_master</c> テーブルの PK</param>
        /// <param name="networkFailedCountLimit">通信に失敗できる回数</param>
        /// <param name="requiredSuccessiveSuccessCount">成功率判定に必要な連続した試行の成功回数</param>
        public GameSettingMasterCheat(Int32 id = default(Int32), Int32? networkFailedCountLimit = default(Int32?), Int32? requiredSuccessiveSuccessCount = default(Int32?))
            : base(default(Int32))
        {
            // Id is assigned after the base constructor receives 0, so the argument is what the
            // record keeps.
            Id = id;
            NetworkFailedCountLimit = networkFailedCountLimit;
            RequiredSuccessiveSuccessCount = requiredSuccessiveSuccessCount;
        }

        static GameSettingMasterCheat()
        {
            // Both limit columns are registered as Int32?, matching the nullable properties. The
            // factory starts with Id 0 and both limits null.
            TypeRepository.Register(typeof(GameSettingMasterCheat), new MergedChildTypeInfo(typeof(GameSettingMasterCheat), new[] { new RecordFieldInfo(typeof(Int32), "id", 0, true), new RecordFieldInfo(typeof(Int32?), "network_failed_count_limit", 1, true), new RecordFieldInfo(typeof(Int32?), "required_successive_success_count", 2, true) }, -94437797, () => new GameSettingMasterCheat(), (int)GameSettingMasterType.Cheat));
        }

        #region IRecordAccessor Impl

        object IRecordAccessor.Get(Int32 index)
        {
            switch (index)
            {
                case 0:
                    return Id;
                case 1:
                    // A limit without a value comes back as a null reference, because boxing an
                    // empty Int32? yields null. That is the same result an unknown index gives.
                    return NetworkFailedCountLimit;
                case 2:
                    return RequiredSuccessiveSuccessCount;
            }

            return null;
        }

        Number IRecordNumberAccessor.GetNumber(Int32 index)
        {
            switch (index)
            {
                case 0:
                    return Id;
                case 1:
                    return NetworkFailedCountLimit;
                case 2:
                    return RequiredSuccessiveSuccessCount;
            }

            return default(Number);
        }

        void IRecordAccessor.Set(Int32 index, object value)
        {
            switch (index)
            {
                case 0:
                    // Id is not nullable, so a null value here throws.
                    Id = (Int32)value;
                    break;
                case 1:
                    // Unboxing to Int32? accepts either null, which clears the limit, or a boxed
                    // Int32; any other type throws.
                    NetworkFailedCountLimit = (Int32?)value;
                    break;
                case 2:
                    RequiredSuccessiveSuccessCount = (Int32?)value;
                    break;
            }
        }

        void IRecordNumberAccessor.SetNumber(Int32 index, Number value)
        {
            switch (index)
            {
                case 0:
                    Id = (Int32)value;
                    break;
                case 1:
                    NetworkFailedCountLimit = (Int32?)value;
                    break;
                case 2:
                    RequiredSuccessiveSuccessCount = (Int32?)value;
                    break;
            }
        }
        #endregion
    }
}
