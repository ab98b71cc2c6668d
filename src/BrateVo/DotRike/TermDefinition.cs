/*
 * Maps UI text identifiers to display strings at read time. Each static property in the nested
 * classes passes a fixed key such as "Common.Close" to Get, which asks the localization manager of
 * the current main scene for the term. If that call throws, the property returns the hard-coded
 * Japanese string in its catch block instead. The nested classes group keys by the screen, dialog
 * or feature named in the key prefix, and an underscore in a property name such as Past_DaysFormat
 * stands for a dot in its key ("Common.Past.DaysFormat"). Nothing is cached, so each read repeats
 * the lookup and shows whatever the manager holds at that moment. Many values are composite format
 * strings whose numbered placeholders callers fill with string.Format.
 */
using System;

namespace BrateVo.DotRike
{
    /// <summary>
    ///     動的言語設定専用プロパティです。
    /// </summary>
    public static class TermDefinition
    {
        /// <summary>
        /// Resolves a key through a three-step chain: the Current scene instance, then its
        /// LocalizationManager, then GetTerm. Unlike the properties below, Get has no try/catch. A
        /// null Current or manager therefore surfaces here as a NullReferenceException, and any
        /// exception from GetTerm reaches a direct caller. Whatever GetTerm returns, null or empty
        /// included, is passed back unchanged. The property wrappers substitute their fallback only
        /// when an exception is thrown, never for a null or empty result. The Pages qualifier is
        /// what keeps this path apart from the nested TermDefinition.MainScene class declared
        /// further down.
        /// </summary>
        public static string Get(string key) => Pages.MainScene.Current.LocalizationManager.GetTerm(key);

        /// <summary>
        /// Ability names, keyed "Ability.&lt;PropertyName&gt;". Each getter calls Get inside a
        /// catch-all. A failed lookup, for example while Current is still null, yields the Japanese
        /// literal and never an exception, so code that reads these labels does not need its own
        /// error handling.
        /// </summary>
        public static class Ability
        {
            /// <summary>
            /// The bare catch has no exception type or filter, so it swallows every exception. A
            /// missing scene, a missing manager and a failing GetTerm all look the same to the
            /// caller: each yields 命中率アップ. The failure itself is not logged or rethrown here.
            /// </summary>
            public static string AccuracyUp {
                get { try { return Get("Ability.AccuracyUp"); } catch { return "命中率アップ"; } }
            }

            /// <summary>
            /// Killer and Protector entries come in pairs for each enemy category, with fallbacks
            /// ending in 特攻 and 特防. The category word in front, 獣 here, is the same word
            /// EnemyType.Beast falls back to. The two keys are independent, though, so a table
            /// entry for one does not supply the other.
            /// </summary>
            public static string BeastKiller {
                get { try { return Get("Ability.BeastKiller"); } catch { return "獣特攻"; } }
            }

            public static string BeastProtector {
                get { try { return Get("Ability.BeastProtector"); } catch { return "獣特防"; } }
            }

            /// <summary>
            /// Invalidity and Resistance entries also come in pairs for each status effect, with
            /// fallbacks ending in 無効 and 耐性. The effect word in front, 目つぶし here, is the same word
            /// DungeonPage.StatusType_Blindness falls back to.
            /// </summary>
            public static string BlindnessInvalidity {
                get { try { return Get("Ability.BlindnessInvalidity"); } catch { return "目つぶし無効"; } }
            }

            public static string BlindnessResistance {
                get { try { return Get("Ability.BlindnessResistance"); } catch { return "目つぶし耐性"; } }
            }

            public static string ConfusionInvalidity {
                get { try { return Get("Ability.ConfusionInvalidity"); } catch { return "混乱無効"; } }
            }

            public static string ConfusionResistance {
                get { try { return Get("Ability.ConfusionResistance"); } catch { return "混乱耐性"; } }
            }

            public static string CriticalHitUp {
                get { try { return Get("Ability.CriticalHitUp"); } catch { return "クリティカル率アップ"; } }
            }

            /// <summary>
            /// The key segment is DeepSleep, and the fallback uses the status word 睡眠. That is the
            /// same word DungeonPage.StatusType_DeepSleep returns when its own lookup fails.
            /// </summary>
            public static string DeepSleepInvalidity {
                get { try { return Get("Ability.DeepSleepInvalidity"); } catch { return "睡眠無効"; } }
            }

            public static string DeepSleepResistance {
                get { try { return Get("Ability.DeepSleepResistance"); } catch { return "睡眠耐性"; } }
            }

            public static string DefenseUp {
                get { try { return Get("Ability.DefenseUp"); } catch { return "防御力アップ"; } }
            }

            public static string DemiHumanKiller {
                get { try { return Get("Ability.DemiHumanKiller"); } catch { return "人型特攻"; } }
            }

            public static string DemiHumanProtector {
                get { try { return Get("Ability.DemiHumanProtector"); } catch { return "人型特防"; } }
            }

            public static string DevilKiller {
                get { try { return Get("Ability.DevilKiller"); } catch { return "魔王特攻"; } }
            }

            public static string DevilProtector {
                get { try { return Get("Ability.DevilProtector"); } catch { return "魔王特防"; } }
            }

            /// <summary>
            /// This key is separate from NoEffectEnemyDivision further down and has a different
            /// fallback text. Neither entry stands in for the other in the table.
            /// </summary>
            public static string DisallowEnemyDivision {
                get { try { return Get("Ability.DisallowEnemyDivision"); } catch { return "モンスターの分裂防止"; } }
            }

            public static string DoubleSpeedInvalidity {
                get { try { return Get("Ability.DoubleSpeedInvalidity"); } catch { return "倍速無効"; } }
            }

            public static string DoubleSpeedResistance {
                get { try { return Get("Ability.DoubleSpeedResistance"); } catch { return "倍速無効"; } }
            }

            public static string DowngradeInvalidity {
                get { try { return Get("Ability.DowngradeInvalidity"); } catch { return "弱化無効"; } }
            }

            public static string DowngradeResistance {
                get { try { return Get("Ability.DowngradeResistance"); } catch { return "弱化耐性"; } }
            }

            public static string DragonKiller {
                get { try { return Get("Ability.DragonKiller"); } catch { return "竜特攻"; } }
            }

            public static string DragonProtector {
                get { try { return Get("Ability.DragonProtector"); } catch { return "竜特防"; } }
            }

            public static string EvasionUp {
                get { try { return Get("Ability.EvasionUp"); } catch { return "回避率アップ"; } }
            }

            /// <summary>
            /// The fallback is a plain label with no placeholder. The numeric percentage shown
            /// elsewhere comes from SkillCrystal.ExpBonus_ApplyFormat, which has a slot for it.
            /// </summary>
            public static string ExpUp {
                get { try { return Get("Ability.ExpUp"); } catch { return "獲得経験値アップ"; } }
            }

            public static string FireReduction {
                get { try { return Get("Ability.FireReduction"); } catch { return "炎ダメージ軽減"; } }
            }

            public static string HalfSpeedInvalidity {
                get { try { return Get("Ability.HalfSpeedInvalidity"); } catch { return "鈍足無効"; } }
            }

            public static string HalfSpeedResistance {
                get { try { return Get("Ability.HalfSpeedResistance"); } catch { return "鈍足耐性"; } }
            }

            public static string InorganicKiller {
                get { try { return Get("Ability.InorganicKiller"); } catch { return "無機物特攻"; } }
            }

            public static string InorganicProtector {
                get { try { return Get("Ability.InorganicProtector"); } catch { return "無機物特防"; } }
            }

            /// <summary>
            /// Three satiety-related keys (this one, SatietySpeedDown and SatietySpeedUp) have
            /// full-sentence fallbacks rather than short nouns. A localized entry that is much
            /// longer than the other ability names may lay out differently wherever these are
            /// listed together.
            /// </summary>
            public static string MaintainSatiety {
                get { try { return Get("Ability.MaintainSatiety"); } catch { return "満腹度が減らなくなる"; } }
            }

            public static string NoEffectEnemyDivision {
                get { try { return Get("Ability.NoEffectEnemyDivision"); } catch { return "分裂無効"; } }
            }

            public static string NoEffectEnemyTransformation {
                get { try { return Get("Ability.NoEffectEnemyTransformation"); } catch { return "変化無効"; } }
            }

            /// <summary>
            /// Despite the NoEffect prefix, the fallback reads as a reduced chance of triggering
            /// traps rather than immunity. The displayed wording comes only from the table or this
            /// literal, not from the name.
            /// </summary>
            public static string NoEffectTrap {
                get { try { return Get("Ability.NoEffectTrap"); } catch { return "ワナにかかりにくくなる"; } }
            }

            public static string OffenseUp {
                get { try { return Get("Ability.OffenseUp"); } catch { return "攻撃力アップ"; } }
            }

            public static string PlantKiller {
                get { try { return Get("Ability.PlantKiller"); } catch { return "植物特攻"; } }
            }

            public static string PlantProtector {
                get { try { return Get("Ability.PlantProtector"); } catch { return "植物特防"; } }
            }

            public static string PoisonInvalidity {
                get { try { return Get("Ability.PoisonInvalidity"); } catch { return "毒無効"; } }
            }

            public static string PoisonResistance {
                get { try { return Get("Ability.PoisonResistance"); } catch { return "毒耐性"; } }
            }

            public static string SatietySpeedDown {
                get { try { return Get("Ability.SatietySpeedDown"); } catch { return "満腹度が減りにくくなる"; } }
            }

            public static string SatietySpeedUp {
                get { try { return Get("Ability.SatietySpeedUp"); } catch { return "満腹度が減りやすくなる"; } }
            }

            public static string SealInvalidity {
                get { try { return Get("Ability.SealInvalidity"); } catch { return "封印無効"; } }
            }

            public static string SealResistance {
                get { try { return Get("Ability.SealResistance"); } catch { return "封印耐性"; } }
            }

            public static string SlimeKiller {
                get { try { return Get("Ability.SlimeKiller"); } catch { return "スライム特攻"; } }
            }

            public static string SlimeProtector {
                get { try { return Get("Ability.SlimeProtector"); } catch { return "スライム特防"; } }
            }

            /// <summary>
            /// The fallback is a single word with no placeholders, so callers can show it as is
            /// without string.Format.
            /// </summary>
            public static string SureHitArrow {
                get { try { return Get("Ability.SureHitArrow"); } catch { return "必中"; } }
            }

            public static string SwapLocInvalidity {
                get { try { return Get("Ability.SwapLocInvalidity"); } catch { return "場所替え無効"; } }
            }

            public static string SwapLocResistance {
                get { try { return Get("Ability.SwapLocResistance"); } catch { return "場所替え耐性"; } }
            }

            /// <summary>
            /// Its fallback is the same text that DungeonPage.SkillTextArrowThroughShot returns on
            /// failure. The keys are distinct, so the table can word the two places differently.
            /// </summary>
            public static string ThroughArrow {
                get { try { return Get("Ability.ThroughArrow"); } catch { return "貫通効果"; } }
            }

            public static string WarpInvalidity {
                get { try { return Get("Ability.WarpInvalidity"); } catch { return "ワープ無効"; } }
            }

            public static string WarpResistance {
                get { try { return Get("Ability.WarpResistance"); } catch { return "ワープ耐性"; } }
            }
        }

        /// <summary>
        /// Holds a single network message for the ad flow. The fallback embeds a CRLF, so it
        /// displays on two lines. A localized term without a line break will show on one line.
        /// </summary>
        public static class AdManager
        {
            public static string NetworkNotReachable {
                get { try { return Get("AdManager.NetworkNotReachable"); } catch { return "ネットワークに接続されていません。\r\n設定を確認後再度お試しください。"; } }
            }
        }

        /// <summary>
        /// Texts for the detail view of one adventure result. Most DefeatPlayer formats share three
        /// slots: {0} before の, {1} before the F floor suffix, and {2} for the cause. The format
        /// needs at least as many arguments as its highest index plus one, or string.Format throws
        /// FormatException.
        /// </summary>
        public static class AdventureResultDetailDialog
        {
            public static string Accessory {
                get { try { return Get("AdventureResultDetailDialog.Accessory"); } catch { return "指輪"; } }
            }

            public static string AcquiredGold {
                get { try { return Get("AdventureResultDetailDialog.AcquiredGold"); } catch { return "ゴールド"; } }
            }

            /// <summary>
            /// Has one placeholder. string.Format(ClearDungeonFormat, "X") gives "Xを\r\n無事にクリアした".
            /// Any extra arguments a caller passes are ignored by string.Format.
            /// </summary>
            public static string ClearDungeonFormat {
                get { try { return Get("AdventureResultDetailDialog.ClearDungeonFormat"); } catch { return "{0}を\r\n無事にクリアした"; } }
            }

            /// <summary>
            /// Worked example with the fallback: string.Format(DefeatPlayerFormat, "A", 12, "B")
            /// gives "Aの12Fで\r\nBでたおれた". The F after {1} is literal text, so the argument should be
            /// a bare number.
            /// </summary>
            public static string DefeatPlayerFormat {
                get { try { return Get("AdventureResultDetailDialog.DefeatPlayerFormat"); } catch { return "{0}の{1}Fで\r\n{2}でたおれた"; } }
            }

            /// <summary>
            /// Same three-slot shape as DefeatPlayerFormat. Only the ending differs: the text after
            /// {2} reads as being defeated by {2}.
            /// </summary>
            public static string EnemyDefeatPlayerFormat {
                get { try { return Get("AdventureResultDetailDialog.EnemyDefeatPlayerFormat"); } catch { return "{0}の{1}Fで\r\n{2}にたおされた"; } }
            }

            /// <summary>
            /// Uses only {0} and {1}, because escaping from a floor names no cause. A third
            /// argument, if passed, is ignored.
            /// </summary>
            public static string EscapeDungeonFormat {
                get { try { return Get("AdventureResultDetailDialog.EscapeDungeonFormat"); } catch { return "{0}の{1}Fから\r\n無事に帰還した"; } }
            }

            /// <summary>
            /// Same three-slot shape as DefeatPlayerFormat, with {2} the thing that was eaten. The
            /// MagicDefeat, PotionDefeat and TrapDefeat keys vary only the verb before たおれた.
            /// </summary>
            public static string FoodDefeatPlayerFormat {
                get { try { return Get("AdventureResultDetailDialog.FoodDefeatPlayerFormat"); } catch { return "{0}の{1}Fで\r\n{2}を食べてたおれた"; } }
            }

            /// <summary>
            /// The HP and Level fallbacks are Latin abbreviations ("HP", "Lv") even in the Japanese
            /// set, so they show unchanged when the lookup fails.
            /// </summary>
            public static string HP {
                get { try { return Get("AdventureResultDetailDialog.HP"); } catch { return "HP"; } }
            }

            /// <summary>
            /// Has two placeholders only, because hunger needs no cause slot. Supplying three
            /// arguments is harmless, but fewer than two throws FormatException.
            /// </summary>
            public static string HungerDefeatPlayerFormat {
                get { try { return Get("AdventureResultDetailDialog.HungerDefeatPlayerFormat"); } catch { return "{0}の{1}Fで\r\n空腹でたおれた"; } }
            }

            public static string Level {
                get { try { return Get("AdventureResultDetailDialog.Level"); } catch { return "Lv"; } }
            }

            public static string MagicDefeatPlayerFormat {
                get { try { return Get("AdventureResultDetailDialog.MagicDefeatPlayerFormat"); } catch { return "{0}の{1}Fで\r\n{2}を読んでたおれた"; } }
            }

            /// <summary>
            /// Like HungerDefeatPlayerFormat, this has two slots and a fixed cause word in the
            /// literal text.
            /// </summary>
            public static string PoisonDefeatPlayerFormat {
                get { try { return Get("AdventureResultDetailDialog.PoisonDefeatPlayerFormat"); } catch { return "{0}の{1}Fで\r\n毒でたおれた"; } }
            }

            public static string PotionDefeatPlayerFormat 
            {
                get { try { return Get("AdventureResultDetailDialog.PotionDefeatPlayerFormat"); } catch { return "{0}の{1}Fで\r\n{2}を飲んでたおれた"; } }
            }

            public static string Power {
                get { try { return Get("AdventureResultDetailDialog.Power"); } catch { return "力"; } }
            }

            /// <summary>
            /// Two numbers separated by a slash. string.Format(PowerFormat, 8, 10) gives "8/10".
            /// The order of current and maximum depends on the order the caller passes them.
            /// </summary>
            public static string PowerFormat {
                get { try { return Get("AdventureResultDetailDialog.PowerFormat"); } catch { return "{0}/{1}"; } }
            }

