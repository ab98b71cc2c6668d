/*
 * Builds the display text for an ability. GetName maps the AbilityType to its TermDefinition
 * string and reports how the value should be shown. Format returns just the name, or in detail
 * mode adds the value. A null ability, or one whose Id is None, gives an empty string.
 */
using System;

namespace BrateVo.DotRike
{
	/// <summary>
	/// 特性 (アビリティ) の表示名。詳しい表示では効果量も付けます (攻撃力・防御力は「+n」、割合の特性は「n%」)。
	/// </summary>
	public static class AbilityTextFormatter
	{
		/// <summary>
		/// Controls how Format writes Ability.Value after the name.
		/// </summary>
		enum ValueKind
		{
			/// <summary>あるかないかだけの特性 (値を出さない)。</summary>
			None,
			/// <summary>加える値 (+n)。</summary>
			Plus,
			/// <summary>割合・確率 (n%)。</summary>
			Percent,
		}

		public static string Format(Ability ability, bool isDetail)
		{
			if (ability == null || ability.Id == AbilityType.None)
			{
				return string.Empty;
			}

			ValueKind kind;
			// The kind is only used when isDetail is true.
			var name = GetName(ability.Id, out kind);
			if (!isDetail)
			{
				return name;
			}
			switch (kind)
			{
				case ValueKind.Plus:
					// Example: a Plus ability with Value 5 gives the name followed directly by
					// "+5".
					return string.Format("{0}+{1}", name, ability.Value);
				case ValueKind.Percent:
					// There is a space between the name and the value, as in "name 10%".
					return string.Format("{0} {1}%", name, ability.Value);
				default:
					return name;
			}
		}

		static string GetName(AbilityType type, out ValueKind kind)
		{
			// Percent is the default for every case in the first switch.
			kind = ValueKind.Percent;
			switch (type)
			{
				case AbilityType.BeastKiller: return TermDefinition.Ability.BeastKiller;
				case AbilityType.BeastProtector: return TermDefinition.Ability.BeastProtector;
				case AbilityType.InorganicKiller: return TermDefinition.Ability.InorganicKiller;
				case AbilityType.InorganicProtector: return TermDefinition.Ability.InorganicProtector;
				case AbilityType.DemiHumanKiller: return TermDefinition.Ability.DemiHumanKiller;
				case AbilityType.DemiHumanProtector: return TermDefinition.Ability.DemiHumanProtector;
				case AbilityType.DragonKiller: return TermDefinition.Ability.DragonKiller;
				case AbilityType.DragonProtector: return TermDefinition.Ability.DragonProtector;
				case AbilityType.SlimeKiller: return TermDefinition.Ability.SlimeKiller;
				case AbilityType.SlimeProtector: return TermDefinition.Ability.SlimeProtector;
				case AbilityType.PlantKiller: return TermDefinition.Ability.PlantKiller;
				case AbilityType.PlantProtector: return TermDefinition.Ability.PlantProtector;
				case AbilityType.DevilKiller: return TermDefinition.Ability.DevilKiller;
				case AbilityType.DevilProtector: return TermDefinition.Ability.DevilProtector;

				// Both types share the OffenseUp name, so their text differs only in the value.
				case AbilityType.PlusAttack:
				case AbilityType.AttackStatusUp:
					kind = ValueKind.Plus;
					return TermDefinition.Ability.OffenseUp;
				case AbilityType.PlusDefence:
					kind = ValueKind.Plus;
					return TermDefinition.Ability.DefenseUp;

				// All three resistances show the same DowngradeResistance name.
				case AbilityType.FireResist:
				case AbilityType.LightResist:
				case AbilityType.ShieldCorrosionResist:
					return TermDefinition.Ability.DowngradeResistance;
				case AbilityType.SatietyDecreasePreventRate:
					return TermDefinition.Ability.SatietySpeedDown;
				case AbilityType.FireReduction:
					return TermDefinition.Ability.FireReduction;
				case AbilityType.TrapDamageAbsorbed:
					return TermDefinition.Ability.NoEffectTrap;
			}

			// Any type not matched above is checked next as a value-less ability.
			kind = ValueKind.None;
			switch (type)
			{
				case AbilityType.NoEffectStatusBlindness: return TermDefinition.Ability.BlindnessInvalidity;
				case AbilityType.NoEffectStatusDeepSleep: return TermDefinition.Ability.DeepSleepInvalidity;
				case AbilityType.NoEffectStatusConfusion: return TermDefinition.Ability.ConfusionInvalidity;
				case AbilityType.NoEffectStatusDoubleSpeed: return TermDefinition.Ability.DoubleSpeedInvalidity;
				case AbilityType.NoEffectStatusHalfSpeed: return TermDefinition.Ability.HalfSpeedInvalidity;
				case AbilityType.NoEffectStatusSeal: return TermDefinition.Ability.SealInvalidity;
				case AbilityType.NoEffectPoison: return TermDefinition.Ability.PoisonInvalidity;
				case AbilityType.NoSatietyDecrease: return TermDefinition.Ability.MaintainSatiety;
				case AbilityType.TransformationNullification: return TermDefinition.Ability.NoEffectEnemyTransformation;
				case AbilityType.MonsterReproductionInvalidity: return TermDefinition.Ability.NoEffectEnemyDivision;
				case AbilityType.ImmuneToWarp: return TermDefinition.Ability.WarpInvalidity;
				case AbilityType.GuardSkillSwapLoc: return TermDefinition.Ability.SwapLocInvalidity;
			}

			// 表示名の用語がない特性は種類の名前と効果量
			kind = ValueKind.Percent;
			// Enum.GetName returns null for a value that is not defined in the enum, so its number
			// is used instead (999 gives "999"). In detail mode these also get the percent form.
			return Enum.GetName(typeof(AbilityType), type) ?? ((int)type).ToString();
		}
	}
}
