/*
 * Builds display text and a font color for items from their master data: a color chosen from curse
 * and bonus state, an effect text that stacks the master's base ability with an item's bonus
 * ability and any temporary ability, and a comparison text that adds an attack or defense
 * difference against what the holder has equipped. GetComparisonText calls GetEffectiveText, which
 * formats every ability through GetAbilityText and so through AbilityTextFormatter.Format. The
 * Item and ShopMaster overloads feed the same private formatter and differ only in whether an
 * owned item is passed along.
 */
using System.Text;
using WelneLio;

namespace BrateVo.DotRike
{
    /// <summary>
    /// アイテム間共通機能
    /// </summary>
    public static partial class ItemExtensions
    {
        public static string GetFontColor(this Item item)
        {
            // Curse is checked first, so a cursed item that also has a bonus ability still gets
            // the cursed color.
            if (item.IsCursed)
            {
                return ColorConstants.CursedColor;
            }
            else if (item.BonusAbility != null)
            {
                return ColorConstants.BonusAbilityColor;
            }
            else
            {
                return ColorConstants.DefaultColor;
            }
        }

        /// <summary>
        /// アイテム効果テキスト.
        /// アイテム及び一時的なアビリティを追加してアビリティのテキストを取得するメソッド.
        /// </summary>
        public static string GetEffectiveText(this ItemMaster itemMaster, Item item = null, Ability temporaryAbility = null, bool includeAdditionalAbility = true)
        {
            StringBuilder text = new StringBuilder();

            #region アイテムマスタの詳細テキスト
            // アイテムマスターが基本で持っているアビリティの解説
            // アイテムの追加アビリティも含まない
            var abilityText = itemMaster.Ability.GetAbilityText(isDetail: false);
            if (!string.IsNullOrEmpty(abilityText))
            {
                text.AppendLine(abilityText);
            }
            #endregion

            // Bonus and temporary abilities are added only when an item is given; with item null,
            // temporaryAbility is ignored even when supplied.
            if (item != null)
            {
                #region 追加したボーナスアビリティ解説
                if (item.BonusAbility != null && includeAdditionalAbility)
                {
                    var bonusAbilityStatement = item.BonusAbility.Ability.GetAbilityText(isDetail: true);
                    if (!string.IsNullOrEmpty(bonusAbilityStatement))
                    {
                        // Extra abilities are wrapped in the bonus color so they stand apart from
                        // the base text, and each part ends with the line break from AppendLine.
                        text.AppendLine(bonusAbilityStatement.ToRichText(ColorConstants.BonusAbilityColor));
                    }
                }
                #endregion

                #region 一時的に混ぜたアビリティ（ソウルアビリティ等）
                if (temporaryAbility != null && includeAdditionalAbility)
                {
                    var temporaryAbilityText = temporaryAbility.GetAbilityText(isDetail: true);
                    if (!string.IsNullOrEmpty(temporaryAbilityText))
                    {
                        text.AppendLine(temporaryAbilityText.ToRichText(ColorConstants.BonusAbilityColor));
                    }
                }
                #endregion
            }

            return text.ToString();
        }

        public static string GetComparisonText(this Item item, Game.Children.ItemModel model)
        {
            // Passing the item lets its bonus ability appear in the text, unlike the shop
            // overload.
            return GetComparisonText(item.Offense, item.Defense, item.ItemMaster, item, model);
        }

        public static string GetComparisonText(this ShopMaster shopMaster, Game.Children.ItemModel model)
        {
            // A shop entry has no owned item, so only the master's base ability is shown.
            return GetComparisonText(shopMaster.Offense, shopMaster.Defense, shopMaster.Item.ItemMaster, null, model);
        }

        /// <summary>
        /// アビリティ効果と攻撃力による能力差分テキストのフォーマット
        /// </summary>
        /// <param name="offense">攻撃</param>
        /// <param name="defense">防御</param>
        /// <param name="master">マスタ</param>
        /// <param name="item">装備武器（nullOK）</param>
        /// <param name="model">装備者（現装備品で）</param>
        static string GetComparisonText(int? offense, int? defense, ItemMaster master, Item item, Game.Children.ItemModel model)
        {
            StringBuilder text = new StringBuilder();

            // Outer line breaks are trimmed so the ability block and the comparison line are
            // joined by a single break.
            var abilityText = master.GetEffectiveText(item).Trim(new char[] { '\r', '\n' });
            text.AppendLine(abilityText);

            // Offense wins when both values are set; with neither set, only the ability text is
            // returned.
            if (offense.HasValue)
            {
                // The baseline is the holder's current weapon, or 0 with nothing equipped, so a
                // first weapon shows its full attack as a gain from 0.
                var selectedWeaponPower = model.EquippedWeapon != null ? model.EquippedWeapon.Offense : 0;
                text.AppendLine(TermExtensions.FormatComparisonText(TermDefinition.Common.Attack, selectedWeaponPower, (int)offense, false));
            }
            else if (defense.HasValue)
            {
                var selectedShieldPower = model.EquippedShield != null ? model.EquippedShield.Defense : 0;
                text.AppendLine(TermExtensions.FormatComparisonText(TermDefinition.Common.Defence, selectedShieldPower, (int)defense, false));
            }

            // This trim removes the leading break left when the ability text is empty; e.g. an
            // empty ability plus an attack line yields just the attack line.
            return text.ToString().Trim(new char[] { '\r', '\n' });
        }

        /// <summary>
        /// デバッグや成長条件での表記の統一
        /// </summary>
        public static string Debug_GetAbilityText(this Ability ability, bool isDetail)
        {
            if (ability == null)
            {
                return string.Empty;
            }

            // AbilityType.None yields the fixed label "なし" rather than the formatter's output.
            return ability.Id == AbilityType.None ? "なし" : ability.GetAbilityText(isDetail);
        }

        public static string GetAbilityText(this Ability ability, bool isDetail)
        {
            return AbilityTextFormatter.Format(ability, isDetail);
        }
    }
}