            public static string Protect {
                get { try { return Get("AdventureResultDetailDialog.Protect"); } catch { return "保護"; } }
            }

            /// <summary>
            /// Protect and Protected have separate keys. The first fallback is the action word and
            /// the second is the state word with 中 appended.
            /// </summary>
            public static string Protected {
                get { try { return Get("AdventureResultDetailDialog.Protected"); } catch { return "保護中"; } }
            }

            public static string Replay {
                get { try { return Get("AdventureResultDetailDialog.Replay"); } catch { return "リプレイ"; } }
            }

            /// <summary>
            /// A plain message with no slot. It differs from
            /// Common.CannotReplayDueToApplicationOldErrorMessage, which has its own key and
            /// two-line text.
            /// </summary>
            public static string ReplayDataFormatIsOld {
                get { try { return Get("AdventureResultDetailDialog.ReplayDataFormatIsOld"); } catch { return "リプレイデータの形式が古いため再生できません"; } }
            }

            public static string Shield {
                get { try { return Get("AdventureResultDetailDialog.Shield"); } catch { return "盾"; } }
            }

            public static string StartFloor {
                get { try { return Get("AdventureResultDetailDialog.StartFloor"); } catch { return "開始フロア"; } }
            }

            public static string Title {
                get { try { return Get("AdventureResultDetailDialog.Title"); } catch { return "冒険の結果"; } }
            }

            public static string TrapDefeatPlayerFormat {
                get { try { return Get("AdventureResultDetailDialog.TrapDefeatPlayerFormat"); } catch { return "{0}の{1}Fで\r\n{2}を踏んでたおれた"; } }
            }

            /// <summary>
            /// The fallback is split over two lines with CRLF. The second line asks the player to
            /// reduce the protected count and retry.
            /// </summary>
            public static string WarnProtectLimit {
                get { try { return Get("AdventureResultDetailDialog.WarnProtectLimit"); } catch { return "保護数上限です\r\n保護数を減らして再度実行してください"; } }
            }

            public static string Weapon {
                get { try { return Get("AdventureResultDetailDialog.Weapon"); } catch { return "武器"; } }
            }
        }

        /// <summary>
        /// Has only a title key; the record contents come from elsewhere.
        /// </summary>
        public static class AdventureResultLapRecordDialog
        {
            public static string Title {
                get { try { return Get("AdventureResultLapRecordDialog.Title"); } catch { return "レコードタイム"; } }
            }
        }

        /// <summary>
        /// A single label. Its fallback matches the clear-time wording used by
        /// AdventureResultSelectionDialog.
        /// </summary>
        public static class AdventureResultSelectionContent
        {
            public static string ScoreLabel {
                get { try { return Get("AdventureResultSelectionContent.ScoreLabel"); } catch { return "クリアタイム"; } }
            }
        }

        /// <summary>
        /// Title and status texts for the result list. The two titles (ClearTimeTitle and Title)
        /// let one dialog switch between time and score rankings by reading a different property.
        /// </summary>
        public static class AdventureResultSelectionDialog
        {
            public static string ClearTimeTitle {
                get { try { return Get("AdventureResultSelectionDialog.ClearTimeTitle"); } catch { return "クリアタイムランキング"; } }
            }

            public static string History {
                get { try { return Get("AdventureResultSelectionDialog.History"); } catch { return "冒険の履歴"; } }
            }

            public static string MyClearTime {
                get { try { return Get("AdventureResultSelectionDialog.MyClearTime"); } catch { return "今回のクリアタイム"; } }
            }

            public static string MyScore {
                get { try { return Get("AdventureResultSelectionDialog.MyScore"); } catch { return "今回のスコア"; } }
            }

            public static string NoAdventureResultsFoundMessage {
                get { try { return Get("AdventureResultSelectionDialog.NoAdventureResultsFoundMessage"); } catch { return "冒険の結果はありません"; } }
            }

            public static string OutsideTheRanking {
                get { try { return Get("AdventureResultSelectionDialog.OutsideTheRanking"); } catch { return "ランク外"; } }
            }

            /// <summary>
            /// string.Format(RankingFormat, 3) gives "3位". A value outside the ranking is shown by
            /// OutsideTheRanking, which has no slot.
            /// </summary>
            public static string RankingFormat {
                get { try { return Get("AdventureResultSelectionDialog.RankingFormat"); } catch { return "{0}位"; } }
            }

            public static string Title {
                get { try { return Get("AdventureResultSelectionDialog.Title"); } catch { return "スコアランキング"; } }
            }
        }

        /// <summary>
        /// Text for the character picker. Several labels here are plain nouns that a caller pairs
        /// with numbers it formats itself.
        /// </summary>
        public static class CharacterSelectionDialog
        {
            /// <summary>
            /// The separator is a full-width colon. string.Format(AbilityFormat, "X") gives "特性：X".
            /// </summary>
            public static string AbilityFormat {
                get { try { return Get("CharacterSelectionDialog.AbilityFormat"); } catch { return "特性：{0}"; } }
            }

            public static string Choosing {
                get { try { return Get("CharacterSelectionDialog.Choosing"); } catch { return "選択中"; } }
            }

            public static string CrystalMaxCount {
                get { try { return Get("CharacterSelectionDialog.CrystalMaxCount"); } catch { return "モンスタークリスタル最大所持数"; } }
            }

            /// <summary>
            /// string.Format(DungeonFloorCountFormat, 30) gives "全30階層". The number goes in the
            /// middle of the text, not at the end.
            /// </summary>
            public static string DungeonFloorCountFormat {
                get { try { return Get("CharacterSelectionDialog.DungeonFloorCountFormat"); } catch { return "全{0}階層"; } }
            }

            public static string ItemMaxCount {
                get { try { return Get("CharacterSelectionDialog.ItemMaxCount"); } catch { return "アイテム最大所持数"; } }
            }

            /// <summary>
            /// A complete sentence with no slot, so the dungeon it refers to is not named in the
            /// message.
            /// </summary>
            public static string ThereAreNoSelectableCharacters {
                get { try { return Get("CharacterSelectionDialog.ThereAreNoSelectableCharacters"); } catch { return "このダンジョンに入場可能なキャラクターがいません"; } }
            }
            
            public static string Unlock {
                get { try { return Get("CharacterSelectionDialog.Unlock"); } catch { return "解放"; } }
            }
        }

        /// <summary>
        /// Purchase texts for the charge shop. Only the price line takes arguments.
        /// </summary>
        public static class ChargeShopDialog
        {
            /// <summary>
            /// Two slots, then a space and the yen sign as literal text.
            /// string.Format(PurchaseItemPriceFormat, "A", 120) gives "A 120 円". Localized entries
            /// must keep both indices, or the second argument disappears from the output.
            /// </summary>
            public static string PurchaseItemPriceFormat {
                get { try { return Get("ChargeShopDialog.PurchaseItemPriceFormat"); } catch { return "{0} {1} 円"; } }
            }

            public static string Restore {
                get { try { return Get("ChargeShopDialog.Restore"); } catch { return "リストア"; } }
            }
        }

        /// <summary>
        /// Terms shared across many screens. Keys begin "Common." and, in a few places, carry a
        /// further segment, as in "Common.Past.DaysFormat".
        /// </summary>
        public static class Common
        {
            public static string Attack {
                get { try { return Get("Common.Attack"); } catch { return "攻撃力"; } }
            }

            public static string Back {
                get { try { return Get("Common.Back"); } catch { return "戻る"; } }
            }

            public static string BuyInAppPurchases {
                get { try { return Get("Common.BuyInAppPurchases"); } catch { return "購入"; } }
            }

            public static string BuyWithGold {
                get { try { return Get("Common.BuyWithGold"); } catch { return "ゴールドで購入"; } }
            }

            /// <summary>
            /// The fallback is the Japanese word for "no" rather than a literal "cancel". Ok below
            /// falls back to "yes", so without a table the two buttons read as a yes/no pair.
            /// </summary>
            public static string Cancel {
                get { try { return Get("Common.Cancel"); } catch { return "いいえ"; } }
            }

            public static string CanNotMoveItem {
                get { try { return Get("Common.CanNotMoveItem"); } catch { return "容量を超えています\r\n整理してください"; } }
            }

            /// <summary>
            /// Two lines joined by CRLF, with no placeholder. The version mismatch it reports is
            /// not inserted into the text.
            /// </summary>
            public static string CannotReplayDueToApplicationOldErrorMessage {
                get { try { return Get("Common.CannotReplayDueToApplicationOldErrorMessage"); } catch { return "アプリバージョンが一致しないため\r\nリプレイデータを再生できません"; } }
            }

            public static string Change {
                get { try { return Get("Common.Change"); } catch { return "変更"; } }
            }

            public static string Checkpoint {
                get { try { return Get("Common.Checkpoint"); } catch { return "チェックポイント"; } }
            }

            public static string Close {
                get { try { return Get("Common.Close"); } catch { return "閉じる"; } }
            }

            public static string Confirmation {
                get { try { return Get("Common.Confirmation"); } catch { return "確認"; } }
            }

            public static string ConfirmExitApplicationMessage {
                get { try { return Get("Common.ConfirmExitApplicationMessage"); } catch { return "アプリを終了します\r\nよろしいですか？"; } }
            }

            public static string ConnectionTimeoutErrorMessage {
                get { try { return Get("Common.ConnectionTimeoutErrorMessage"); } catch { return "通信が時間切れになりました"; } }
            }

            public static string ContinuePlay {
                get { try { return Get("Common.ContinuePlay"); } catch { return "続けてプレイ"; } }
            }

            /// <summary>
            /// string.Format(CountFormat, 5) gives "5 回", with a space before the counter word.
            /// ExpeditionSelectionDialog.AvailableCountsFormat has the same fallback under its own
            /// key.
            /// </summary>
            public static string CountFormat {
                get { try { return Get("Common.CountFormat"); } catch { return "{0} 回"; } }
            }

            public static string Crystal {
                get { try { return Get("Common.Crystal"); } catch { return "クリスタル"; } }
            }

            /// <summary>
            /// Four slots: a day count, then three fields in the "00" custom numeric format, which
            /// pads to at least two digits. string.Format(DaysTimeSpanFormat, 1, 2, 3, 4) gives
            /// "1日02:03:04". A value of 123 still prints in full, because "00" sets a minimum
            /// width, not a maximum.
            /// </summary>
            public static string DaysTimeSpanFormat {
                get { try { return Get("Common.DaysTimeSpanFormat"); } catch { return "{0}日{1:00}:{2:00}:{3:00}"; } }
            }

            public static string Decide {
                get { try { return Get("Common.Decide"); } catch { return "決定"; } }
            }

            public static string Defence {
                get { try { return Get("Common.Defence"); } catch { return "防御力"; } }
            }

            /// <summary>
            /// This is a short button label. The long confirmation text for the same action is in
            /// ExceptionDialogManager_ConfirmDeleteDungeonInterruptionData.
            /// </summary>
            public static string DeleteDungeonInterruptionDataAndLogout {
                get { try { return Get("Common.DeleteDungeonInterruptionDataAndLogout"); } catch { return "中断データ削除"; } }
            }

            public static string Drink {
                get { try { return Get("Common.Drink"); } catch { return "飲む"; } }
            }

            public static string ElapsedTime {
                get { try { return Get("Common.ElapsedTime"); } catch { return "経過時間"; } }
            }

            public static string Equipment {
                get { try { return Get("Common.Equipment"); } catch { return "装備"; } }
            }

            /// <summary>
            /// string.Format(EquipmentCorrectionValueFormat, "X", 3) gives "X (強さ: 3)". It uses
            /// ASCII parentheses and an ASCII colon followed by a space.
            /// </summary>
            public static string EquipmentCorrectionValueFormat {
                get { try { return Get("Common.EquipmentCorrectionValueFormat"); } catch { return "{0} (強さ: {1})"; } }
            }

            public static string Error {
                get { try { return Get("Common.Error"); } catch { return "エラー"; } }
            }

            /// <summary>
            /// The property name has one underscore, and the key has one extra dot segment:
            /// "Common.ExceptionDialogManager.ConfirmDeleteDungeonInterruptionData". The fallback
            /// is a warning followed by a yes/no question on a second line.
            /// </summary>
            public static string ExceptionDialogManager_ConfirmDeleteDungeonInterruptionData {
                get { try { return Get("Common.ExceptionDialogManager.ConfirmDeleteDungeonInterruptionData"); } catch { return "中断データを削除すると、現在プレイ中のダンジョンで所持していたアイテムを全て失います。\r\nよろしいですか？"; } }
            }

            public static string ExpandCapacity {
                get { try { return Get("Common.ExpandCapacity"); } catch { return "容量拡張"; } }
            }

            public static string ExperiencePoint {
                get { try { return Get("Common.ExperiencePoint"); } catch { return "経験値"; } }
            }

            /// <summary>
            /// The Drink, Food, Magic, Shoot, Throw, Tread, Use and Wand keys fall back to verbs,
            /// not nouns. For example, Food gives 食べる and Magic gives 読む.
            /// </summary>
            public static string Food {
                get { try { return Get("Common.Food"); } catch { return "食べる"; } }
            }

            public static string GoBackTitle {
                get { try { return Get("Common.GoBackTitle"); } catch { return "タイトルに戻る"; } }
            }

            public static string GoNext {
                get { try { return Get("Common.GoNext"); } catch { return "次へ"; } }
            }

            /// <summary>
            /// Three zero-padded slots. string.Format(HoursTimeSpanFormat, 5, 7, 9) gives
            /// "05:07:09". An hour count of 100 prints as "100" because the padding sets only a
            /// minimum width.
            /// </summary>
            public static string HoursTimeSpanFormat {
                get { try { return Get("Common.HoursTimeSpanFormat"); } catch { return "{0:00}:{1:00}:{2:00}"; } }
            }

            /// <summary>
            /// A two-line disk-space message with no slot. Whatever IO detail triggered it is not
            /// part of the text.
            /// </summary>
            public static string IOErrorMessage {
                get { try { return Get("Common.IOErrorMessage"); } catch { return "ディスクがいっぱいです\r\n空き容量を確認してください"; } }
            }

            public static string Item {
                get { try { return Get("Common.Item"); } catch { return "アイテム"; } }
            }

            /// <summary>
            /// The {0} slot sits on the second line after a CRLF.
            /// string.Format(LoadingResourcesFailedErrorMessageFormat, "E") puts E alone on that
            /// line.
            /// </summary>
            public static string LoadingResourcesFailedErrorMessageFormat {
                get { try { return Get("Common.LoadingResourcesFailedErrorMessageFormat"); } catch { return "外部素材の読み込みに失敗しました\r\n{0}"; } }
            }

            public static string Magic {
                get { try { return Get("Common.Magic"); } catch { return "読む"; } }
            }

            /// <summary>
            /// Two zero-padded slots. string.Format(MinutesTimeSpanFormat, 3, 45) gives "03:45".
            /// </summary>
            public static string MinutesTimeSpanFormat {
                get { try { return Get("Common.MinutesTimeSpanFormat"); } catch { return "{0:00}:{1:00}"; } }
            }

            public static string MonsterCrystal {
                get { try { return Get("Common.MonsterCrystal"); } catch { return "モンスタークリスタル"; } }
            }

            public static string Name {
                get { try { return Get("Common.Name"); } catch { return "名前"; } }
            }

            public static string NoItemsFoundMessage {
                get { try { return Get("Common.NoItemsFoundMessage"); } catch { return "アイテムはありません"; } }
            }

            public static string None {
                get { try { return Get("Common.None"); } catch { return "なし"; } }
            }

            public static string NotEnoughGoldMessage {
                get { try { return Get("Common.NotEnoughGoldMessage"); } catch { return "ゴールドが足りません"; } }
            }

            public static string Notice {
                get { try { return Get("Common.Notice"); } catch { return "お知らせ"; } }
            }

            public static string NumberOfTurns {
                get { try { return Get("Common.NumberOfTurns"); } catch { return "経過ターン数"; } }
            }

            /// <summary>
            /// On and Off fall back to the Latin "ON" and "OFF", unlike the parenthesized Japanese
            /// forms in DungeonSettingDialog.DashSetting_On and DashSetting_Off.
            /// </summary>
            public static string Off {
                get { try { return Get("Common.Off"); } catch { return "OFF"; } }
            }

            /// <summary>
            /// Falls back to the Japanese word for "yes", pairing with Cancel above.
            /// </summary>
            public static string Ok {
                get { try { return Get("Common.Ok"); } catch { return "はい"; } }
            }

