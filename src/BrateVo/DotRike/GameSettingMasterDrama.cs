/*
 * Holds the drama presentation row of the game settings: default durations, default animation and
 * font size, the font size setting and the actor list. The static constructor registers seven
 * columns with TypeRepository under the Drama discriminator. Get and Set cover all seven ordinals.
 * GetNumber and SetNumber cover only ordinals 0 to 4, the numeric and enum columns, and convert
 * enums through Int32. The font size setting and actor array at ordinals 5 and 6 are reachable
 * only through Get and Set.
 */
using System;
using GeneratedCommon;
using GeneratedCommon.Drama;
using GeneratedCommon.Reflection;
using GeneratedCommon.Serialization;

namespace BrateVo.DotRike
{
    public class GameSettingMasterDrama : GameSettingMaster, IRecordAccessor, IRecordNumberAccessor
    {
        public override GameSettingMasterType Discriminator => GameSettingMasterType.Drama;

        /// <summary>
        /// アクションコマンドのデフォルトの毎秒スクロール量
        /// </summary>
        public Double DefaultActionDuration { get; set; }
        /// <summary>
        /// アニメーション名
        /// </summary>
        public GeneratedCommon.Drama.ActorAnimation DefaultAnimation { get; set; }
        /// <summary>
        /// メッセージコマンドのデフォルト速度秒数
        /// </summary>
        public Double DefaultMessageWaitDuration { get; set; }
        /// <summary>
        /// デフォルトのフォントサイズタイプ
        /// </summary>
        public DotRike.FontSizeType DefaultFontSize { get; set; }
        /// <summary>
        /// フォントサイズ設定情報の配列
        /// </summary>
        public DotRike.FontSizeSetting FontSizeSetting { get; set; }
        /// <summary>
        /// アクター設定情報の配列
        /// </summary>
        public DotRike.DramaActor[] Actors { get; set; }

        /// <summary>
        /// ドラマ演出に関するゲーム設定情報
        /// </summary>
        /// <param name="id"><c>game_setting_master</c> テーブルの PK</param>
        /// <param name="defaultActionDuration">アクションコマンドのデフォルトの毎秒スクロール量</param>
        /// <param name="defaultAnimation">アニメーション名</param>
        /// <param name="defaultMessageWaitDuration">メッセージコマンドのデフォルト速度秒数</param>
        /// <param name="defaultFontSize">デフォルトのフォントサイズタイプ</param>
        /// <param name="fontSizeSetting">フォントサイズ設定情報の配列</param>
        /// <param name="actors">アクター設定情報の配列</param>
        public GameSettingMasterDrama(Int32 id = default(Int32), Double defaultActionDuration = default(Double), GeneratedCommon.Drama.ActorAnimation defaultAnimation = default(GeneratedCommon.Drama.ActorAnimation), Double defaultMessageWaitDuration = default(Double), FontSizeType defaultFontSize = default(FontSizeType), FontSizeSetting fontSizeSetting = default(FontSizeSetting), DramaActor[] actors = default(DramaActor[]))
            : base(default(Int32))
        {
            Id = id;
            DefaultActionDuration = defaultActionDuration;
            DefaultAnimation = defaultAnimation;
            DefaultMessageWaitDuration = defaultMessageWaitDuration;
            DefaultFontSize = defaultFontSize;
            FontSizeSetting = fontSizeSetting;
            // The array is stored as given, not copied, so later changes to the caller's array
            // show through Actors.
            Actors = actors;
        }

        static GameSettingMasterDrama()
        {
            // The last RecordFieldInfo flag is true for the five numeric and enum columns and
            // false for font_size_setting and actors. This is the same split as the ordinals
            // GetNumber handles. The factory leaves every property at its default value.
            TypeRepository.Register(typeof(GameSettingMasterDrama), new MergedChildTypeInfo(typeof(GameSettingMasterDrama), new[] { new RecordFieldInfo(typeof(Int32), "id", 0, true), new RecordFieldInfo(typeof(Double), "default_action_duration", 1, true), new RecordFieldInfo(typeof(GeneratedCommon.Drama.ActorAnimation), "default_animation", 2, true), new RecordFieldInfo(typeof(Double), "default_message_wait_duration", 3, true), new RecordFieldInfo(typeof(FontSizeType), "default_font_size", 4, true), new RecordFieldInfo(typeof(FontSizeSetting), "font_size_setting", 5, false), new RecordFieldInfo(typeof(DramaActor[]), "actors", 6, false) }, -964545941, () => new GameSettingMasterDrama(), (int)GameSettingMasterType.Drama));
        }

        #region IRecordAccessor Impl

        object IRecordAccessor.Get(Int32 index)
        {
            switch (index)
            {
                case 0:
                    return Id;
                case 1:
                    return DefaultActionDuration;
                case 2:
                    return DefaultAnimation;
                case 3:
                    return DefaultMessageWaitDuration;
                case 4:
                    return DefaultFontSize;
                case 5:
                    return FontSizeSetting;
                case 6:
                    return Actors;
            }

            // Indexes below 0 or above 6 return null.
            return null;
        }

        Number IRecordNumberAccessor.GetNumber(Int32 index)
        {
            switch (index)
            {
                case 0:
                    return Id;
                case 1:
                    return DefaultActionDuration;
                case 2:
                    // The enum is turned into its Int32 value before the Number conversion; for
                    // example, a member whose underlying value is 3 comes back as the Number for
                    // 3.
                    return (Int32)DefaultAnimation;
                case 3:
                    return DefaultMessageWaitDuration;
                case 4:
                    return (Int32)DefaultFontSize;
            }

            // Ordinals 5 and 6 fall through to here and give default(Number), the same as an
            // unknown index, because those columns are not numbers.
            return default(Number);
        }

        void IRecordAccessor.Set(Int32 index, object value)
        {
            switch (index)
            {
                case 0:
                    Id = (Int32)value;
                    break;
                case 1:
                    DefaultActionDuration = (Double)value;
                    break;
                case 2:
                    // Needs a boxed ActorAnimation or a boxed value of its underlying type; other
                    // boxed types, such as Double, throw.
                    DefaultAnimation = (GeneratedCommon.Drama.ActorAnimation)value;
                    break;
                case 3:
                    DefaultMessageWaitDuration = (Double)value;
                    break;
                case 4:
                    DefaultFontSize = (FontSizeType)value;
                    break;
                case 5:
                    FontSizeSetting = (FontSizeSetting)value;
                    break;
                case 6:
                    // An array cast accepts null, so Actors can be cleared through Set. A non-null
                    // array is stored without copying.
                    Actors = (DramaActor[])value;
                    break;
            }
        }

        /// <summary>
        /// Indexes 5 and 6, like any unknown index, are ignored here, so the font size setting and
        /// actors cannot be set through the number path.
        /// </summary>
        void IRecordNumberAccessor.SetNumber(Int32 index, Number value)
        {
            switch (index)
            {
                case 0:
                    Id = (Int32)value;
                    break;
                case 1:
                    DefaultActionDuration = (Double)value;
                    break;
                case 2:
                    // Number is converted to Int32 and then to the enum with no check that the
                    // result is a defined member; for example, 99 is stored as is.
                    DefaultAnimation = (GeneratedCommon.Drama.ActorAnimation)(Int32)value;
                    break;
                case 3:
                    DefaultMessageWaitDuration = (Double)value;
                    break;
                case 4:
                    DefaultFontSize = (FontSizeType)(Int32)value;
                    break;
            }
        }
        #endregion
    }
}
