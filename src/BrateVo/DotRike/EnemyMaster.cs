/*
 * Holds one enemy's master data and lets a generic record layer read and write it by field index.
 * The static constructor registers a table that pairs each snake_case field name with an index.
 * The four explicit accessor methods switch on those same indices. Get and Set cover all 35 fields
 * as boxed objects, while GetNumber and SetNumber cover exactly the fields the table flags true,
 * as Number values. The registered factory builds an instance with every constructor default, and
 * SetRepository stores the repository and passes it on to the drop crystal.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using GeneratedCommon;
using GeneratedCommon.Dependency;
using GeneratedCommon.Reflection;
using GeneratedCommon.Serialization;
using WelneLio.Inventories;

namespace BrateVo.DotRike
{
	/// <summary>
	/// The record, numeric, identity and dependency interfaces are implemented explicitly, so Get,
	/// Set, GetNumber, SetNumber, the Identity Id and SetRepository are reachable only through
	/// those interface types.
	/// </summary>
	public class EnemyMaster : IRecordAccessor, IRecordNumberAccessor, IIdentifiable, IDependent<MasterRepository>
	{
		/// <summary>
		/// Stays null until SetRepository runs; nothing else in this class assigns it.
		/// </summary>
		protected MasterRepository _masters;

		/// <summary>
		/// Yields SkillType.None when no Skill is attached, so callers can compare skill ids
		/// without checking Skill for null first.
		/// </summary>
		public SkillType SkillId { get { return Skill != null ? Skill.Id : SkillType.None; } }
		/// <summary>
		/// True only when a DropCrystal exists and its Probability is above zero; a crystal with
		/// Probability 0 counts the same as having no crystal.
		/// </summary>
		public bool IsDropCrystal { get { return DropCrystal != null && DropCrystal.Probability > 0; } }

		public int Id { get; set; }
		public string Name { get; set; }
		public string Description { get; set; }
		public EnemyType Type { get; set; }
		public int Hp { get; set; }
		public int Exp { get; set; }
		public int Atk { get; set; }
		public int Def { get; set; }
		public StrategyType StrategyId { get; set; }
		public int StrategyValue1 { get; set; }
		public int StrategyValue2 { get; set; }
		public int[] StrategyRestValues { get; set; }
		public Skill Skill { get; set; }
		public SkillConditionType SkillConditionType { get; set; }
		public int SkillConditionValue { get; set; }
		public int SkillInvokeProbability { get; set; }
		public string SkillInvokeMessage { get; set; }
		public int InitialLightSleepProbability { get; set; }
		public int PopupLightSleepProbability { get; set; }
		public Ability[] Abilities { get; set; }
		public bool CanMoveWater { get; set; }
		public bool IsBoss { get; set; }
		public bool IsQuad { get; set; }
		public int ItemDropProbability { get; set; }
		public EnemyDropItemTableType DropItemTableType { get; set; }
		public int ItemDropFloorCount { get; set; }
		public DropCrystal DropCrystal { get; set; }
		public int GoldDropProbability { get; set; }
		public int GoldBaseValue { get; set; }
		public int GoldCorrectionRate { get; set; }
		/// <summary>
		/// Nullable, unlike the other numeric fields, yet both numeric accessors still handle its
		/// index 30.
		/// </summary>
		public int? SecondFormEnemyMasterId { get; set; }
		public int ImageId { get; set; }
		public EnemyAttackMotionType AttackMotionId { get; set; }
		public SkillMotionType SkillMotionId { get; set; }
		public string Memo { get; set; }

		/// <summary>
		/// Every parameter has a default, so the parameterless call made by the registered factory
		/// gives Id 0, null strings and arrays, StrategyType.Normal,
		/// EnemyDropItemTableType.EnemyDropItemMaster, EnemyAttackMotionType.Goblin_Knight and
		/// SkillMotionType.OnlyPlay.
		/// </summary>
		public EnemyMaster(int id = 0, string name = null, string description = null, EnemyType type = EnemyType.None, int hp = 0, int exp = 0, int atk = 0, int def = 0, StrategyType strategyId = StrategyType.Normal, int strategyValue1 = 0, int strategyValue2 = 0, int[] strategyRestValues = null, Skill skill = null, SkillConditionType skillConditionType = BrateVo.DotRike.SkillConditionType.None, int skillConditionValue = 0, int skillInvokeProbability = 0, string skillInvokeMessage = null, int initialLightSleepProbability = 0, int popupLightSleepProbability = 0, Ability[] abilities = null, bool canMoveWater = false, bool isBoss = false, bool isQuad = false, int itemDropProbability = 0, EnemyDropItemTableType dropItemTableType = EnemyDropItemTableType.EnemyDropItemMaster, int itemDropFloorCount = 0, DropCrystal dropCrystal = null, int goldDropProbability = 0, int goldBaseValue = 0, int goldCorrectionRate = 0, int? secondFormEnemyMasterId = null, int imageId = 0, EnemyAttackMotionType attackMotionId = EnemyAttackMotionType.Goblin_Knight, SkillMotionType skillMotionId = SkillMotionType.OnlyPlay, string memo = null)
		{
			Id = id;
			Name = name;
			Description = description;
			Type = type;
			Hp = hp;
			Exp = exp;
			Atk = atk;
			Def = def;
			StrategyId = strategyId;
			StrategyValue1 = strategyValue1;
			StrategyValue2 = strategyValue2;
			StrategyRestValues = strategyRestValues;
			Skill = skill;
			SkillConditionType = skillConditionType;
			SkillConditionValue = skillConditionValue;
			SkillInvokeProbability = skillInvokeProbability;
			SkillInvokeMessage = skillInvokeMessage;
			InitialLightSleepProbability = initialLightSleepProbability;
			PopupLightSleepProbability = popupLightSleepProbability;
			Abilities = abilities;
			CanMoveWater = canMoveWater;
			IsBoss = isBoss;
			IsQuad = isQuad;
			ItemDropProbability = itemDropProbability;
			DropItemTableType = dropItemTableType;
			ItemDropFloorCount = itemDropFloorCount;
			DropCrystal = dropCrystal;
			GoldDropProbability = goldDropProbability;
			GoldBaseValue = goldBaseValue;
			GoldCorrectionRate = goldCorrectionRate;
			SecondFormEnemyMasterId = secondFormEnemyMasterId;
			ImageId = imageId;
			AttackMotionId = attackMotionId;
			SkillMotionId = skillMotionId;
			Memo = memo;
		}

		static EnemyMaster()
		{
			// Each entry gives a field's type, its serialized name and its index. The index must
			// match the case labels in Get, Set, GetNumber and SetNumber, so adding or reordering
			// a field means changing all of them and the constructor together. The last argument
			// is true for exactly the value-typed fields, including the nullable int at index 30,
			// and those are the indices the numeric accessors handle.
			var fields = new RecordFieldInfo[]
			{
				new RecordFieldInfo(typeof(int), "id", 0, true),
				new RecordFieldInfo(typeof(string), "name", 1, false),
				new RecordFieldInfo(typeof(string), "description", 2, false),
				new RecordFieldInfo(typeof(EnemyType), "type", 3, true),
				new RecordFieldInfo(typeof(int), "hp", 4, true),
				new RecordFieldInfo(typeof(int), "exp", 5, true),
				new RecordFieldInfo(typeof(int), "atk", 6, true),
				new RecordFieldInfo(typeof(int), "def", 7, true),
				new RecordFieldInfo(typeof(StrategyType), "strategy_id", 8, true),
				new RecordFieldInfo(typeof(int), "strategy_value1", 9, true),
				new RecordFieldInfo(typeof(int), "strategy_value2", 10, true),
				new RecordFieldInfo(typeof(int[]), "strategy_rest_values", 11, false),
				new RecordFieldInfo(typeof(Skill), "skill", 12, false),
				new RecordFieldInfo(typeof(SkillConditionType), "skill_condition_type", 13, true),
				new RecordFieldInfo(typeof(int), "skill_condition_value", 14, true),
				new RecordFieldInfo(typeof(int), "skill_invoke_probability", 15, true),
				new RecordFieldInfo(typeof(string), "skill_invoke_message", 16, false),
				new RecordFieldInfo(typeof(int), "initial_light_sleep_probability", 17, true),
				new RecordFieldInfo(typeof(int), "popup_light_sleep_probability", 18, true),
				new RecordFieldInfo(typeof(Ability[]), "abilities", 19, false),
				new RecordFieldInfo(typeof(bool), "can_move_water", 20, true),
				new RecordFieldInfo(typeof(bool), "is_boss", 21, true),
				new RecordFieldInfo(typeof(bool), "is_quad", 22, true),
				new RecordFieldInfo(typeof(int), "item_drop_probability", 23, true),
				new RecordFieldInfo(typeof(EnemyDropItemTableType), "drop_item_table_type", 24, true),
				new RecordFieldInfo(typeof(int), "item_drop_floor_count", 25, true),
				new RecordFieldInfo(typeof(DropCrystal), "drop_crystal", 26, false),
				new RecordFieldInfo(typeof(int), "gold_drop_probability", 27, true),
				new RecordFieldInfo(typeof(int), "gold_base_value", 28, true),
				new RecordFieldInfo(typeof(int), "gold_correction_rate", 29, true),
				new RecordFieldInfo(typeof(int?), "second_form_enemy_master_id", 30, true),
				new RecordFieldInfo(typeof(int), "image_id", 31, true),
				new RecordFieldInfo(typeof(EnemyAttackMotionType), "attack_motion_id", 32, true),
				new RecordFieldInfo(typeof(SkillMotionType), "skill_motion_id", 33, true),
				new RecordFieldInfo(typeof(string), "memo", 34, false),
			};
			// Registration runs once, before the type is first used, and supplies a factory that
			// calls the all-defaults constructor.
			TypeRepository.Register(typeof(EnemyMaster), new ComplexTypeInfo(typeof(EnemyMaster), fields, -2007855487, () => new EnemyMaster(), null));
		}

		/// <summary>
		/// Returns each property boxed. Any index outside 0 to 34 yields null, which looks the same
		/// as a null reference field such as Name or Skill.
		/// </summary>
		object IRecordAccessor.Get(int index)
		{
			switch (index)
			{
				case 0: return Id;
				case 1: return Name;
				case 2: return Description;
				case 3: return Type;
				case 4: return Hp;
				case 5: return Exp;
				case 6: return Atk;
				case 7: return Def;
				case 8: return StrategyId;
				case 9: return StrategyValue1;
				case 10: return StrategyValue2;
				case 11: return StrategyRestValues;
				case 12: return Skill;
				case 13: return SkillConditionType;
				case 14: return SkillConditionValue;
				case 15: return SkillInvokeProbability;
				case 16: return SkillInvokeMessage;
				case 17: return InitialLightSleepProbability;
				case 18: return PopupLightSleepProbability;
				case 19: return Abilities;
				case 20: return CanMoveWater;
				case 21: return IsBoss;
				case 22: return IsQuad;
				case 23: return ItemDropProbability;
				case 24: return DropItemTableType;
				case 25: return ItemDropFloorCount;
				case 26: return DropCrystal;
				case 27: return GoldDropProbability;
				case 28: return GoldBaseValue;
				case 29: return GoldCorrectionRate;
				case 30: return SecondFormEnemyMasterId;
				case 31: return ImageId;
				case 32: return AttackMotionId;
				case 33: return SkillMotionId;
				case 34: return Memo;
				default: return null;
			}
		}

		/// <summary>
		/// Enum fields go through int before becoming a Number, and the bool fields use a Number
		/// conversion from bool. Reference-typed indices such as 1, 11 or 26 fall to the default
		/// case and return default(Number) rather than failing.
		/// </summary>
		Number IRecordNumberAccessor.GetNumber(int index)
		{
			switch (index)
			{
				case 0: return (Number)Id;
				case 3: return (Number)(int)Type;
				case 4: return (Number)Hp;
				case 5: return (Number)Exp;
				case 6: return (Number)Atk;
				case 7: return (Number)Def;
				case 8: return (Number)(int)StrategyId;
				case 9: return (Number)StrategyValue1;
				case 10: return (Number)StrategyValue2;
				case 13: return (Number)(int)SkillConditionType;
				case 14: return (Number)SkillConditionValue;
				case 15: return (Number)SkillInvokeProbability;
				case 17: return (Number)InitialLightSleepProbability;
				case 18: return (Number)PopupLightSleepProbability;
				// The bools at indices 20 to 22 become Numbers here, and SetNumber casts them back
				// to bool the same way.
				case 20: return (Number)CanMoveWater;
				case 21: return (Number)IsBoss;
				case 22: return (Number)IsQuad;
				case 23: return (Number)ItemDropProbability;
				case 24: return (Number)(int)DropItemTableType;
				case 25: return (Number)ItemDropFloorCount;
				case 27: return (Number)GoldDropProbability;
				case 28: return (Number)GoldBaseValue;
				case 29: return (Number)GoldCorrectionRate;
				case 30: return (Number)SecondFormEnemyMasterId;
				case 31: return (Number)ImageId;
				case 32: return (Number)(int)AttackMotionId;
				case 33: return (Number)(int)SkillMotionId;
				default: return default(Number);
			}
		}

		/// <summary>
		/// Each case unboxes or casts the value to the property's exact type. A value of another
		/// type throws InvalidCastException, and null for a value-typed index throws too. An
		/// unknown index is silently ignored.
		/// </summary>
		void IRecordAccessor.Set(int index, object value)
		{
			switch (index)
			{
				case 0: Id = (int)value; break;
				case 1: Name = (string)value; break;
				case 2: Description = (string)value; break;
				case 3: Type = (EnemyType)value; break;
				case 4: Hp = (int)value; break;
				case 5: Exp = (int)value; break;
				case 6: Atk = (int)value; break;
				case 7: Def = (int)value; break;
				case 8: StrategyId = (StrategyType)value; break;
				case 9: StrategyValue1 = (int)value; break;
				case 10: StrategyValue2 = (int)value; break;
				case 11: StrategyRestValues = (int[])value; break;
				case 12: Skill = (Skill)value; break;
				case 13: SkillConditionType = (SkillConditionType)value; break;
				case 14: SkillConditionValue = (int)value; break;
				case 15: SkillInvokeProbability = (int)value; break;
				case 16: SkillInvokeMessage = (string)value; break;
				case 17: InitialLightSleepProbability = (int)value; break;
				case 18: PopupLightSleepProbability = (int)value; break;
				case 19: Abilities = (Ability[])value; break;
				case 20: CanMoveWater = (bool)value; break;
				case 21: IsBoss = (bool)value; break;
				case 22: IsQuad = (bool)value; break;
				case 23: ItemDropProbability = (int)value; break;
				case 24: DropItemTableType = (EnemyDropItemTableType)value; break;
				case 25: ItemDropFloorCount = (int)value; break;
				case 26: DropCrystal = (DropCrystal)value; break;
				case 27: GoldDropProbability = (int)value; break;
				case 28: GoldBaseValue = (int)value; break;
				case 29: GoldCorrectionRate = (int)value; break;
				// Unboxing to int? accepts null, so this index, unlike the other numeric ones, can
				// be cleared through Set.
				case 30: SecondFormEnemyMasterId = (int?)value; break;
				case 31: ImageId = (int)value; break;
				case 32: AttackMotionId = (EnemyAttackMotionType)value; break;
				case 33: SkillMotionId = (SkillMotionType)value; break;
				case 34: Memo = (string)value; break;
			}
		}

		/// <summary>
		/// Mirrors GetNumber index for index. Enums are rebuilt by casting the Number to int and
		/// then to the enum, and reference-typed indices are ignored.
		/// </summary>
		void IRecordNumberAccessor.SetNumber(int index, Number value)
		{
			switch (index)
			{
				case 0: Id = (int)value; break;
				case 3: Type = (EnemyType)(int)value; break;
				case 4: Hp = (int)value; break;
				case 5: Exp = (int)value; break;
				case 6: Atk = (int)value; break;
				case 7: Def = (int)value; break;
				case 8: StrategyId = (StrategyType)(int)value; break;
				case 9: StrategyValue1 = (int)value; break;
				case 10: StrategyValue2 = (int)value; break;
				case 13: SkillConditionType = (SkillConditionType)(int)value; break;
				case 14: SkillConditionValue = (int)value; break;
				case 15: SkillInvokeProbability = (int)value; break;
				case 17: InitialLightSleepProbability = (int)value; break;
				case 18: PopupLightSleepProbability = (int)value; break;
				case 20: CanMoveWater = (bool)value; break;
				case 21: IsBoss = (bool)value; break;
				case 22: IsQuad = (bool)value; break;
				case 23: ItemDropProbability = (int)value; break;
				case 24: DropItemTableType = (EnemyDropItemTableType)(int)value; break;
				case 25: ItemDropFloorCount = (int)value; break;
				case 27: GoldDropProbability = (int)value; break;
				case 28: GoldBaseValue = (int)value; break;
				case 29: GoldCorrectionRate = (int)value; break;
				case 30: SecondFormEnemyMasterId = (int?)value; break;
				case 31: ImageId = (int)value; break;
				case 32: AttackMotionId = (EnemyAttackMotionType)(int)value; break;
				case 33: SkillMotionId = (SkillMotionType)(int)value; break;
			}
		}

		/// <summary>
		/// Built from Id alone through IdentityExtensions.ToIdentity; no other field takes part.
		/// </summary>
		Identity IIdentifiable.Id { get { return IdentityExtensions.ToIdentity(Id); } }

		private MasterRepository MasterRepository { get { return _masters; } }

		/// <summary>
		/// Stores the repository and forwards it only to DropCrystal; Skill and Abilities are not
		/// passed it here. A DropCrystal assigned after this call does not receive the repository
		/// unless SetRepository runs again.
		/// </summary>
		void IDependent<MasterRepository>.SetRepository(MasterRepository repository)
		{
			_masters = repository;
			if (DropCrystal != null) DependentExtensions.SetRepository<MasterRepository>(DropCrystal, repository);
		}
	}
}