            public static string On {
                get { try { return Get("Common.On"); } catch { return "ON"; } }
            }

            public static string OutOfSignalAreaErrorMessage {
                get { try { return Get("Common.OutOfSignalAreaErrorMessage"); } catch { return "電波が届かない環境にいます\r\n電波状況を確認してください"; } }
            }

            /// <summary>
            /// One of four relative-time keys (days, hours, minutes, seconds) under "Common.Past.".
            /// string.Format(Past_DaysFormat, 3) gives "3日前". Choosing the unit is left to the
            /// caller; each format takes a single number.
            /// </summary>
            public static string Past_DaysFormat {
                get { try { return Get("Common.Past.DaysFormat"); } catch { return "{0}日前"; } }
            }

            public static string Past_HoursFormat {
                get { try { return Get("Common.Past.HoursFormat"); } catch { return "{0}時間前"; } }
            }

            public static string Past_MinutesFormat {
                get { try { return Get("Common.Past.MinutesFormat"); } catch { return "{0}分前"; } }
            }

            public static string Past_SecondsFormat {
                get { try { return Get("Common.Past.SecondsFormat"); } catch { return "{0}秒前"; } }
            }

            public static string PickUp {
                get { try { return Get("Common.PickUp"); } catch { return "拾う"; } }
            }

            public static string PlayAdvertisingMovieErrorMessage {
                get { try { return Get("Common.PlayAdvertisingMovieErrorMessage"); } catch { return "動画広告の再生に失敗しました"; } }
            }

            public static string Put {
                get { try { return Get("Common.Put"); } catch { return "置く"; } }
            }

            public static string RemoveEquipment {
                get { try { return Get("Common.RemoveEquipment"); } catch { return "はずす"; } }
            }

            public static string ReplayDataNotFoundErrorMessage {
                get { try { return Get("Common.ReplayDataNotFoundErrorMessage"); } catch { return "リプレイデータが存在しないため\r\n再生できません"; } }
            }

            /// <summary>
            /// The key literal repeats the property's spelling exactly. Renaming the property alone
            /// leaves the lookup unchanged, while editing the literal would need a matching table
            /// entry. The fallback has a blank line in the middle, from two consecutive CRLFs.
            /// </summary>
            public static string SaveDataDamegedDesciption {
                get { try { return Get("Common.SaveDataDamegedDesciption"); } catch { return "セーブデータが破損しています！\r\n\r\nセーブデータを初期化して\r\nゲームを開始します。"; } }
            }

            public static string Score {
                get { try { return Get("Common.Score"); } catch { return "スコア"; } }
            }

            public static string Sell {
                get { try { return Get("Common.Sell"); } catch { return "売却"; } }
            }

            public static string Settings {
                get { try { return Get("Common.Settings"); } catch { return "設定"; } }
            }

            public static string Shoot {
                get { try { return Get("Common.Shoot"); } catch { return "撃つ"; } }
            }

            public static string SkipAdvertisingMovieMessage {
                get { try { return Get("Common.SkipAdvertisingMovieMessage"); } catch { return "動画広告の再生を中止しました"; } }
            }

            public static string Throw {
                get { try { return Get("Common.Throw"); } catch { return "投げる"; } }
            }

            public static string Tread {
                get { try { return Get("Common.Tread"); } catch { return "踏む"; } }
            }

            /// <summary>
            /// The release-mode message is two lines with no slot. The debug variant below is
            /// longer and names button labels in its text.
            /// </summary>
            public static string UnexpectedErrorMessage {
                get { try { return Get("Common.UnexpectedErrorMessage"); } catch { return "エラーが発生しました\r\nタイトルに戻ります"; } }
            }

            /// <summary>
            /// The text quotes 「続けてプレイ」, which is the ContinuePlay fallback. These are separate
            /// keys, so changing the ContinuePlay term in the table does not change the words
            /// quoted here.
            /// </summary>
            public static string UnexpectedErrorMessageDebug {
                get { try { return Get("Common.UnexpectedErrorMessageDebug"); } catch { return "エラーが発生しました\r\n「続けてプレイ」を選択してもゲームが続行できない場合は「タイトルへ」を選択して下さい"; } }
            }

            public static string Unidentified {
                get { try { return Get("Common.Unidentified"); } catch { return "未鑑定"; } }
            }

            /// <summary>
            /// Same fallback as BuyWithGold, but under its own key, so the table can give unlock
            /// conditions different wording from the buy button.
            /// </summary>
            public static string UnlockConditionBuyGold {
                get { try { return Get("Common.UnlockConditionBuyGold"); } catch { return "ゴールドで購入"; } }
            }

            public static string UnlockConditionBuyInApplicationPurchase {
                get { try { return Get("Common.UnlockConditionBuyInApplicationPurchase"); } catch { return "課金で購入"; } }
            }

            /// <summary>
            /// Two slots: a quoted name in corner brackets and a count.
            /// string.Format(UnlockConditionDungeonFormat, "X", 2) gives "「X」2回クリア".
            /// UnlockConditionExpeditionFormat has the same fallback under its own key.
            /// </summary>
            public static string UnlockConditionDungeonFormat {
                get { try { return Get("Common.UnlockConditionDungeonFormat"); } catch { return "「{0}」{1}回クリア"; } }
            }

            public static string UnlockConditionExpeditionFormat {
                get { try { return Get("Common.UnlockConditionExpeditionFormat"); } catch { return "「{0}」{1}回クリア"; } }
            }

            public static string Use {
                get { try { return Get("Common.Use"); } catch { return "使う"; } }
            }

            public static string Wand {
                get { try { return Get("Common.Wand"); } catch { return "振る"; } }
            }

            public static string Warning {
                get { try { return Get("Common.Warning"); } catch { return "警告"; } }
            }
        }

        /// <summary>
        /// Confirmation texts for selling. ConfirmEquipped is a separate two-line warning, distinct
        /// from the general Description question.
        /// </summary>
        public static class ConfirmSellItemsDialog
        {
            public static string ConfirmEquipped {
                get { try { return Get("ConfirmSellItemsDialog.ConfirmEquipped"); } catch { return "装備中のアイテムが含まれます。\r\n本当に売却しますか？"; } }
            }

            public static string Description {
                get { try { return Get("ConfirmSellItemsDialog.Description"); } catch { return "選択したアイテムを売却しますか？"; } }
            }

            public static string TotalSellingPrice {
                get { try { return Get("ConfirmSellItemsDialog.TotalSellingPrice"); } catch { return "売却額合計"; } }
            }
        }

        /// <summary>
        /// Texts for the reward offer tied to a video. ConfirmFormat and ResultTextFormat each take
        /// one {0}. string.Format(ResultTextFormat, "X") gives "Xを購入しました。".
        /// </summary>
        public static class ConfirmWatchMovieRewardDialog
        {
            public static string Buy {
                get { try { return Get("ConfirmWatchMovieRewardDialog.Buy"); } catch { return "購入"; } }
            }

            /// <summary>
            /// The {0} slot is on the first line, and a CRLF puts the yes/no question on the
            /// second.
            /// </summary>
            public static string ConfirmFormat {
                get { try { return Get("ConfirmWatchMovieRewardDialog.ConfirmFormat"); } catch { return "{0}を購入してアイテムを持ち帰ります。\r\nよろしいですか？"; } }
            }

            public static string Description {
                get { try { return Get("ConfirmWatchMovieRewardDialog.Description"); } catch { return "以下の装備品を持ち帰るチャンス！"; } }
            }

            public static string Free {
                get { try { return Get("ConfirmWatchMovieRewardDialog.Free"); } catch { return "無料"; } }
            }

            public static string ResultTextFormat {
                get { try { return Get("ConfirmWatchMovieRewardDialog.ResultTextFormat"); } catch { return "{0}を購入しました。"; } }
            }
        }

        /// <summary>
        /// Has a single skip label.
        /// </summary>
        public static class DramaView
        {
            public static string Skip {
                get { try { return Get("DramaView.Skip"); } catch { return "スキップ"; } }
            }
        }

        /// <summary>
        /// Status-screen labels. Attack, Defense and ExperiencePoint repeat Common's fallbacks
        /// under this class's own keys. The table must have "DungeonCharacterStatusDialog.Defense"
        /// spelled as written; "Common.Defence" is a different key.
        /// </summary>
        public static class DungeonCharacterStatusDialog
        {
            public static string Accessory {
                get { try { return Get("DungeonCharacterStatusDialog.Accessory"); } catch { return "指輪"; } }
            }

            public static string Arrow {
                get { try { return Get("DungeonCharacterStatusDialog.Arrow"); } catch { return "矢"; } }
            }

            public static string Attack {
                get { try { return Get("DungeonCharacterStatusDialog.Attack"); } catch { return "攻撃力"; } }
            }

            public static string Defense {
                get { try { return Get("DungeonCharacterStatusDialog.Defense"); } catch { return "防御力"; } }
            }

            public static string ExperiencePoint {
                get { try { return Get("DungeonCharacterStatusDialog.ExperiencePoint"); } catch { return "経験値"; } }
            }

            public static string Power {
                get { try { return Get("DungeonCharacterStatusDialog.Power"); } catch { return "力"; } }
            }

            public static string Shield {
                get { try { return Get("DungeonCharacterStatusDialog.Shield"); } catch { return "盾"; } }
            }

            /// <summary>
            /// A plain label with no number slot. The remaining experience value is shown by the
            /// caller next to it.
            /// </summary>
            public static string TillNextLevelExperience {
                get { try { return Get("DungeonCharacterStatusDialog.TillNextLevelExperience"); } catch { return "次のレベルまで"; } }
            }

            public static string Title {
                get { try { return Get("DungeonCharacterStatusDialog.Title"); } catch { return "ステータス確認"; } }
            }

            public static string Weapon {
                get { try { return Get("DungeonCharacterStatusDialog.Weapon"); } catch { return "武器"; } }
            }
        }

        /// <summary>
        /// Texts for choosing a start point. CheckpointStartFormat and StartLevelFormat each take
        /// one number.
        /// </summary>
        public static class DungeonCheckpointDialog
        {
            /// <summary>
            /// string.Format(CheckpointStartFormat, 10) gives "10階から開始". FirstFloorStart spells out
            /// the first floor as fixed text instead of using this format.
            /// </summary>
            public static string CheckpointStartFormat {
                get { try { return Get("DungeonCheckpointDialog.CheckpointStartFormat"); } catch { return "{0}階から開始"; } }
            }

            public static string Description {
                get { try { return Get("DungeonCheckpointDialog.Description"); } catch { return "開始地点を選択して下さい"; } }
            }

            public static string FirstFloor {
                get { try { return Get("DungeonCheckpointDialog.FirstFloor"); } catch { return "はじめから"; } }
            }

            public static string FirstFloorStart {
                get { try { return Get("DungeonCheckpointDialog.FirstFloorStart"); } catch { return "1階から開始"; } }
            }

            /// <summary>
            /// The level slot is on the second line. string.Format(StartLevelFormat, 15) ends with
            /// "プレイヤーレベル15で開始します。".
            /// </summary>
            public static string StartLevelFormat {
                get { try { return Get("DungeonCheckpointDialog.StartLevelFormat"); } catch { return "チェックポイントから開始する場合は、\r\nプレイヤーレベル{0}で開始します。"; } }
            }
        }

        /// <summary>
        /// Texts shown before entering a dungeon, including the messages for sending held items to
        /// the storehouse.
        /// </summary>
        public static class DungeonConfirmationDialog
        {
            public static string GoDungeon {
                get { try { return Get("DungeonConfirmationDialog.GoDungeon"); } catch { return "入る"; } }
            }

            /// <summary>
            /// string.Format(HoldingItemsInventoryFormat, 12, 20) gives "手持ちアイテム (12/20)". It uses
            /// ASCII parentheses and a slash between the two counts.
            /// </summary>
            public static string HoldingItemsInventoryFormat {
                get { try { return Get("DungeonConfirmationDialog.HoldingItemsInventoryFormat"); } catch { return "手持ちアイテム ({0}/{1})"; } }
            }

            public static string OpenStoreHouse {
                get { try { return Get("DungeonConfirmationDialog.OpenStoreHouse"); } catch { return "倉庫"; } }
            }

            public static string OwnItemsOverCapacityErrorMessage {
                get { try { return Get("DungeonConfirmationDialog.OwnItemsOverCapacityErrorMessage"); } catch { return "所持アイテムが持ち込み上限数を超えています\r\nアイテムを整理してください"; } }
            }

            public static string SelectedCharacter {
                get { try { return Get("DungeonConfirmationDialog.SelectedCharacter"); } catch { return "選択キャラクター"; } }
            }

            public static string SendToStorehouse {
                get { try { return Get("DungeonConfirmationDialog.SendToStorehouse"); } catch { return "送る"; } }
            }

            /// <summary>
            /// Two lines with no slot. The second line asks whether to send all held items to the
            /// storehouse, and SendToStorehouseFinishedMessage reports the result.
            /// </summary>
            public static string SendToStorehouseConfirmMessage {
                get { try { return Get("DungeonConfirmationDialog.SendToStorehouseConfirmMessage"); } catch { return "このダンジョンはアイテムを持ち込むことが出来ません。\r\nすべての手持ちアイテムを倉庫に送りますか？"; } }
            }

            public static string SendToStorehouseFinishedMessage {
                get { try { return Get("DungeonConfirmationDialog.SendToStorehouseFinishedMessage"); } catch { return "全ての手持ちアイテムを倉庫に送りました。"; } }
            }

            public static string SortItems {
                get { try { return Get("DungeonConfirmationDialog.SortItems"); } catch { return "整理する"; } }
            }
        }

        /// <summary>
        /// Detail labels whose fallbacks end in a full-width colon, so the caller's value can
        /// follow directly. CanBringItem and CanNotBringItem are the two values for
        /// BringingItemLabel.
        /// </summary>
        public static class DungeonDetailDialog
        {
            public static string BringingItemLabel {
                get { try { return Get("DungeonDetailDialog.BringingItemLabel"); } catch { return "アイテム持ち込み："; } }
            }

            public static string CanBringItem {
                get { try { return Get("DungeonDetailDialog.CanBringItem"); } catch { return "持ち込み可"; } }
            }

            public static string CanNotBringItem {
                get { try { return Get("DungeonDetailDialog.CanNotBringItem"); } catch { return "持ち込み不可"; } }
            }

            public static string ClearCountLabel {
                get { try { return Get("DungeonDetailDialog.ClearCountLabel"); } catch { return "クリア回数："; } }
            }

            public static string FloorCountLabel {
                get { try { return Get("DungeonDetailDialog.FloorCountLabel"); } catch { return "フロア階数："; } }
            }

            public static string TotalPlayCountLabel {
                get { try { return Get("DungeonDetailDialog.TotalPlayCountLabel"); } catch { return "冒険した回数："; } }
            }
        }

        /// <summary>
        /// Texts for the identify picker: a prompt and a title.
        /// </summary>
        public static class DungeonItemIdentificationDialog
        {
            public static string Description {
                get { try { return Get("DungeonItemIdentificationDialog.Description"); } catch { return "鑑定するアイテムを選択してください"; } }
            }

            public static string Title {
                get { try { return Get("DungeonItemIdentificationDialog.Title"); } catch { return "未鑑定アイテム"; } }
            }
        }

        /// <summary>
        /// RedrawBonusAbility falls back to a button label split over two lines by CRLF, so the
        /// button text wraps even without a localized term.
        /// </summary>
        public static class DungeonItemOperationDialog
        {
            public static string Exchange {
                get { try { return Get("DungeonItemOperationDialog.Exchange"); } catch { return "交換"; } }
            }

            public static string RedrawBonusAbility {
                get { try { return Get("DungeonItemOperationDialog.RedrawBonusAbility"); } catch { return "シャッフル\r\nする"; } }
            }
        }

        /// <summary>
        /// A four-line message with no slot, separated by CRLFs. A localized entry controls its own
        /// line breaks.
        /// </summary>
        public static class DungeonItemRetrievalDialog
        {
            public static string SoldOut {
                get { try { return Get("DungeonItemRetrievalDialog.SoldOut"); } catch { return "現在視聴可能な動画広告はありません。\r\n動画広告が無くても装備中の武器と盾を\r\n保護させて頂いております。\r\nいつもプレイして頂きありがとうございます！"; } }
            }
        }

