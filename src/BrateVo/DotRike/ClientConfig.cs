/*
 * Stores the per-device options save data: three volumes, the language, handedness, sign-in, push
 * notifications and the dash toggle. The static constructor registers the field layout together
 * with a parameterless factory, so the serializer can create an instance and then fill it through
 * Set or SetNumber by index. All eight fields are numeric, so GetNumber covers the same indices as
 * Get. It passes the language enum as its int value and the flags as bools.
 */
using System;
using GeneratedCommon;
using GeneratedCommon.Reflection;
using GeneratedCommon.Serialization;

namespace BrateVo.DotRike
{
    /// <summary>
    /// 端末ごとの設定 (音量、言語、操作)。オプションの保存データです
    /// </summary>
    public class ClientConfig : IRecordAccessor, IRecordNumberAccessor
    {
        public double BgmVolume { get; set; }
        public double SeVolume { get; set; }
        public double VoiceVolume { get; set; }
        public LanguageCode LanguageCode { get; set; }
        public bool IsLeftHanded { get; set; }
        /// <summary>
        /// ゲームサービスにサインインするか
        /// </summary>
        public bool IsSignin { get; set; }
        public bool UsePushNotifications { get; set; }
        /// <summary>
        /// ダッシュを OFF にしているか
        /// </summary>
        public bool IsDashModeDisabled { get; set; }

        /// <summary>
        /// Every parameter has a default, so the registered factory's new ClientConfig() gives zero
        /// volumes, the language enum's default value and every flag false.
        /// </summary>
        public ClientConfig(double bgmVolume = default(double), double seVolume = default(double), double voiceVolume = default(double), LanguageCode languageCode = default(LanguageCode), bool isLeftHanded = default(bool), bool isSignin = default(bool), bool usePushNotifications = default(bool), bool isDashModeDisabled = default(bool))
        {
            BgmVolume = bgmVolume;
            SeVolume = seVolume;
            VoiceVolume = voiceVolume;
            LanguageCode = languageCode;
            IsLeftHanded = isLeftHanded;
            IsSignin = isSignin;
            UsePushNotifications = usePushNotifications;
            IsDashModeDisabled = isDashModeDisabled;
        }

        static ClientConfig()
        {
            // Indices 0 to 7 here must match the switch cases in all four accessors. Reordering
            // one without the others maps stored values onto the wrong property.
            TypeRepository.Register(typeof(ClientConfig), new ComplexTypeInfo(typeof(ClientConfig), new RecordFieldInfo[] { new RecordFieldInfo(typeof(double), "bgm_volume", 0, true), new RecordFieldInfo(typeof(double), "se_volume", 1, true), new RecordFieldInfo(typeof(double), "voice_volume", 2, true), new RecordFieldInfo(typeof(LanguageCode), "language_code", 3, true), new RecordFieldInfo(typeof(bool), "is_left_handed", 4, true), new RecordFieldInfo(typeof(bool), "is_signin", 5, true), new RecordFieldInfo(typeof(bool), "use_push_notifications", 6, true), new RecordFieldInfo(typeof(bool), "is_dash_mode_disabled", 7, true) }, -498957927, () => new ClientConfig()));
        }

        #region IRecordAccessor Impl

        /// <summary>
        /// Returns boxed values. An index outside 0 to 7 gives null rather than throwing.
        /// </summary>
        object IRecordAccessor.Get(int index)
        {
            switch (index)
            {
                case 0: return BgmVolume;
                case 1: return SeVolume;
                case 2: return VoiceVolume;
                case 3: return LanguageCode;
                case 4: return IsLeftHanded;
                case 5: return IsSignin;
                case 6: return UsePushNotifications;
                case 7: return IsDashModeDisabled;
            }
            return null;
        }

        /// <summary>
        /// Bools and doubles rely on Number's own conversions, and LanguageCode is cast to int
        /// first.
        /// </summary>
        Number IRecordNumberAccessor.GetNumber(int index)
        {
            switch (index)
            {
                case 0: return BgmVolume;
                case 1: return SeVolume;
                case 2: return VoiceVolume;
                case 3: return (int)LanguageCode;
                case 4: return IsLeftHanded;
                case 5: return IsSignin;
                case 6: return UsePushNotifications;
                case 7: return IsDashModeDisabled;
            }
            return default(Number);
        }

        /// <summary>
        /// Each cast unboxes, so value must carry the exact type. A boxed float or int given for a
        /// volume throws InvalidCastException. Unknown indices are ignored.
        /// </summary>
        void IRecordAccessor.Set(int index, object value)
        {
            switch (index)
            {
                case 0: BgmVolume = (double)value; break;
                case 1: SeVolume = (double)value; break;
                case 2: VoiceVolume = (double)value; break;
                case 3: LanguageCode = (LanguageCode)value; break;
                case 4: IsLeftHanded = (bool)value; break;
                case 5: IsSignin = (bool)value; break;
                case 6: UsePushNotifications = (bool)value; break;
                case 7: IsDashModeDisabled = (bool)value; break;
            }
        }

        /// <summary>
        /// The language goes from Number to int to enum. An int that matches no named LanguageCode
        /// member is still stored as it is.
        /// </summary>
        void IRecordNumberAccessor.SetNumber(int index, Number value)
        {
            switch (index)
            {
                case 0: BgmVolume = (double)value; break;
                case 1: SeVolume = (double)value; break;
                case 2: VoiceVolume = (double)value; break;
                case 3: LanguageCode = (LanguageCode)(int)value; break;
                case 4: IsLeftHanded = (bool)value; break;
                case 5: IsSignin = (bool)value; break;
                case 6: UsePushNotifications = (bool)value; break;
                case 7: IsDashModeDisabled = (bool)value; break;
            }
        }
        #endregion
    }
}
