/*
 * Fills the rows of the adventure result dialog from the model's AdventureResult. SetProperty
 * gives each row a term label and a formatted value, and it skips any Text that is not assigned.
 * Counts use comma grouping, time uses the digital format, and an empty item slot shows the None
 * term.
 */
using System;
using BrateVo.DotRike.Dialog;
using WelneLio;

namespace BrateVo.DotRike
{
	/// <summary>
	/// 冒険の結果ダイアログの項目 (レベル・HP・力・経験値・ゴールド・装備・ターン・時間・スコア・開始フロア) を埋める部分です。
	/// ダイアログを出すので IDialogUser です。
	/// </summary>
	public partial class AdventureResultDetailDialogBase : IDialogUser
	{
		/// <summary>冒険の結果をダイアログの各項目に書きます。</summary>
		protected void UpdateAdventureResult(AdventureResultDetailDialogModelBase value)
		{
			var result = value.AdventureResult;

			// A null result description becomes an empty string.
			_descriptionText.text = result.ResultContent ?? string.Empty;

			SetProperty(_level, TermDefinition.AdventureResultDetailDialog.Level, result.Level.ToString());
			SetProperty(_hp, TermDefinition.AdventureResultDetailDialog.HP, result.MaxHp.ToString());
			SetProperty(_power, TermDefinition.AdventureResultDetailDialog.Power,
				string.Format(TermDefinition.AdventureResultDetailDialog.PowerFormat, result.Power, result.MaxPower));
			SetProperty(_exp, TermDefinition.Common.ExperiencePoint, result.Exp.ToSeparateString());
			SetProperty(_gold, TermDefinition.AdventureResultDetailDialog.AcquiredGold, result.Gold.ToSeparateString());
			SetProperty(_weapon, TermDefinition.AdventureResultDetailDialog.Weapon, GetItemName(result.Weapon));
			SetProperty(_shield, TermDefinition.AdventureResultDetailDialog.Shield, GetItemName(result.Shield));
			SetProperty(_accessory, TermDefinition.AdventureResultDetailDialog.Accessory, GetItemName(result.Accessory));
			SetProperty(_turn, TermDefinition.Common.NumberOfTurns, result.ElapsedTurns.ToSeparateString());
			// ElapsedSeconds is turned into a TimeSpan and written with FormatDigital.
			SetProperty(_time, TermDefinition.Common.ElapsedTime, TimeSpan.FromSeconds(result.ElapsedSeconds).FormatDigital());
			SetProperty(_score, TermDefinition.Common.Score, result.Score.ToSeparateString());
			// Example: StartFloor 3 gives "3F".
			SetProperty(_floor, TermDefinition.AdventureResultDetailDialog.StartFloor, value.StartFloor + "F");
		}

		static string GetItemName(RewardItem item)
		{
			// A null item and an item with ItemMasterId 0 are both treated as an empty slot.
			return item == null || item.ItemMasterId == 0 ? TermDefinition.Common.None : item.GetDisplayName();
		}

		/// <summary>
		/// Label or Value may be unassigned, so each is set only if present.
		/// </summary>
		static void SetProperty(ResultProperty property, string label, string value)
		{
			if (property.Label != null)
			{
				property.Label.text = label;
			}
			if (property.Value != null)
			{
				property.Value.text = value;
			}
		}
	}
}