        /// <summary>
        /// Item list texts inside a dungeon. UnderFoot here and
        /// DungeonItemSelectionReplayDialog.UnderFoot share a fallback but not a key.
        /// </summary>
        public static class DungeonItemSelectionDialog
        {
            public static string SortItems {
                get { try { return Get("DungeonItemSelectionDialog.SortItems"); } catch { return "整理"; } }
            }

            public static string Title {
                get { try { return Get("DungeonItemSelectionDialog.Title"); } catch { return "手持ちアイテム"; } }
            }

            public static string UnderFoot {
                get { try { return Get("DungeonItemSelectionDialog.UnderFoot"); } catch { return "足元"; } }
            }
        }

        public static class DungeonItemSelectionReplayDialog
        {
            public static string UnderFoot {
                get { try { return Get("DungeonItemSelectionReplayDialog.UnderFoot"); } catch { return "足元"; } }
            }

            /// <summary>
            /// Falls back to the same word as Common.None. The key is distinct, so the table can
            /// word the empty-tile case separately.
            /// </summary>
            public static string UnderFootIsEmpty {
                get { try { return Get("DungeonItemSelectionReplayDialog.UnderFootIsEmpty"); } catch { return "なし"; } }
            }
        }

        /// <summary>
        /// Texts for the swap picker: a prompt and a title.
        /// </summary>
        public static class DungeonItemSwapDialog
        {
            public static string Description {
                get { try { return Get("DungeonItemSwapDialog.Description"); } catch { return "交換するアイテムを選択してください"; } }
            }

            public static string Title {
                get { try { return Get("DungeonItemSwapDialog.Title"); } catch { return "アイテム交換"; } }
            }
        }

        /// <summary>
        /// In-dungeon menu entries. The Interupt key is spelled exactly as the property, and the
        /// table entry must match that spelling for the lookup to succeed.
        /// </summary>
        public static class DungeonMenuDialog
        {
            public static string GiveUp {
                get { try { return Get("DungeonMenuDialog.GiveUp"); } catch { return "冒険をあきらめる"; } }
            }

            public static string Interupt {
                get { try { return Get("DungeonMenuDialog.Interupt"); } catch { return "中断"; } }
            }

            public static string Menu {
                get { try { return Get("DungeonMenuDialog.Menu"); } catch { return "メニュー"; } }
            }

            public static string Setting {
                get { try { return Get("DungeonMenuDialog.Setting"); } catch { return "設定"; } }
            }

            public static string ShowFoot {
                get { try { return Get("DungeonMenuDialog.ShowFoot"); } catch { return "足元"; } }
            }

            public static string ShowMessageHistory {
                get { try { return Get("DungeonMenuDialog.ShowMessageHistory"); } catch { return "メッセージ履歴"; } }
            }

            public static string ShowStatus {
                get { try { return Get("DungeonMenuDialog.ShowStatus"); } catch { return "ステータス確認"; } }
            }

            /// <summary>
            /// A label only. The individual state names come from the DungeonPage.StatusType_*
            /// keys.
            /// </summary>
            public static string ShowStatusTypeList {
                get { try { return Get("DungeonMenuDialog.ShowStatusTypeList"); } catch { return "現在の状態異常一覧"; } }
            }
        }

        /// <summary>
        /// Texts for the message history view: an empty-list message and a title.
        /// </summary>
        public static class DungeonMessageHistoryDialog
        {
            public static string NoMessageHistoriesFoundMessage {
                get { try { return Get("DungeonMessageHistoryDialog.NoMessageHistoriesFoundMessage"); } catch { return "メッセージ履歴はありません"; } }
            }

            public static string Title {
                get { try { return Get("DungeonMessageHistoryDialog.Title"); } catch { return "メッセージ履歴"; } }
            }
        }

        /// <summary>
        /// In-dungeon messages, the largest group. Many contain {0} for an actor or item name and
        /// use CRLF to break long sentences. Several keys without a Format suffix still carry
        /// placeholders, so the placeholders in the fallback text show which need string.Format.
        /// </summary>
        public static class DungeonPage
        {
            /// <summary>
            /// The key has a dot where the property has an underscore:
            /// "DungeonPage.ActPlayerEncounterMimic.PlacementFailed". The sibling
            /// PlacementSuccessFormat takes one name.
            /// </summary>
            public static string ActPlayerEncounterMimic_PlacementFailed {
                get { try { return Get("DungeonPage.ActPlayerEncounterMimic.PlacementFailed"); } catch { return "モンスターはどこかに消えてしまった。"; } }
            }
            
            /// <summary>
            /// string.Format(ActPlayerEncounterMimic_PlacementSuccessFormat, "X") gives
            /// "アイテムはXだった！".
            /// </summary>
            public static string ActPlayerEncounterMimic_PlacementSuccessFormat {
                get { try { return Get("DungeonPage.ActPlayerEncounterMimic.PlacementSuccessFormat"); } catch { return "アイテムは{0}だった！"; } }
            }
            
            /// <summary>
            /// BrokenFormat and StepOnFormat each take one name.
            /// string.Format(ActPlayerFireTrap_StepOnFormat, "X") gives "Xを踏んだ！".
            /// </summary>
            public static string ActPlayerFireTrap_BrokenFormat {
                get { try { return Get("DungeonPage.ActPlayerFireTrap.BrokenFormat"); } catch { return "{0}は壊れた。"; } }
            }

            public static string ActPlayerFireTrap_StepOnFormat {
                get { try { return Get("DungeonPage.ActPlayerFireTrap.StepOnFormat"); } catch { return "{0}を踏んだ！"; } }
            }

            /// <summary>
            /// The name lacks a Format suffix, but the fallback starts with {0}. The value must
            /// pass through string.Format, or the braces appear on screen.
            /// </summary>
            public static string ActPlayerMissFireTrap_NotFire {
                get { try { return Get("DungeonPage.ActPlayerMissFireTrap.NotFire"); } catch { return "{0}を踏んだ！\r\nしかしワナは起動しなかった。"; } }
            }

            public static string ActPlayerPutItemFormat {
                get { try { return Get("DungeonPage.ActPlayerPutItemFormat"); } catch { return "{0}を置いた。"; } }
            }

            public static string ActPlayerSleepingFormat {
                get { try { return Get("DungeonPage.ActPlayerSleepingFormat"); } catch { return "{0}は眠っている。"; } }
            }

            /// <summary>
            /// Two slots on separate lines. string.Format(ActPlayerSwapFootItemFormat, "A", "B")
            /// gives "Aと\r\nBを交換した。".
            /// </summary>
            public static string ActPlayerSwapFootItemFormat {
                get { try { return Get("DungeonPage.ActPlayerSwapFootItemFormat"); } catch { return "{0}と\r\n{1}を交換した。"; } }
            }

            /// <summary>
            /// The four Alias formats wrap a name with a kind suffix.
            /// string.Format(AliasOfAccessoryFormat, "X") gives "Xの指輪", and the Magic, Potion and
            /// Wand variants append different nouns.
            /// </summary>
            public static string AliasOfAccessoryFormat {
                get { try { return Get("DungeonPage.AliasOfAccessoryFormat"); } catch { return "{0}の指輪"; } }
            }

            public static string AliasOfMagicFormat {
                get { try { return Get("DungeonPage.AliasOfMagicFormat"); } catch { return "{0}の巻物"; } }
            }

            public static string AliasOfPotionFormat {
                get { try { return Get("DungeonPage.AliasOfPotionFormat"); } catch { return "{0}の薬"; } }
            }

            public static string AliasOfWandFormat {
                get { try { return Get("DungeonPage.AliasOfWandFormat"); } catch { return "{0}の杖"; } }
            }

            /// <summary>
            /// {1} is followed by 状態, which fits the bare nouns returned by the StatusType_* keys.
            /// For instance, string.Format(ApplyStatusFormat, "X", StatusType_Confusion) with both
            /// fallbacks gives "Xは混乱状態になった！".
            /// </summary>
            public static string ApplyStatusFormat {
                get { try { return Get("DungeonPage.ApplyStatusFormat"); } catch { return "{0}は{1}状態になった！"; } }
            }

            public static string BaggageIsEmpty {
                get { try { return Get("DungeonPage.BaggageIsEmpty"); } catch { return "アイテムを所持していません。"; } }
            }

            /// <summary>
            /// Has a {0} slot despite having no Format suffix. ShopDialog.BaggageIsFull is a
            /// different key whose fallback has no slot at all.
            /// </summary>
            public static string BaggageIsFull {
                get { try { return Get("DungeonPage.BaggageIsFull"); } catch { return "{0}は\r\n持ち物がいっぱいで、ひろえなかった。"; } }
            }

            public static string CanNotPutItem {
                get { try { return Get("DungeonPage.CanNotPutItem"); } catch { return "アイテムを置けません。"; } }
            }

            /// <summary>
            /// A fixed sentence with no slot, so the cursed item is not named.
            /// GotCursedMessageFormat and EquipCursedFormat are the forms that take a name.
            /// </summary>
            public static string CanNotRemoveEquipmentBecauseCursed {
                get { try { return Get("DungeonPage.CanNotRemoveEquipmentBecauseCursed"); } catch { return "呪われていて外せない！"; } }
            }

            public static string CanNotSwapGold {
                get { try { return Get("DungeonPage.CanNotSwapGold"); } catch { return "お金とは交換できません。"; } }
            }

            /// <summary>
            /// The four CanNotUse*MessageFormat keys share one shape, a name then a CRLF then a
            /// verb phrase, and each takes one {0}. CanNotUseMagic below is a separate slotless
            /// sentence.
            /// </summary>
            public static string CanNotUseCrystalMessageFormat {
                get { try { return Get("DungeonPage.CanNotUseCrystalMessageFormat"); } catch { return "{0}を\r\n使うことができない！"; } }
            }

            public static string CanNotUseFoodMessageFormat {
                get { try { return Get("DungeonPage.CanNotUseFoodMessageFormat"); } catch { return "{0}を\r\n食べることができない！"; } }
            }

            public static string CanNotUseMagic {
                get { try { return Get("DungeonPage.CanNotUseMagic"); } catch { return "いまは巻物を読むことはできない！"; } }
            }

            public static string CanNotUseMagicMessageFormat {
                get { try { return Get("DungeonPage.CanNotUseMagicMessageFormat"); } catch { return "{0}を\r\n読むことができない！"; } }
            }

            public static string CanNotUsePotionMessageFormat {
                get { try { return Get("DungeonPage.CanNotUsePotionMessageFormat"); } catch { return "{0}を\r\n飲むことができない！"; } }
            }

            public static string ConfirmationEveryplayShare {
                get { try { return Get("DungeonPage.ConfirmationEveryplayShare"); } catch { return "リプレイ動画を共有しますか？"; } }
            }

            public static string ConfirmDownStairs {
                get { try { return Get("DungeonPage.ConfirmDownStairs"); } catch { return "階段をおりますか？"; } }
            }

            /// <summary>
            /// Three yes/no confirmations have no slot: descending, escaping and interrupting. Each
            /// is a complete question in its fallback.
            /// </summary>
            public static string ConfirmDungeonComplete {
                get { try { return Get("DungeonPage.ConfirmDungeonComplete"); } catch { return "ダンジョンを脱出しますか？"; } }
            }

            /// <summary>
            /// The first of two give-up prompts. ConfirmGiveUpAgain is a separate key, so a
            /// two-step confirmation reads both in turn.
            /// </summary>
            public static string ConfirmGiveUp {
                get { try { return Get("DungeonPage.ConfirmGiveUp"); } catch { return "全ての所持アイテムが失われます。\r\n冒険をあきらめますか？"; } }
            }

            public static string ConfirmGiveUpAgain {
                get { try { return Get("DungeonPage.ConfirmGiveUpAgain"); } catch { return "本当に冒険をあきらめますか？"; } }
            }

            /// <summary>
            /// Contains a blank line (two CRLFs) between the question and the explanation of which
            /// items are kept.
            /// </summary>
            public static string ConfirmGiveUpBossRush {
                get { try { return Get("DungeonPage.ConfirmGiveUpBossRush"); } catch { return "冒険をあきらめて、ホームに戻りますか？\r\n\r\nダンジョン内で入手したアイテムは失われますが、持ち込んだアイテムは持ち帰ることができます。"; } }
            }

            public static string ConfirmGiveUpPuzzle {
                get { try { return Get("DungeonPage.ConfirmGiveUpPuzzle"); } catch { return "冒険をあきらめて、ホームに戻りますか？"; } }
            }

            public static string ConfirmInterruption {
                get { try { return Get("DungeonPage.ConfirmInterruption"); } catch { return "冒険を中断してタイトルに戻ります。\r\nよろしいですか？"; } }
            }

            /// <summary>
            /// Includes a blank line, and the second paragraph says that answering no returns home.
            /// A localized entry would need to keep that meaning for the buttons to match.
            /// </summary>
            public static string ConfirmRetryPuzzle {
                get { try { return Get("DungeonPage.ConfirmRetryPuzzle"); } catch { return "フロアをやり直しますか？\r\n\r\nいいえを選択すると、ホームに戻ります。"; } }
            }

            /// <summary>
            /// Three slots: attacker, target and amount.
            /// string.Format(DealCriticalDamegeToMessageFormat, "A", "B", 30) gives
            /// "Aのクリティカルヒット！\r\nBに30のダメージ！".
            /// </summary>
            public static string DealCriticalDamegeToMessageFormat {
                get { try { return Get("DungeonPage.DealCriticalDamegeToMessageFormat"); } catch { return "{0}のクリティカルヒット！\r\n{1}に{2}のダメージ！"; } }
            }

            /// <summary>
            /// Same three slots as the critical form, but the line break falls after the target.
            /// string.Format with "A", "B", 7 gives "AはBに\r\n7のダメージを与えた！".
            /// </summary>
            public static string DealDamegeToMessageFormat {
                get { try { return Get("DungeonPage.DealDamegeToMessageFormat"); } catch { return "{0}は{1}に\r\n{2}のダメージを与えた！"; } }
            }

            /// <summary>
            /// Two slots: the defeated name and the experience gained.
            /// DefeatMonsterNoExpMessageFormat is the one-slot form without the experience line.
            /// </summary>
            public static string DefeatMonsterMessageFormat {
                get { try { return Get("DungeonPage.DefeatMonsterMessageFormat"); } catch { return "{0}をやっつけた！\r\n{1}の経験値を獲得した！"; } }
            }

            public static string DefeatMonsterNoExpMessageFormat {
                get { try { return Get("DungeonPage.DefeatMonsterNoExpMessageFormat"); } catch { return "{0}をやっつけた！"; } }
            }

            public static string DefeatPlayerMessageFormat {
                get { try { return Get("DungeonPage.DefeatPlayerMessageFormat"); } catch { return "{0}はたおれた。"; } }
            }

            public static string DivideEnemyMessageFormat {
                get { try { return Get("DungeonPage.DivideEnemyMessageFormat"); } catch { return "{0}は分裂した。"; } }
            }

            public static string EnemyHouse {
                get { try { return Get("DungeonPage.EnemyHouse"); } catch { return "モンスターハウスだ！"; } }
            }

            /// <summary>
            /// Uses {0} twice, so one argument fills both. string.Format(EquipCursedFormat, "X")
            /// gives "Xを装備した。\r\nXは呪われていた！".
            /// </summary>
            public static string EquipCursedFormat {
                get { try { return Get("DungeonPage.EquipCursedFormat"); } catch { return "{0}を装備した。\r\n{0}は呪われていた！"; } }
            }

            public static string EquipFormat {
                get { try { return Get("DungeonPage.EquipFormat"); } catch { return "{0}を装備した。"; } }
            }

            public static string GotCursedMessageFormat {
                get { try { return Get("DungeonPage.GotCursedMessageFormat"); } catch { return "{0}は\r\n呪われてしまった！"; } }
            }

            public static string HalveHpMessageFormat {
                get { try { return Get("DungeonPage.HalveHpMessageFormat"); } catch { return "{0}のHPが\r\n半分になった！"; } }
            }

            /// <summary>
            /// Two slots across a line break. string.Format(IdentifyMessageFormat, "A", "B") gives
            /// "Aは\r\nBだった。".
            /// </summary>
            public static string IdentifyMessageFormat {
                get { try { return Get("DungeonPage.IdentifyMessageFormat"); } catch { return "{0}は\r\n{1}だった。"; } }
            }

            /// <summary>
            /// string.Format(LevelUpMessageFormat, "X", 5) gives "Xはレベル5に上がった！".
            /// SkillLevelDownFormat is the matching downward message.
            /// </summary>
            public static string LevelUpMessageFormat {
                get { try { return Get("DungeonPage.LevelUpMessageFormat"); } catch { return "{0}はレベル{1}に上がった！"; } }
            }

