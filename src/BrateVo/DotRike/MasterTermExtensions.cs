/*
 * Extension helpers that turn time spans, timestamps, fractions, unlock conditions, stat
 * comparisons, storage and enemy types, and on/off flags into display text through the
 * TermDefinition strings.
 */
using System;
using WelneLio;
namespace BrateVo.DotRike
{
	public static class TermExtensions
	{
		public static string FormatPast(this TimeSpan ts)
		{
			// Uses the magnitude, so a future span reads like a past one. Only the largest whole
			// unit is shown: 1 day 5 hours gives the days text with 1, and 90 minutes gives the
			// hours text with 1.
			TimeSpan tempTs = new TimeSpan (Math.Abs(ts.Ticks));
			var builder = new System.Text.StringBuilder ();
			if (tempTs.TotalDays >= 1) {
				builder.AppendFormat (TermDefinition.Common.Past_DaysFormat, tempTs.Days);
			} else if (tempTs.TotalHours >= 1) {
				builder.AppendFormat (TermDefinition.Common.Past_HoursFormat, tempTs.Hours);
			} else if (tempTs.TotalMinutes >= 1) {
				builder.AppendFormat (TermDefinition.Common.Past_MinutesFormat, tempTs.Minutes);
			} else {
				builder.AppendFormat (TermDefinition.Common.Past_SecondsFormat, tempTs.Seconds);
			}
			return builder.ToString ();
		}

		public static string FormatDigital(this TimeSpan ts)
		{
			// Hours are not capped at a day: 26 h 5 min 3 s formats as 26, 5, 3 with the hours
			// format.
			if ((int)ts.TotalHours > 0) {
				return string.Format (TermDefinition.Common.HoursTimeSpanFormat, (int)ts.TotalHours, ts.Minutes, ts.Seconds);
			} else {
				return string.Format (TermDefinition.Common.MinutesTimeSpanFormat, ts.Minutes, ts.Seconds);
			}
		}

		public static string Format(this TimeSpan ts)
		{
			// Each field is the span's own component, so 1 day 2 h 0 min 5 s gives 1, 2, 0, 5 with
			// the days format.
			if (ts.TotalDays >= 1) {
				return string.Format (TermDefinition.Common.DaysTimeSpanFormat, ts.Days, ts.Hours, ts.Minutes, ts.Seconds);
			} else if (ts.TotalHours >= 1) {
				return string.Format (TermDefinition.Common.HoursTimeSpanFormat, ts.Hours, ts.Minutes, ts.Seconds);
			} else {
				return string.Format (TermDefinition.Common.MinutesTimeSpanFormat, ts.Minutes, ts.Seconds);
			}
		}

		private static readonly DateTime UNIX_EPOCH = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
		public static long ToUnixTime (this DateTimeOffset dt)
		{
			// The cast truncates toward zero, so 1.9 seconds after the epoch gives 1; times before
			// 1970 give negative values.
			var ts = (dt.UtcDateTime - UNIX_EPOCH).TotalSeconds;
			return (long)ts;
		}

		public static string Format(this WelneLio.Common.Fraction<int> fraction)
		{
			return FormatFraction (fraction.Top, fraction.Bottom);
		}

		/// <summary>
		/// Both numbers pass through ToSeparateString before being joined with a slash.
		/// </summary>
		static string FormatFraction(long top, long bottom)
		{
			return string.Format ("{0}/{1}",
				top.ToSeparateString (),
				bottom.ToSeparateString ());
		}

		public static string Format(this UnlockCondition unlockCondition)
		{
			switch (unlockCondition.Discriminator) {
			case UnlockConditionType.Dungeon:
				var dungeon = (UnlockConditionDungeon)unlockCondition;
				return string.Format (TermDefinition.Common.UnlockConditionDungeonFormat, dungeon.DungeonMaster.DungeonName, dungeon.Count);
			case UnlockConditionType.Expedition:
				var expedition = (UnlockConditionExpedition)unlockCondition;
				return string.Format (TermDefinition.Common.UnlockConditionExpeditionFormat, expedition.ExpeditionMaster.Name, expedition.Count);
			case UnlockConditionType.Paid:
				// A paid unlock shows the gold purchase text when the product has a price,
				// otherwise the in-app purchase text.
				var paid = (UnlockConditionPaid)unlockCondition;
				return paid.ProductMaster.Price.HasValue
					? TermDefinition.Common.UnlockConditionBuyGold
					: TermDefinition.Common.UnlockConditionBuyInApplicationPurchase;
			// Any other condition type gives an empty string.
			default:
				return string.Empty;
			}
		}

		public static string FormatComparisonText(string name, int? val1, int val2, bool isUnidentified)
		{
			// A missing old value counts as 0. A higher new value gets the positive colour, a
			// lower one the negative colour, and an equal one white. For example, ("Atk", null, 5,
			// true) gives "Atk  0  →  5±?" with "5±?" in the positive colour.
			int tempVal1 = val1.HasValue ? val1.Value : 0;

			string color = string.Empty;

			if (val2 > tempVal1) {
				color = ColorConstants.PositiveColor;
			} else if (tempVal1 > val2) {
				color = ColorConstants.NegativeColor;
			} else {
				color = "white";
			}

			string val2String = val2.ToString() + (isUnidentified ? "±?" : string.Empty);

			return string.Format("{0}  {1}  →  {2}", name, tempVal1, val2String.ToRichText(color));
		}

		public static string FormatItemCountFormat(this ItemStorageType type)
		{
			switch (type) {
			case ItemStorageType.Baggage: return TermDefinition.HomeItemSelectionDialog.StorageCountOfBaggage;
			case ItemStorageType.Storehouse: return TermDefinition.HomeItemSelectionDialog.StorageCountOfStorehouse;
			default: return string.Empty;
			}
		}

		public static string Format(this EnemyType type)
		{
			switch (type) {
			case EnemyType.Beast:
				return TermDefinition.EnemyType.Beast;
			case EnemyType.Inorganic:
				return TermDefinition.EnemyType.Inorganic;
			case EnemyType.DemiHuman:
				return TermDefinition.EnemyType.DemiHuman;
			case EnemyType.Dragon:
				return TermDefinition.EnemyType.Dragon;
			case EnemyType.Slime:
				return TermDefinition.EnemyType.Slime;
			case EnemyType.Plant:
				return TermDefinition.EnemyType.Plant;
			case EnemyType.Devil:
				return TermDefinition.EnemyType.Devil;
			// Enemy types not listed above give an empty string.
			default:
				return string.Empty;
			}
		}

		public static string Format(this bool value, string format)
		{
			// The format receives the On or Off term as its only argument.
			return string.Format(format, value ? TermDefinition.Common.On : TermDefinition.Common.Off);
		}
	}
}