            public static string LostDropItemFormat {
                get { try { return Get("DungeonPage.LostDropItemFormat"); } catch { return "{0}はどこかに消えた。"; } }
            }

            /// <summary>
            /// Minimap legend entries. The dot-separated key segment MiniMap maps to the underscore
            /// in the property names.
            /// </summary>
            public static string MiniMap_Enemy {
                get { try { return Get("DungeonPage.MiniMap.Enemy"); } catch { return "モンスター"; } }
            }

            public static string MiniMap_Item {
                get { try { return Get("DungeonPage.MiniMap.Item"); } catch { return "アイテム"; } }
            }

            public static string MiniMap_Player {
                get { try { return Get("DungeonPage.MiniMap.Player"); } catch { return "プレイヤー"; } }
            }

            public static string MiniMap_Stairs {
                get { try { return Get("DungeonPage.MiniMap.Stairs"); } catch { return "階段"; } }
            }

            public static string MiniMap_Trap {
                get { try { return Get("DungeonPage.MiniMap.Trap"); } catch { return "ワナ"; } }
            }

            public static string MiniMap_Water {
                get { try { return Get("DungeonPage.MiniMap.Water"); } catch { return "水"; } }
            }

            public static string MissAttackFormat {
                get { try { return Get("DungeonPage.MissAttackFormat"); } catch { return "{0}の攻撃は外れた。"; } }
            }

            public static string MonsterDefeatMonsterMessageFormat {
                get { try { return Get("DungeonPage.MonsterDefeatMonsterMessageFormat"); } catch { return "{0}はたおされた。"; } }
            }

            /// <summary>
            /// One slot before a CRLF. The fallback reports that the invincible state prevented the
            /// damage.
            /// </summary>
            public static string NoDamageFromMessageFormat {
                get { try { return Get("DungeonPage.NoDamageFromMessageFormat"); } catch { return "{0}は無敵効果で\r\nダメージを受けなかった！"; } }
            }

            public static string NotEquippedShieldMessage {
                get { try { return Get("DungeonPage.NotEquippedShieldMessage"); } catch { return "盾を装備していません。"; } }
            }

            public static string NotEquippedWeaponMessage {
                get { try { return Get("DungeonPage.NotEquippedWeaponMessage"); } catch { return "武器を装備していません。"; } }
            }

            public static string NothingHappened {
                get { try { return Get("DungeonPage.NothingHappened"); } catch { return "しかし何も起こらなかった。"; } }
            }

            public static string NoticeHungry {
                get { try { return Get("DungeonPage.NoticeHungry"); } catch { return "お腹が減ってきた。"; } }
            }

            public static string OverlappedEffectMessage {
                get { try { return Get("DungeonPage.OverlappedEffectMessage"); } catch { return "既に同じ効果が付いています。"; } }
            }

            /// <summary>
            /// Two slots: the poisoned name and the damage.
            /// string.Format(PersistentPoisonMessageFormat, "X", 4) gives "Xは\r\n4の毒ダメージを受けた！".
            /// </summary>
            public static string PersistentPoisonMessageFormat {
                get { try { return Get("DungeonPage.PersistentPoisonMessageFormat"); } catch { return "{0}は\r\n{1}の毒ダメージを受けた！"; } }
            }

            /// <summary>
            /// string.Format(PickUpGoldFormat, 150) gives "150ゴールドをひろった。". The unit is literal
            /// text, so the argument is a bare amount.
            /// </summary>
            public static string PickUpGoldFormat {
                get { try { return Get("DungeonPage.PickUpGoldFormat"); } catch { return "{0}ゴールドをひろった。"; } }
            }

            public static string PickUpItemFormat {
                get { try { return Get("DungeonPage.PickUpItemFormat"); } catch { return "{0}をひろった。"; } }
            }

            /// <summary>
            /// Two slots: {0} is the item whose effect revived, and {1} is the one revived.
            /// string.Format with "A", "B" gives "Aの効果で\r\nBは復活した！".
            /// </summary>
            public static string PlayerRevivedFormat {
                get { try { return Get("DungeonPage.PlayerRevivedFormat"); } catch { return "{0}の効果で\r\n{1}は復活した！"; } }
            }

            public static string PlayerThrowItemFormat {
                get { try { return Get("DungeonPage.PlayerThrowItemFormat"); } catch { return "{0}を投げた。"; } }
            }

            public static string RecoverStatusMessageFormat {
                get { try { return Get("DungeonPage.RecoverStatusMessageFormat"); } catch { return "{0}状態から回復した。"; } }
            }

            /// <summary>
            /// string.Format(RemainderArrowFormat, 12) gives "残:12", with an ASCII colon and no
            /// space.
            /// </summary>
            public static string RemainderArrowFormat {
                get { try { return Get("DungeonPage.RemainderArrowFormat"); } catch { return "残:{0}"; } }
            }

            public static string RemoveCurseMessageFormat {
                get { try { return Get("DungeonPage.RemoveCurseMessageFormat"); } catch { return "{0}の呪いがとけた。"; } }
            }

            /// <summary>
            /// A parenthesized note with no slot, to be shown alongside SalvagedItems or a similar
            /// list.
            /// </summary>
            public static string RemoveEquipmentStateOfCursedItems {
                get { try { return Get("DungeonPage.RemoveEquipmentStateOfCursedItems"); } catch { return "（呪われていた装備は外して持ち帰ります）"; } }
            }

            public static string RustShieldMessage {
                get { try { return Get("DungeonPage.RustShieldMessage"); } catch { return "装備している盾がさびてしまった。"; } }
            }

            public static string RustWeaponMessage {
                get { try { return Get("DungeonPage.RustWeaponMessage"); } catch { return "装備している武器がさびてしまった。"; } }
            }

            public static string SalvagedItems {
                get { try { return Get("DungeonPage.SalvagedItems"); } catch { return "以下のアイテムを持ち帰りました。"; } }
            }

            public static string SatietyFilled {
                get { try { return Get("DungeonPage.SatietyFilled"); } catch { return "お腹がいっぱいになった。"; } }
            }

            public static string SatietyUp {
                get { try { return Get("DungeonPage.SatietyUp"); } catch { return "お腹がふくれた。"; } }
            }

            /// <summary>
            /// Has a slot despite having no Format suffix. {0} is followed by 状態, so it fits a
            /// StatusType_* noun. With the Blindness fallback the output is "すでに、目つぶし状態だった。".
            /// </summary>
            public static string Skill_AlreadyInStatus {
                get { try { return Get("DungeonPage.Skill.AlreadyInStatus"); } catch { return "すでに、{0}状態だった。"; } }
            }

            public static string Skill_NotWorking {
                get { try { return Get("DungeonPage.Skill.NotWorking"); } catch { return "しかし、効果がなかった。"; } }
            }

            /// <summary>
            /// Takes one name in {0} and breaks the line after it.
            /// </summary>
            public static string Skill_Resist {
                get { try { return Get("DungeonPage.Skill.Resist"); } catch { return "{0}は\r\n効果を打ち消した！"; } }
            }

            public static string SkillDecayBread {
                get { try { return Get("DungeonPage.SkillDecayBread"); } catch { return "パンがカビてしまった。"; } }
            }

            public static string SkillDecreaseSatiety {
                get { try { return Get("DungeonPage.SkillDecreaseSatiety"); } catch { return "満腹度が減った。"; } }
            }

            public static string SkillDisplayMinimap {
                get { try { return Get("DungeonPage.SkillDisplayMinimap"); } catch { return "フロア地形がわかるようになった。"; } }
            }

            /// <summary>
            /// The three SkillDowngradingEquipment keys are the outcomes of one effect: downgraded,
            /// guarded, or already at the lower limit. Each takes the item name in {0}.
            /// </summary>
            public static string SkillDowngradingEquipment_DowngradedFormat {
                get { try { return Get("DungeonPage.SkillDowngradingEquipment.DowngradedFormat"); } catch { return "{0}は\r\nさびてしまった。"; } }
            }

            public static string SkillDowngradingEquipment_GuardedFormat {
                get { try { return Get("DungeonPage.SkillDowngradingEquipment.GuardedFormat"); } catch { return "{0}は\r\nさびなかった。"; } }
            }

            public static string SkillDowngradingEquipment_LowerLimitFormat {
                get { try { return Get("DungeonPage.SkillDowngradingEquipment.LowerLimitFormat"); } catch { return "{0}は\r\nこれ以上さびなかった。"; } }
            }

            public static string SkillElixir {
                get { try { return Get("DungeonPage.SkillElixir"); } catch { return "力が全回復した。"; } }
            }

            public static string SkillForgetMinimap {
                get { try { return Get("DungeonPage.SkillForgetMinimap"); } catch { return "フロア地形がわからなくなった。"; } }
            }

            /// <summary>
            /// Two slots: name and amount. string.Format(SkillHpUpFormat, "X", 25) gives
            /// "XのHPが25回復した。".
            /// </summary>
            public static string SkillHpUpFormat {
                get { try { return Get("DungeonPage.SkillHpUpFormat"); } catch { return "{0}のHPが{1}回復した。"; } }
            }

            public static string SkillLevelDownFormat {
                get { try { return Get("DungeonPage.SkillLevelDownFormat"); } catch { return "{0}のレベルが{1}に下がった！"; } }
            }

            public static string SkillMaxHpUpFormat {
                get { try { return Get("DungeonPage.SkillMaxHpUpFormat"); } catch { return "{0}の\r\n最大HPが{1}上がった。"; } }
            }

            /// <summary>
            /// The enemy form takes only a name, while SkillMaxPowerUpFormat below also takes the
            /// increase in {1}.
            /// </summary>
            public static string SkillMaxPowerUpForEnemyFormat {
                get { try { return Get("DungeonPage.SkillMaxPowerUpForEnemyFormat"); } catch { return "{0}の\r\n攻撃力が上がった。"; } }
            }

            public static string SkillMaxPowerUpFormat {
                get { try { return Get("DungeonPage.SkillMaxPowerUpFormat"); } catch { return "{0}の\r\n力の最大値が{1}上がった。"; } }
            }

            /// <summary>
            /// One slot for the amount. string.Format(SkillMaxSatietyUpFormat, 10) gives
            /// "満腹度の最大値が10上がった。".
            /// </summary>
            public static string SkillMaxSatietyUpFormat {
                get { try { return Get("DungeonPage.SkillMaxSatietyUpFormat"); } catch { return "満腹度の最大値が{0}上がった。"; } }
            }

            /// <summary>
            /// The decrease of 1 is part of the literal text, not a placeholder. A different amount
            /// would need a different term.
            /// </summary>
            public static string SkillMoldyBread {
                get { try { return Get("DungeonPage.SkillMoldyBread"); } catch { return "力が1下がった。"; } }
            }

            /// <summary>
            /// The % after {0} is literal in a composite format string; only a format specifier
            /// inside the braces would scale the value.
            /// string.Format(SkillPercentageDamageInFloorFormat, 25) shows 25%, so the argument is
            /// the whole-number percentage, not 0.25.
            /// </summary>
            public static string SkillPercentageDamageInFloorFormat {
                get { try { return Get("DungeonPage.SkillPercentageDamageInFloorFormat"); } catch { return "フロアのモンスターたちの\r\nHPを{0}%減らした！"; } }
            }

            public static string SkillRecoverPower {
                get { try { return Get("DungeonPage.SkillRecoverPower"); } catch { return "力が回復した。"; } }
            }

            public static string SkillRemoveEquipment {
                get { try { return Get("DungeonPage.SkillRemoveEquipment"); } catch { return "装備品が全てはずれた。"; } }
            }

            public static string SkillRepairEquipmentFormat {
                get { try { return Get("DungeonPage.SkillRepairEquipmentFormat"); } catch { return "{0}の\r\n強化値が回復した。"; } }
            }

            public static string SkillRevealFloorEnemyAll {
                get { try { return Get("DungeonPage.SkillRevealFloorEnemyAll"); } catch { return "モンスターの位置が分かるようになった。"; } }
            }

            public static string SkillRevealFloorItemAll {
                get { try { return Get("DungeonPage.SkillRevealFloorItemAll"); } catch { return "アイテムの位置が分かるようになった。"; } }
            }

            public static string SkillStealGold {
                get { try { return Get("DungeonPage.SkillStealGold"); } catch { return "お金を盗まれた！"; } }
            }

            /// <summary>
            /// Two slots: the one robbed and the item taken. SkillStealGold is the slotless form
            /// for money.
            /// </summary>
            public static string SkillStealItemFormat {
                get { try { return Get("DungeonPage.SkillStealItemFormat"); } catch { return "{0}は\r\n{1}を盗まれた！"; } }
            }

            /// <summary>
            /// string.Format(SkillSwordSlimeFusionFormat, "A", "B") gives "Aは融合して\r\nBになった！".
            /// </summary>
            public static string SkillSwordSlimeFusionFormat {
                get { try { return Get("DungeonPage.SkillSwordSlimeFusionFormat"); } catch { return "{0}は融合して\r\n{1}になった！"; } }
            }

            public static string SkillTextArrowThroughShot {
                get { try { return Get("DungeonPage.SkillTextArrowThroughShot"); } catch { return "貫通効果"; } }
            }

            /// <summary>
            /// One slot for the item. The Shield and Weapon variants after it are fixed sentences
            /// that do not name the item.
            /// </summary>
            public static string SkillUpgradeEquippedItemBaseFormat {
                get { try { return Get("DungeonPage.SkillUpgradeEquippedItemBaseFormat"); } catch { return "{0}は強化された。"; } }
            }

            public static string SkillUpgradeEquippedShield {
                get { try { return Get("DungeonPage.SkillUpgradeEquippedShield"); } catch { return "装備している盾が強化された。"; } }
            }

            public static string SkillUpgradeEquippedWeapon {
                get { try { return Get("DungeonPage.SkillUpgradeEquippedWeapon"); } catch { return "装備している武器が強化された。"; } }
            }

            /// <summary>
            /// The StatusType_* keys fall back to bare state nouns with no slot. They fit the {1}
            /// of ApplyStatusFormat, the {0} of RecoverStatusMessageFormat and the {0} of
            /// Skill_AlreadyInStatus.
            /// </summary>
            public static string StatusType_Blindness {
                get { try { return Get("DungeonPage.StatusType.Blindness"); } catch { return "目つぶし"; } }
            }

            public static string StatusType_Confusion {
                get { try { return Get("DungeonPage.StatusType.Confusion"); } catch { return "混乱"; } }
            }

            public static string StatusType_DeepSleep {
                get { try { return Get("DungeonPage.StatusType.DeepSleep"); } catch { return "睡眠"; } }
            }

            public static string StatusType_DefenseUp {
                get { try { return Get("DungeonPage.StatusType.DefenseUp"); } catch { return "防御アップ"; } }
            }

            public static string StatusType_DoubleSpeed {
                get { try { return Get("DungeonPage.StatusType.DoubleSpeed"); } catch { return "倍速"; } }
            }

            public static string StatusType_Eyewash {
                get { try { return Get("DungeonPage.StatusType.Eyewash"); } catch { return "心眼"; } }
            }

            public static string StatusType_HalfSpeed {
                get { try { return Get("DungeonPage.StatusType.HalfSpeed"); } catch { return "鈍足"; } }
            }

            public static string StatusType_Invincible {
                get { try { return Get("DungeonPage.StatusType.Invincible"); } catch { return "無敵"; } }
            }

            public static string StatusType_Light {
                get { try { return Get("DungeonPage.StatusType.Light"); } catch { return "明かり"; } }
            }

            public static string StatusType_OffenseUp {
                get { try { return Get("DungeonPage.StatusType.OffenseUp"); } catch { return "攻撃アップ"; } }
            }

            public static string StatusType_PersistentPoison {
                get { try { return Get("DungeonPage.StatusType.PersistentPoison"); } catch { return "毒"; } }
            }

            public static string StatusType_Seal {
                get { try { return Get("DungeonPage.StatusType.Seal"); } catch { return "封印"; } }
            }

            public static string StatusType_Stealth {
                get { try { return Get("DungeonPage.StatusType.Stealth"); } catch { return "透明"; } }
            }

            /// <summary>
            /// Two names whose HP values were exchanged, with a line break after the second name.
            /// </summary>
            public static string SwapHpMessageFormat {
                get { try { return Get("DungeonPage.SwapHpMessageFormat"); } catch { return "{0}と{1}の\r\nHPが入れ替わった！"; } }
            }

            /// <summary>
            /// TakeDamegeFrom puts the source in {0} and the amount in {1}. TakeDamegeMessageFormat
            /// below puts the victim in {0} instead. Both take two arguments.
            /// </summary>
            public static string TakeDamegeFromMessageFormat {
                get { try { return Get("DungeonPage.TakeDamegeFromMessageFormat"); } catch { return "{0}から\r\n{1}のダメージを受けた！"; } }
            }

            public static string TakeDamegeMessageFormat {
                get { try { return Get("DungeonPage.TakeDamegeMessageFormat"); } catch { return "{0}は\r\n{1}のダメージを受けた！"; } }
            }

            public static string ThereIsNothingOnYourFeet {
                get { try { return Get("DungeonPage.ThereIsNothingOnYourFeet"); } catch { return "足元には何もありません。"; } }
            }

            public static string UnequipFormat {
                get { try { return Get("DungeonPage.UnequipFormat"); } catch { return "{0}を外した。"; } }
            }

            /// <summary>
            /// One slot for the item name, followed by a CRLF and a fixed refusal.
            /// </summary>
            public static string UpgradeLimitMessageFormat {
                get { try { return Get("DungeonPage.UpgradeLimitMessageFormat"); } catch { return "{0}は\r\nこれ以上、強化できません。"; } }
            }

            /// <summary>
            /// The {0} slot is the item whose effect triggered the automatic return.
            /// </summary>
            public static string UseAutoEscapeItemFormat {
                get { try { return Get("DungeonPage.UseAutoEscapeItemFormat"); } catch { return "{0}の効果で\r\n自動帰還が発動した！"; } }
            }

            /// <summary>
            /// The Use* formats take one item name and differ only in the verb.
            /// string.Format(UseFoodFormat, "X") gives "Xを食べた。", matching the verbs in Common such
            /// as Food and Drink.
            /// </summary>
            public static string UseFoodFormat {
                get { try { return Get("DungeonPage.UseFoodFormat"); } catch { return "{0}を食べた。"; } }
            }

            public static string UseGoldFormat {
                get { try { return Get("DungeonPage.UseGoldFormat"); } catch { return "{0}を使った。"; } }
            }

            public static string UseMagicFormat {
                get { try { return Get("DungeonPage.UseMagicFormat"); } catch { return "{0}を読んだ。"; } }
            }

            public static string UsePotionFormat {
                get { try { return Get("DungeonPage.UsePotionFormat"); } catch { return "{0}を飲んだ。"; } }
            }

            public static string UseWandFormat {
                get { try { return Get("DungeonPage.UseWandFormat"); } catch { return "{0}を振った。"; } }
            }

            public static string WarningHungry {
                get { try { return Get("DungeonPage.WarningHungry"); } catch { return "早くなにか食べないと…"; } }
            }

            /// <summary>
            /// The four YouDo/YouAre messages at the end are fixed sentences with no slot. Each
            /// reports that no suitable item is held or equipped.
            /// </summary>
            public static string YouAreNotEquippedWithArrows {
                get { try { return Get("DungeonPage.YouAreNotEquippedWithArrows"); } catch { return "矢を装備していません。"; } }
            }

            public static string YouDoNotHaveAvailableShuffleItem {
                get { try { return Get("DungeonPage.YouDoNotHaveAvailableShuffleItem"); } catch { return "シャッフル対象のアイテムを所持していません。"; } }
            }

            public static string YouDoNotHaveCursedItem {
                get { try { return Get("DungeonPage.YouDoNotHaveCursedItem"); } catch { return "対象となるアイテムを所持していません。"; } }
            }

            public static string YouDoNotHaveTargetedWand {
                get { try { return Get("DungeonPage.YouDoNotHaveTargetedWand"); } catch { return "対象となる杖を所持していません。"; } }
            }

            public static string YouDoNotHaveUnidentifiedItem {
                get { try { return Get("DungeonPage.YouDoNotHaveUnidentifiedItem"); } catch { return "未鑑定アイテムを所持していません。"; } }
            }
        }

        /// <summary>
        /// Has only a title key.
        /// </summary>
        public static class DungeonSelectionDialog
        {
            public static string Title {
                get { try { return Get("DungeonSelectionDialog.Title"); } catch { return "ダンジョン選択"; } }
            }
        }

        /// <summary>
        /// Setting labels built from a format plus a state suffix.
        /// string.Format(DashSetting_LabelFormat, DashSetting_On) with both fallbacks gives
        /// "ダッシュモード(有効)". The left-hand pair uses "(ON)" and "(OFF)" instead.
        /// </summary>
        public static class DungeonSettingDialog
        {
            public static string DashSetting_LabelFormat {
                get { try { return Get("DungeonSettingDialog.DashSetting.LabelFormat"); } catch { return "ダッシュモード{0}"; } }
            }

            public static string DashSetting_Off {
                get { try { return Get("DungeonSettingDialog.DashSetting.Off"); } catch { return "(無効)"; } }
            }

            public static string DashSetting_On {
                get { try { return Get("DungeonSettingDialog.DashSetting.On"); } catch { return "(有効)"; } }
            }

            public static string LeftHandSetting_LabelFormat {
                get { try { return Get("DungeonSettingDialog.LeftHandSetting.LabelFormat"); } catch { return "左利きモード{0}"; } }
            }

            public static string LeftHandSetting_Off {
                get { try { return Get("DungeonSettingDialog.LeftHandSetting.Off"); } catch { return "(OFF)"; } }
            }

            public static string LeftHandSetting_On {
                get { try { return Get("DungeonSettingDialog.LeftHandSetting.On"); } catch { return "(ON)"; } }
            }

            public static string SoundSetting {
                get { try { return Get("DungeonSettingDialog.SoundSetting"); } catch { return "音量設定"; } }
            }

            public static string Title {
                get { try { return Get("DungeonSettingDialog.Title"); } catch { return "設定"; } }
            }
        }

        /// <summary>
        /// Prompts for the item picker. Each selection purpose has its own key under one title.
        /// </summary>
        public static class DungeonTargetItemSelectionDialog
        {
            public static string IncreaseUsageCountForWand {
                get { try { return Get("DungeonTargetItemSelectionDialog.IncreaseUsageCountForWand"); } catch { return "残り使用回数を増やす杖を選択してください"; } }
            }

            public static string RedrawBonusAbility {
                get { try { return Get("DungeonTargetItemSelectionDialog.RedrawBonusAbility"); } catch { return "シャッフルするアイテムを選択してください"; } }
            }

            public static string RemoveCurse {
                get { try { return Get("DungeonTargetItemSelectionDialog.RemoveCurse"); } catch { return "呪いをとくアイテムを選択してください"; } }
            }

            public static string RepairEquipment {
                get { try { return Get("DungeonTargetItemSelectionDialog.RepairEquipment"); } catch { return "強化値を回復するアイテムを選択してください"; } }
            }

            public static string Title {
                get { try { return Get("DungeonTargetItemSelectionDialog.Title"); } catch { return "アイテム選択"; } }
            }
        }

        /// <summary>
        /// A single checkbox label that turns off later showings of the tips dialog.
        /// </summary>
        public static class DungeonTipsDialog
        {
            public static string Suppression
            {
                get { try { return Get("DungeonTipsDialog.Suppression"); } catch { return "今後このダイアログを表示しない"; } }
            }
        }

        /// <summary>
        /// Label and value pairs. CrystalCounts ends in a full-width colon, and
        /// string.Format(CrystalCountsFormat, 4) gives "4 個". NotDropped is the slotless value for
        /// the no-drop case.
        /// </summary>
        public static class EnemyGalleryDetailDialog
        {
            public static string CrystalCounts {
                get { try { return Get("EnemyGalleryDetailDialog.CrystalCounts"); } catch { return "クリスタルドロップ数："; } }
            }

            public static string CrystalCountsFormat {
                get { try { return Get("EnemyGalleryDetailDialog.CrystalCountsFormat"); } catch { return "{0} 個"; } }
            }

            public static string CrystalDescription {
                get { try { return Get("EnemyGalleryDetailDialog.CrystalDescription"); } catch { return "クリスタル効果："; } }
            }

            public static string KilledCounts {
                get { try { return Get("EnemyGalleryDetailDialog.KilledCounts"); } catch { return "倒した数："; } }
            }

            /// <summary>
            /// string.Format(KilledCountsFormat, 9) gives "9 体". The counter word differs from
            /// CrystalCountsFormat, so the two formats are not interchangeable.
            /// </summary>
            public static string KilledCountsFormat {
                get { try { return Get("EnemyGalleryDetailDialog.KilledCountsFormat"); } catch { return "{0} 体"; } }
            }

            public static string NotDropped {
                get { try { return Get("EnemyGalleryDetailDialog.NotDropped"); } catch { return "ドロップなし"; } }
            }

            public static string Type {
                get { try { return Get("EnemyGalleryDetailDialog.Type"); } catch { return "種別："; } }
            }
        }

        /// <summary>
        /// Enemy category nouns. The fallbacks are the same words that begin the matching
        /// Ability.*Killer and Ability.*Protector fallbacks, such as 竜 for Dragon.
        /// </summary>
        public static class EnemyType
        {
            public static string Beast {
                get { try { return Get("EnemyType.Beast"); } catch { return "獣"; } }
            }

            public static string DemiHuman {
                get { try { return Get("EnemyType.DemiHuman"); } catch { return "人型"; } }
            }

            public static string Devil {
                get { try { return Get("EnemyType.Devil"); } catch { return "魔王"; } }
            }

            public static string Dragon {
                get { try { return Get("EnemyType.Dragon"); } catch { return "竜"; } }
            }

            public static string Inorganic {
                get { try { return Get("EnemyType.Inorganic"); } catch { return "無機物"; } }
            }

            public static string Plant {
                get { try { return Get("EnemyType.Plant"); } catch { return "植物"; } }
            }

            public static string Slime {
                get { try { return Get("EnemyType.Slime"); } catch { return "スライム"; } }
            }
        }

        /// <summary>
        /// Labels ending in a full-width colon. NoTicketsRequired is the slotless value shown when
        /// no ticket count applies.
        /// </summary>
        public static class ExpeditionDetailDialog
        {
            public static string NoTicketsRequired {
                get { try { return Get("ExpeditionDetailDialog.NoTicketsRequired"); } catch { return "不要"; } }
            }

            public static string RequiredTicketCounts {
                get { try { return Get("ExpeditionDetailDialog.RequiredTicketCounts"); } catch { return "必要チケット数："; } }
            }

            public static string RequiredTime {
                get { try { return Get("ExpeditionDetailDialog.RequiredTime"); } catch { return "必要時間："; } }
            }
        }

        /// <summary>
        /// Progress texts. The Complete button label is split over two lines by CRLF.
        /// </summary>
        public static class ExpeditionProgressDialog
        {
            public static string Complete {
                get { try { return Get("ExpeditionProgressDialog.Complete"); } catch { return "ムービーを\r\n見て即完了"; } }
            }

            public static string Description {
                get { try { return Get("ExpeditionProgressDialog.Description"); } catch { return "探索中です"; } }
            }

            /// <summary>
            /// string.Format(RemainderTimeFormat, s) prefixes 残り. A caller could pass text built
            /// from Common.HoursTimeSpanFormat, giving something like "残り01:02:03".
            /// </summary>
            public static string RemainderTimeFormat {
                get { try { return Get("ExpeditionProgressDialog.RemainderTimeFormat"); } catch { return "残り{0}"; } }
            }
        }

        /// <summary>
        /// AcquireItemMessage has a {0} slot despite having no Format suffix.
        /// string.Format(AcquireItemMessage, "X") gives "Xをゲット!!".
        /// </summary>
        public static class ExpeditionResultDialog
        {
            public static string AcquireItemMessage {
                get { try { return Get("ExpeditionResultDialog.AcquireItemMessage"); } catch { return "{0}をゲット!!"; } }
            }

            public static string Title {
                get { try { return Get("ExpeditionResultDialog.Title"); } catch { return "遠征結果"; } }
            }
        }

        /// <summary>
        /// Label and value pairs. string.Format(AvailableCountsFormat, 2) gives "2 回", and
        /// string.Format(TicketCountsFormat, 3) gives "3 枚".
        /// </summary>
        public static class ExpeditionSelectionDialog
        {
            public static string AvailableCounts {
                get { try { return Get("ExpeditionSelectionDialog.AvailableCounts"); } catch { return "本日の即完了可能数："; } }
            }

            public static string AvailableCountsFormat {
                get { try { return Get("ExpeditionSelectionDialog.AvailableCountsFormat"); } catch { return "{0} 回"; } }
            }

            public static string BuyTicket {
                get { try { return Get("ExpeditionSelectionDialog.BuyTicket"); } catch { return "チケット購入"; } }
            }

            public static string TicketCounts {
                get { try { return Get("ExpeditionSelectionDialog.TicketCounts"); } catch { return "チケット所持数："; } }
            }

            public static string TicketCountsFormat {
                get { try { return Get("ExpeditionSelectionDialog.TicketCountsFormat"); } catch { return "{0} 枚"; } }
            }

            public static string Title {
                get { try { return Get("ExpeditionSelectionDialog.Title"); } catch { return "遠征先選択"; } }
            }
        }

        /// <summary>
        /// A single error message shown when the storehouse cannot grow any further.
        /// </summary>
        public static class ExtendStorehouseCapacityDialog
        {
            public static string StorehouseCapacityMaxErrorMessage {
                get { try { return Get("ExtendStorehouseCapacityDialog.StorehouseCapacityMaxErrorMessage"); } catch { return "これ以上拡張できません。"; } }
            }
        }

        /// <summary>
        /// Gallery category names, plus the placeholders shown for entries not yet obtained.
        /// </summary>
        public static class GallerySelectionDialog
        {
            public static string EnemyGallery {
                get { try { return Get("GallerySelectionDialog.EnemyGallery"); } catch { return "モンスター図鑑"; } }
            }

            public static string EquipmentGallery {
                get { try { return Get("GallerySelectionDialog.EquipmentGallery"); } catch { return "装備品図鑑"; } }
            }

            public static string ItemGallery {
                get { try { return Get("GallerySelectionDialog.ItemGallery"); } catch { return "アイテム図鑑"; } }
            }

            public static string UnacquiredEnemy {
                get { try { return Get("GallerySelectionDialog.UnacquiredEnemy"); } catch { return "まだ倒したことのないモンスターです。"; } }
            }

            public static string UnacquiredItem {
                get { try { return Get("GallerySelectionDialog.UnacquiredItem"); } catch { return "未獲得のアイテムです。"; } }
            }
        }

        /// <summary>
        /// Texts for the home inventory screen. BaggageTab and StorehouseTab name the two lists,
        /// and MoveToBaggage and MoveToStorehouse are the transfer buttons.
        /// </summary>
        public static class HomeItemSelectionDialog
        {
            public static string AllSelect {
                get { try { return Get("HomeItemSelectionDialog.AllSelect"); } catch { return "全選択"; } }
            }

            public static string BaggageTab {
                get { try { return Get("HomeItemSelectionDialog.BaggageTab"); } catch { return "手持ち"; } }
            }

            /// <summary>
            /// A two-line yes/no prompt. ExpandStorehouse is the matching button label.
            /// </summary>
            public static string ConfirmStorehouseExtension {
                get { try { return Get("HomeItemSelectionDialog.ConfirmStorehouseExtension"); } catch { return "倉庫の容量を超えています\r\n拡張しますか？"; } }
            }

            public static string ExpandStorehouse {
                get { try { return Get("HomeItemSelectionDialog.ExpandStorehouse"); } catch { return "拡張する"; } }
            }

            public static string ListHeader {
                get { try { return Get("HomeItemSelectionDialog.ListHeader"); } catch { return "売却単価"; } }
            }

            public static string MoveToBaggage { 
                get { try { return Get("HomeItemSelectionDialog.MoveToBaggage"); } catch { return "手持ちへ"; } }
            }

            public static string MoveToStorehouse {
                get { try { return Get("HomeItemSelectionDialog.MoveToStorehouse"); } catch { return "倉庫へ"; } }
            }

            public static string Sort {
                get { try { return Get("HomeItemSelectionDialog.Sort"); } catch { return "整理"; } }
            }

            /// <summary>
            /// Two count labels with no slot: one for held items and one for stored items.
            /// </summary>
            public static string StorageCountOfBaggage {
                get { try { return Get("HomeItemSelectionDialog.StorageCountOfBaggage"); } catch { return "所持数"; } }
            }

            public static string StorageCountOfStorehouse {
                get { try { return Get("HomeItemSelectionDialog.StorageCountOfStorehouse"); } catch { return "格納数"; } }
            }

            public static string StorehouseTab {
                get { try { return Get("HomeItemSelectionDialog.StorehouseTab"); } catch { return "倉庫"; } }
            }

            public static string Title {
                get { try { return Get("HomeItemSelectionDialog.Title"); } catch { return "アイテム"; } }
            }
        }

        /// <summary>
        /// Has only a title key.
        /// </summary>
        public static class HomeItemSellingDialog
        {
            public static string Title {
                get { try { return Get("HomeItemSellingDialog.Title"); } catch { return "売却"; } }
            }
        }

        /// <summary>
        /// Home screen texts. Several messages about expeditions take the expedition name and a
        /// remaining time.
        /// </summary>
        public static class HomePage
        {
            public static string AcquiredBreadFormat {
                get { try { return Get("HomePage.AcquiredBreadFormat"); } catch { return "{0}をもらった。"; } }
            }

            /// <summary>
            /// A four-line message with no slot. It resembles DungeonItemRetrievalDialog.SoldOut
            /// but has its own key and wording.
            /// </summary>
            public static string AdSoldOutCompleteInstantlyFormat {
                get { try { return Get("HomePage.AdSoldOutCompleteInstantlyFormat"); } catch { return "現在視聴可能な動画広告はありません。\r\n動画広告が無くても即完了させて頂いて\r\nおります。\r\nいつもプレイして頂きありがとうございます！"; } }
            }

            public static string Baggages {
                get { try { return Get("HomePage.Baggages"); } catch { return "アイテム"; } }
            }

            public static string ClientTimeIncorrectMessage {
                get { try { return Get("HomePage.ClientTimeIncorrectMessage"); } catch { return "遠征の状態が確認できません\r\n現在時刻の設定を確認ください"; } }
            }

            public static string CompleteInstantlyAvailableLimit {
                get { try { return Get("HomePage.CompleteInstantlyAvailableLimit"); } catch { return "本日の即完了上限に達しています。"; } }
            }

            /// <summary>
            /// Same fallback as Common.ConnectionTimeoutErrorMessage, under a separate key.
            /// </summary>
            public static string ConfirmServerTimeFailedMessage {
                get { try { return Get("HomePage.ConfirmServerTimeFailedMessage"); } catch { return "通信が時間切れになりました"; } }
            }

            public static string CursedItemsCanNotBeEquipped {
                get { try { return Get("HomePage.CursedItemsCanNotBeEquipped"); } catch { return "呪われているアイテムは装備できません"; } }
            }

            /// <summary>
            /// Two slots: a name in corner brackets and, on the next line, the remaining time.
            /// OnExpeditionMessageFormat has the same shape with different wording.
            /// </summary>
            public static string DepartExpeditionMessageFormat {
                get { try { return Get("HomePage.DepartExpeditionMessageFormat"); } catch { return "「{0}」の探索を開始しました\r\n残り{1}"; } }
            }

            public static string Dungeon {
                get { try { return Get("HomePage.Dungeon"); } catch { return "ダンジョン"; } }
            }

            public static string Expedition {
                get { try { return Get("HomePage.Expedition"); } catch { return "遠征"; } }
            }

            public static string ExpeditionFinishedMessageFormat {
                get { try { return Get("HomePage.ExpeditionFinishedMessageFormat"); } catch { return "{0}の探索が終わりました"; } }
            }

            public static string ExpeditionStatusFinished {
                get { try { return Get("HomePage.ExpeditionStatusFinished"); } catch { return "遠征完了"; } }
            }

            public static string ExpeditionStorehouseIsFull {
                get { try { return Get("HomePage.ExpeditionStorehouseIsFull"); } catch { return "倉庫に空きがありません\r\n整理してください"; } }
            }

            public static string Fairy {
                get { try { return Get("HomePage.Fairy"); } catch { return "妖精"; } }
            }

            public static string Gold {
                get { try { return Get("HomePage.Gold"); } catch { return "GOLD"; } }
            }

            /// <summary>
            /// Two counts on separate lines after a blank line. string.Format(LackTicketFormat, 2,
            /// 5) ends with "所持数: 2\r\n必要数: 5".
            /// </summary>
            public static string LackTicketFormat {
                get { try { return Get("HomePage.LackTicketFormat"); } catch { return "遠征チケットが不足しています。\r\n\r\n所持数: {0}\r\n必要数: {1}"; } }
            }

            public static string OnExpeditionMessageFormat {
                get { try { return Get("HomePage.OnExpeditionMessageFormat"); } catch { return "「{0}」を探索中です\r\n残り{1}"; } }
            }

            public static string OptionMenu {
                get { try { return Get("HomePage.OptionMenu"); } catch { return "OPTION"; } }
            }

            public static string Ranking {
                get { try { return Get("HomePage.Ranking"); } catch { return "ランキング"; } }
            }

            public static string Shop {
                get { try { return Get("HomePage.Shop"); } catch { return "道具屋"; } }
            }
        }

        /// <summary>
        /// A single title for the image dialog, with no slot.
        /// </summary>
        public static class ImageDialog
        {
            public static string TitleTrophy {
                get { try { return Get("ImageDialog.TitleTrophy"); } catch { return "ゴールドにゃんこを獲得した！"; } }
            }
        }

        /// <summary>
        /// A single navigation hint.
        /// </summary>
        public static class KeyPad
        {
            public static string NavigationItem {
                get { try { return Get("KeyPad.NavigationItem"); } catch { return "装備可能アイテムあり"; } }
            }
        }

        /// <summary>
        /// Holds one key under the prefix "MainScene.". This nested class is not the
        /// Pages.MainScene that Get reads its manager from.
        /// </summary>
        public static class MainScene
        {
            public static string BackKeyDisabled {
                get { try { return Get("MainScene.BackKeyDisabled"); } catch { return "バックキーは現在利用できません"; } }
            }
        }

        /// <summary>
        /// A title and one tab label.
        /// </summary>
        public static class MemoriesDialog
        {
            public static string BattleRecord {
                get { try { return Get("MemoriesDialog.BattleRecord"); } catch { return "戦歴"; } }
            }

            public static string Title {
                get { try { return Get("MemoriesDialog.Title"); } catch { return "冒険の記録"; } }
            }
        }
        
        /// <summary>
        /// A single button label.
        /// </summary>
        public static class OneTimeGiftItemDialog 
        {
            public static string Receive {
                get { try { return Get("OneTimeGiftItemDialog.Receive"); } catch { return "受け取る"; } }
            }
        }

        /// <summary>
        /// Option menu texts. Since nothing here caches, reading these properties after the
        /// manager's language changes returns the new terms.
        /// </summary>
        public static class OptionMenuDialog
        {
            /// <summary>
            /// One slot, in parentheses, for the current language.
            /// string.Format(ChangeLanguageSettingFormat, "X") gives "言語切り替え (X)".
            /// </summary>
            public static string ChangeLanguageSettingFormat {
                get { try { return Get("OptionMenuDialog.ChangeLanguageSettingFormat"); } catch { return "言語切り替え ({0})"; } }
            }

            /// <summary>
            /// The language name goes in {0}. The second line says the game returns to the title
            /// after the switch.
            /// </summary>
            public static string ConfirmChangeLanguageMessageFormat {
                get { try { return Get("OptionMenuDialog.ConfirmChangeLanguageMessageFormat"); } catch { return "言語を {0} に切り替えます。\r\n切り替え後はタイトルに戻ります。よろしいですか？"; } }
            }

            public static string Credit {
                get { try { return Get("OptionMenuDialog.Credit"); } catch { return "クレジット"; } }
            }

            public static string Everyplay {
                get { try { return Get("OptionMenuDialog.Everyplay"); } catch { return "EVERYPLAY"; } }
            }

            public static string HowToPlay {
                get { try { return Get("OptionMenuDialog.HowToPlay"); } catch { return "ゲームガイド"; } }
            }

            public static string PlayEnding {
                get { try { return Get("OptionMenuDialog.PlayEnding"); } catch { return "エンディング再生"; } }
            }

            public static string PlayOpening {
                get { try { return Get("OptionMenuDialog.PlayOpening"); } catch { return "オープニング再生"; } }
            }

            /// <summary>
            /// The parenthesized slot fits a state word. With Common.On's fallback, string.Format
            /// gives "Push通知する (ON)". SignInSettingFormat has the same shape.
            /// </summary>
            public static string PushNotificationSettingFormat {
                get { try { return Get("OptionMenuDialog.PushNotificationSettingFormat"); } catch { return "Push通知する ({0})"; } }
            }

            public static string SignInFailedErrorMessage {
                get { try { return Get("OptionMenuDialog.SignInFailedErrorMessage"); } catch { return "サインインに失敗しました"; } }
            }

            public static string SignInSettingFormat {
                get { try { return Get("OptionMenuDialog.SignInSettingFormat"); } catch { return "サインインする ({0})"; } }
            }

            public static string SupportMenu {
                get { try { return Get("OptionMenuDialog.SupportMenu"); } catch { return "お問い合わせ"; } }
            }

            public static string Title {
                get { try { return Get("OptionMenuDialog.Title"); } catch { return "オプション"; } }
            }

            public static string VolumeSettings {
                get { try { return Get("OptionMenuDialog.VolumeSettings"); } catch { return "音量設定"; } }
            }
        }

        /// <summary>
        /// Two labels for the play record screen.
        /// </summary>
        public static class PlayRecordDialog
        {
            public static string GalleryProgressLabel {
                get { try { return Get("PlayRecordDialog.GalleryProgressLabel"); } catch { return "図鑑の進捗"; } }
            }

            public static string TotalPlayTimeLabel {
                get { try { return Get("PlayRecordDialog.TotalPlayTimeLabel"); } catch { return "ダンジョンを遊んだ時間"; } }
            }
        }

        public static class PlayRecordGalleryRewardContent
        {
            /// <summary>
            /// string.Format(AchievementCountFormat, 42) gives "登録数 42".
            /// </summary>
            public static string AchievementCountFormat {
                get { try { return Get("PlayRecordGalleryRewardContent.AchievementCountFormat"); } catch { return "登録数 {0}"; } }
            }
        }

        /// <summary>
        /// Purchase prompts, results and error texts. Formats whose {0} follows a CRLF put a detail
        /// string on its own line.
        /// </summary>
        public static class PurchaseDialog
        {
            public static string BuyGoldButtonLabel {
                get { try { return Get("PurchaseDialog.BuyGoldButtonLabel"); } catch { return "購入"; } }
            }

            /// <summary>
            /// Two slots: the price, then the player's current gold after a blank line.
            /// string.Format(BuyGoldMessageFormat, 500, 1200) ends with "所持:1200G".
            /// </summary>
            public static string BuyGoldMessageFormat {
                get { try { return Get("PurchaseDialog.BuyGoldMessageFormat"); } catch { return "{0}ゴールドで購入します\r\nよろしいですか？\r\n\r\n所持:{1}G"; } }
            }

            public static string BuyIAP {
                get { try { return Get("PurchaseDialog.BuyIAP"); } catch { return "ストアで購入"; } }
            }

            public static string BuyIAPButtonLabel {
                get { try { return Get("PurchaseDialog.BuyIAPButtonLabel"); } catch { return "購入"; } }
            }

            /// <summary>
            /// The Completed* formats each take one name. Character, dungeon and expedition share a
            /// fallback, but their keys are separate.
            /// </summary>
            public static string CompletedPurchaseAddesMessageFormat {
                get { try { return Get("PurchaseDialog.CompletedPurchaseAddesMessageFormat"); } catch { return "{0}が追加されました"; } }
            }

            public static string CompletedPurchaseCharacterMessageFormat {
                get { try { return Get("PurchaseDialog.CompletedPurchaseCharacterMessageFormat"); } catch { return "{0}が解放されました！"; } }
            }

            public static string CompletedPurchaseDungeonMessageFormat {
                get { try { return Get("PurchaseDialog.CompletedPurchaseDungeonMessageFormat"); } catch { return "{0}が解放されました！"; } }
            }

            /// <summary>
            /// {0} is followed directly by されました, so it expects an action noun rather than an item
            /// name.
            /// </summary>
            public static string CompletedPurchaseExpandMessageFormat {
                get { try { return Get("PurchaseDialog.CompletedPurchaseExpandMessageFormat"); } catch { return "{0}されました！"; } }
            }

            public static string CompletedPurchaseExpeditionMessageFormat {
                get { try { return Get("PurchaseDialog.CompletedPurchaseExpeditionMessageFormat"); } catch { return "{0}が解放されました！"; } }
            }

            /// <summary>
            /// The ConfirmPurchase* formats take one name and end with a second-line yes/no
            /// question. ConfirmPurchaseHideAdBannerFormat spreads its question over three lines.
            /// </summary>
            public static string ConfirmPurchaseCharacterMessageFormat {
                get { try { return Get("PurchaseDialog.ConfirmPurchaseCharacterMessageFormat"); } catch { return "{0}を購入して解放します\r\nよろしいですか？"; } }
            }

            public static string ConfirmPurchaseDungeonMessageFormat {
                get { try { return Get("PurchaseDialog.ConfirmPurchaseDungeonMessageFormat"); } catch { return "{0}を購入して解放します\r\nよろしいですか？"; } }
            }

            public static string ConfirmPurchaseExpandMessageFormat {
                get { try { return Get("PurchaseDialog.ConfirmPurchaseExpandMessageFormat"); } catch { return "{0}を購入します\r\nよろしいですか？"; } }
            }

            public static string ConfirmPurchaseExpeditionMessageFormat {
                get { try { return Get("PurchaseDialog.ConfirmPurchaseExpeditionMessageFormat"); } catch { return "{0}を購入して解放します\r\nよろしいですか？"; } }
            }

            public static string ConfirmPurchaseHideAdBannerFormat {
                get { try { return Get("PurchaseDialog.ConfirmPurchaseHideAdBannerFormat"); } catch { return "{0}を購入して\r\n広告バナーを削除します\r\nよろしいですか？"; } }
            }

            public static string ExistingPurchasePendingMessage {
                get { try { return Get("PurchaseDialog.ExistingPurchasePendingMessage"); } catch { return "新たに購入をリクエストしましたが、すでに購入処理中でした"; } }
            }

            /// <summary>
            /// The key repeats the property's spelling, Inirialized. A table entry under any other
            /// spelling is not found, and the lookup then either throws and falls back here or
            /// returns whatever GetTerm gives.
            /// </summary>
            public static string InAppPurchaseNotInirializedErrorMessage {
                get { try { return Get("PurchaseDialog.InAppPurchaseNotInirializedErrorMessage"); } catch { return "IAPの初期化がされていません"; } }
            }

            public static string PaymentDeclinedMessage {
                get { try { return Get("PurchaseDialog.PaymentDeclinedMessage"); } catch { return "支払いに問題がありました"; } }
            }

            /// <summary>
            /// The {0} detail is on the third line, after two fixed lines.
            /// </summary>
            public static string ProductNotFoundErrorMessageFormat {
                get { try { return Get("PurchaseDialog.ProductNotFoundErrorMessageFormat"); } catch { return "商品の購入に失敗しました\r\n商品が見つかりません\r\n{0}"; } }
            }

            public static string ProductNotSaleErrorMessageFormat {
                get { try { return Get("PurchaseDialog.ProductNotSaleErrorMessageFormat"); } catch { return "指定の商品は販売されていません\r\n{0}"; } }
            }

            public static string ProductUnavailableMessage {
                get { try { return Get("PurchaseDialog.ProductUnavailableMessage"); } catch { return "ストアで購入できる商品ではありません"; } }
            }

            public static string PurchasedProductNotFoundErrorMessageFormat {
                get { try { return Get("PurchaseDialog.PurchasedProductNotFoundErrorMessageFormat"); } catch { return "購入商品の特定に失敗しました\r\n{0}"; } }
            }

            public static string PurchasingUnavailableMessage {
                get { try { return Get("PurchaseDialog.PurchasingUnavailableMessage"); } catch { return "システムの購入機能が利用できません"; } }
            }

            /// <summary>
            /// A fixed message with no slot for the receipt details.
            /// </summary>
            public static string SignatureInvalidMessage {
                get { try { return Get("PurchaseDialog.SignatureInvalidMessage"); } catch { return "課金レシートのシグネチャ検証に失敗しました"; } }
            }

            public static string UnexpectedPurchaseErrorMessageFormat {
                get { try { return Get("PurchaseDialog.UnexpectedPurchaseErrorMessageFormat"); } catch { return "購入処理に失敗しました\r\n{0}"; } }
            }

            public static string UnknownPurchaseErrorMessage {
                get { try { return Get("PurchaseDialog.UnknownPurchaseErrorMessage"); } catch { return "商品の購入に失敗しました"; } }
            }

            public static string UserCancelledMessage {
                get { try { return Get("PurchaseDialog.UserCancelledMessage"); } catch { return "購入がキャンセルされました"; } }
            }

            /// <summary>
            /// One slot inside 「」. string.Format(WarningAboutConsumableFormat, "X") quotes X in the
            /// uninstall warning.
            /// </summary>
            public static string WarningAboutConsumableFormat {
                get { try { return Get("PurchaseDialog.WarningAboutConsumableFormat"); } catch { return "※「{0}」はアプリをアンインストールすると消失しますのでご注意ください。"; } }
            }
        }

        /// <summary>
        /// string.Format(FloorNumberFormat, 3) gives "フロア3".
        /// </summary>
        public static class PuzzleFloorSelectionContent
        {
            public static string FloorNumberFormat {
                get { try { return Get("PuzzleFloorSelectionContent.FloorNumberFormat"); } catch { return "フロア{0}"; } }
            }
        }

        /// <summary>
        /// StartConfirmationFormat takes the floor number in {0} and asks on a second line.
        /// string.Format with 3 starts with "フロア3からスタートします。".
        /// </summary>
        public static class PuzzleFloorSelectionDialog
        {
            public static string Locked {
                get { try { return Get("PuzzleFloorSelectionDialog.Locked"); } catch { return "未開放のフロアです。"; } }
            }

            public static string StartConfirmationFormat {
                get { try { return Get("PuzzleFloorSelectionDialog.StartConfirmationFormat"); } catch { return "フロア{0}からスタートします。\r\nよろしいですか？"; } }
            }

            public static string Title {
                get { try { return Get("PuzzleFloorSelectionDialog.Title"); } catch { return "フロア選択"; } }
            }
        }

        /// <summary>
        /// Ranking selection texts. The Leaderbord key is spelled exactly as the property.
        /// </summary>
        public static class RankingSelectionDialog
        {
            public static string Achievement {
                get { try { return Get("RankingSelectionDialog.Achievement"); } catch { return "実績"; } }
            }

            public static string Empty {
                get { try { return Get("RankingSelectionDialog.Empty"); } catch { return "ランキングデータはありません"; } }
            }

            public static string Leaderbord {
                get { try { return Get("RankingSelectionDialog.Leaderbord"); } catch { return "リーダーボード"; } }
            }

            public static string Title {
                get { try { return Get("RankingSelectionDialog.Title"); } catch { return "ランキング選択"; } }
            }
        }

        /// <summary>
        /// SubText falls back to an English parenthetical, so the language dialog stays readable
        /// before any language is chosen.
        /// </summary>
        public static class SelectLanguageDialog
        {
            public static string SubText {
                get { try { return Get("SelectLanguageDialog.SubText"); } catch { return "(Language Settings)"; } }
            }

            public static string Title {
                get { try { return Get("SelectLanguageDialog.Title"); } catch { return "言語設定"; } }
            }
        }

        /// <summary>
        /// A single tag label whose fallback reads as a one-time limit.
        /// </summary>
        public static class ShopContent
        {
            public static string Limited {
                get { try { return Get("ShopContent.Limited"); } catch { return "1回限定"; } }
            }
        }

        /// <summary>
        /// Shop texts. BuyMessageForJustOnceItemFormat adds a sold-out note after a blank line,
        /// while BuyMessageFormat has the name only.
        /// </summary>
        public static class ShopDialog
        {
            public static string BaggageIsFull {
                get { try { return Get("ShopDialog.BaggageIsFull"); } catch { return "所持アイテムがいっぱいです\r\n整理してください"; } }
            }

            public static string BuyMessageForJustOnceItemFormat {
                get { try { return Get("ShopDialog.BuyMessageForJustOnceItemFormat"); } catch { return "{0}を購入しました！\r\n\r\nこの商品は売り切れました"; } }
            }

            public static string BuyMessageFormat {
                get { try { return Get("ShopDialog.BuyMessageFormat"); } catch { return "{0}を購入しました！"; } }
            }

            public static string ListIsEmpty {
                get { try { return Get("ShopDialog.ListIsEmpty"); } catch { return "販売中の商品はありません"; } }
            }

            public static string Sell {
                get { try { return Get("ShopDialog.Sell"); } catch { return "アイテム売却"; } }
            }

            public static string SortItems {
                get { try { return Get("ShopDialog.SortItems"); } catch { return "整理する"; } }
            }

            public static string Title {
                get { try { return Get("ShopDialog.Title"); } catch { return "道具屋"; } }
            }
        }

        /// <summary>
        /// Two labels for the shop purchase dialog.
        /// </summary>
        public static class ShopPurchaseDialog
        {
            public static string Gold {
                get { try { return Get("ShopPurchaseDialog.Gold"); } catch { return "所持ゴールド"; } }
            }

            public static string Purchase {
                get { try { return Get("ShopPurchaseDialog.Purchase"); } catch { return "購入"; } }
            }
        }

        /// <summary>
        /// Messages for crystal skills. The dot segments in keys such as
        /// "SkillCrystal.BreakTrap.NoTrap" map to underscores in the property names.
        /// </summary>
        public static class SkillCrystal
        {
            /// <summary>
            /// The three BreakTrap keys cover all traps broken, none present, or some broken. None
            /// takes a slot.
            /// </summary>
            public static string BreakTrap_AllTrapsBroken {
                get { try { return Get("SkillCrystal.BreakTrap.AllTrapsBroken"); } catch { return "フロア内の全てのワナが\r\n壊れてなくなった！"; } }
            }

            public static string BreakTrap_NoTrap {
                get { try { return Get("SkillCrystal.BreakTrap.NoTrap"); } catch { return "このフロアにはワナがなかった。"; } }
            }

            public static string BreakTrap_SomeTrapsBroken {
                get { try { return Get("SkillCrystal.BreakTrap.SomeTrapsBroken"); } catch { return "フロア内のいくつかのワナが\r\n壊れてなくなった！"; } }
            }

            public static string ExpBonus_AlreadyExpBonusStatusFormat {
                get { try { return Get("SkillCrystal.ExpBonus.AlreadyExpBonusStatusFormat"); } catch { return "{0}は\r\nすでに獲得経験値アップ状態だった。"; } }
            }

            /// <summary>
            /// Two slots; the % after {1} is literal. string.Format(ExpBonus_ApplyFormat, "X", 20)
            /// gives "Xは\r\n獲得経験値が20%アップした！". The argument is the whole-number percentage.
            /// </summary>
            public static string ExpBonus_ApplyFormat {
                get { try { return Get("SkillCrystal.ExpBonus.ApplyFormat"); } catch { return "{0}は\r\n獲得経験値が{1}%アップした！"; } }
            }

            /// <summary>
            /// Two slots: the wand name and the number of added uses. string.Format with "X", 2
            /// gives "Xの\r\n残り使用回数が2増えた。".
            /// </summary>
            public static string IncreaseUsageCountForWandFormat {
                get { try { return Get("SkillCrystal.IncreaseUsageCountForWandFormat"); } catch { return "{0}の\r\n残り使用回数が{1}増えた。"; } }
            }

            /// <summary>
            /// Same fallback as DungeonPage.OverlappedEffectMessage, and NotEquipped below matches
            /// DungeonPage.NotEquippedShieldMessage, but all four are separate keys.
            /// </summary>
            public static string NoEffectDowngradeEquippedShield_AlreadyAttached {
                get { try { return Get("SkillCrystal.NoEffectDowngradeEquippedShield.AlreadyAttached"); } catch { return "既に同じ効果が付いています。"; } }
            }

            public static string NoEffectDowngradeEquippedShield_NotEquipped {
                get { try { return Get("SkillCrystal.NoEffectDowngradeEquippedShield.NotEquipped"); } catch { return "盾を装備していません。"; } }
            }

            public static string NoEffectDowngradeEquippedShieldFormat {
                get { try { return Get("SkillCrystal.NoEffectDowngradeEquippedShieldFormat"); } catch { return "{0}に\r\n{1}の効果が付与された。"; } }
            }

            public static string RedrawBonusAbility_GreatSuccess {
                get { try { return Get("SkillCrystal.RedrawBonusAbility.GreatSuccess"); } catch { return "大成功！！"; } }
            }

            /// <summary>
            /// Three slots, with {0} and {1} adjacent and no separator.
            /// string.Format(RedrawBonusAbilityFormat, "A", "B", "C") gives "ABにCの効果が付いた。". Any
            /// spacing between the first two must come from the arguments themselves.
            /// </summary>
            public static string RedrawBonusAbilityFormat {
                get { try { return Get("SkillCrystal.RedrawBonusAbilityFormat"); } catch { return "{0}{1}に{2}の効果が付いた。"; } }
            }

            public static string StealItemAndWarp_ItemsFull {
                get { try { return Get("SkillCrystal.StealItemAndWarp.ItemsFull"); } catch { return "アイテムがいっぱいで盗めなかった。"; } }
            }

            public static string StealItemAndWarp_NotHaveAnythingFormat {
                get { try { return Get("SkillCrystal.StealItemAndWarp.NotHaveAnythingFormat"); } catch { return "{0}は\r\n何も持っていなかった。"; } }
            }

            /// <summary>
            /// Two slots: the one stolen from, and the item. ItemsFull and NotHaveAnythingFormat
            /// are the failure outcomes.
            /// </summary>
            public static string StealItemAndWarp_StoleFormat {
                get { try { return Get("SkillCrystal.StealItemAndWarp.StoleFormat"); } catch { return "{0}から\r\n{1}を盗んだ！"; } }
            }
        }

        /// <summary>
        /// Same fallback as OptionMenuDialog.SignInFailedErrorMessage, under a separate key.
        /// </summary>
        public static class SocialController
        {
            public static string FailedAuthenticate {
                get { try { return Get("SocialController.FailedAuthenticate"); } catch { return "サインインに失敗しました"; } }
            }
        }

        /// <summary>
        /// Volume labels. BackgroundMusic, SoundEffect and Voice fall back to Latin text.
        /// </summary>
        public static class SoundSettingDialog
        {
            public static string BackgroundMusic {
                get { try { return Get("SoundSettingDialog.BackgroundMusic"); } catch { return "BGM"; } }
            }

            public static string SoundEffect {
                get { try { return Get("SoundSettingDialog.SoundEffect"); } catch { return "SE"; } }
            }

            public static string Title {
                get { try { return Get("SoundSettingDialog.Title"); } catch { return "音量設定"; } }
            }

            public static string Voice {
                get { try { return Get("SoundSettingDialog.Voice"); } catch { return "Voice"; } }
            }
        }

        /// <summary>
        /// Title screen texts, including the messages shown when saved interruption data is deleted
        /// or discarded.
        /// </summary>
        public static class StartupTitlePage
        {
            public static string Announce {
                get { try { return Get("StartupTitlePage.Announce"); } catch { return "お知らせ"; } }
            }

            public static string ClearCache {
                get { try { return Get("StartupTitlePage.ClearCache"); } catch { return "キャッシュクリア"; } }
            }

            public static string ClearCacheDescription {
                get { try { return Get("StartupTitlePage.ClearCacheDescription"); } catch { return "キャッシュを削除しました。"; } }
            }

            public static string ConfirmContinueMessage {
                get { try { return Get("StartupTitlePage.ConfirmContinueMessage"); } catch { return "中断データが存在します\r\nつづきからプレイしますか？"; } }
            }

            public static string DeletedSaveDataMessage {
                get { try { return Get("StartupTitlePage.DeletedSaveDataMessage"); } catch { return "中断データを削除しました"; } }
            }

            public static string DeletedScoreRankingDataMessage {
                get { try { return Get("StartupTitlePage.DeletedScoreRankingDataMessage"); } catch { return "スコアランキングを削除しました"; } }
            }

            public static string SaveDataWasDiscarded {
                get { try { return Get("StartupTitlePage.SaveDataWasDiscarded"); } catch { return "中断データに不整合が生じたため\r\n中断データが破棄されました"; } }
            }

            public static string Start {
                get { try { return Get("StartupTitlePage.Start"); } catch { return "START"; } }
            }

            /// <summary>
            /// Four lines with a blank line before the last. The final line states that held items
            /// are returned.
            /// </summary>
            public static string VersionOfDungeonInterruptionDataIsDifferent {
                get { try { return Get("StartupTitlePage.VersionOfDungeonInterruptionDataIsDifferent"); } catch { return "アプリがバージョンアップしたため\r\n中断データが破棄されました\r\n\r\n手持ちアイテムを全て持ち帰ります"; } }
            }
        }

        /// <summary>
        /// Support contact texts. The mail templates are multi-line bodies, and UserInfoFormat
        /// supplies the device details block.
        /// </summary>
        public static class SupportMenuDialog
        {
            public static string Faq {
                get { try { return Get("SupportMenuDialog.Faq"); } catch { return "よくある質問"; } }
            }

            public static string GameRelatedProblemButtonLabel {
                get { try { return Get("SupportMenuDialog.GameRelatedProblemButtonLabel"); } catch { return "ゲームに関する不具合"; } }
            }

            public static string InGamePurchaseRelatedProblemButtonLabel {
                get { try { return Get("SupportMenuDialog.InGamePurchaseRelatedProblemButtonLabel"); } catch { return "ゲーム内課金に関する不具合"; } }
            }

            /// <summary>
            /// This fallback breaks its line with a bare \n, while the other multi-line fallbacks
            /// in this file use \r\n.
            /// </summary>
            public static string MailTemplate1 {
                get { try { return Get("SupportMenuDialog.MailTemplate1"); } catch { return "■ご記入下さい\n →"; } }
            }

            public static string MailTemplate2 {
                get { try { return Get("SupportMenuDialog.MailTemplate2"); } catch { return "■下記をご記入下さい。\r\n-------------------------\r\n・ダンジョン名・遠征名\r\n（必要に応じてご記入下さい）\r\n・問題の発生日時(・月・日 ・時・分頃 等)\r\n・発生した事象の詳細(リプレイが再生されない等)\r\n・使用したキャラクター名等\r\n・操作の手順\r\n・エラーメッセージが発生した場合のみご記入"; } }
            }

            /// <summary>
            /// Same fallback as MailTemplate2, under its own key, so the table can give each
            /// support category a different template.
            /// </summary>
            public static string MailTemplate3 {
                get { try { return Get("SupportMenuDialog.MailTemplate3"); } catch { return "■下記をご記入下さい。\r\n-------------------------\r\n・ダンジョン名・遠征名\r\n（必要に応じてご記入下さい）\r\n・問題の発生日時(・月・日 ・時・分頃 等)\r\n・発生した事象の詳細(リプレイが再生されない等)\r\n・使用したキャラクター名等\r\n・操作の手順\r\n・エラーメッセージが発生した場合のみご記入"; } }
            }
                    
            public static string OpinionAndRequestButtonLabel {
                get { try { return Get("SupportMenuDialog.OpinionAndRequestButtonLabel"); } catch { return "ご意見・ご要望"; } }
            }

            public static string Title {
                get { try { return Get("SupportMenuDialog.Title"); } catch { return "お問い合わせ"; } }
            }

            /// <summary>
            /// Five slots, {0} to {4}, each inside 【】 on its own line. string.Format needs at least
            /// five arguments here, or it throws FormatException.
            /// </summary>
            public static string UserInfoFormat {
                get { try { return Get("SupportMenuDialog.UserInfoFormat"); } catch { return "--------以下編集不要--------\r\nアプリ名【{0}】\r\nアプリVer【{1}】\r\nリソースver【{2}】\r\n機種【{3}】\r\nOS【{4}】"; } }
            }
        }

        /// <summary>
        /// Ticket shop texts. TicketPurchaseUpperLimit is a fixed sentence with no count in it.
        /// </summary>
        public static class TicketShopDialog
        {
            public static string TicketPurchaseUpperLimit {
                get { try { return Get("TicketShopDialog.TicketPurchaseUpperLimit"); } catch { return "チケットの所持上限に達しているので購入できません。"; } }
            }

            public static string Title {
                get { try { return Get("TicketShopDialog.Title"); } catch { return "遠征チケットショップ"; } }
            }
        }
    }
}
