/*
 * Holds one item's master record and derives values from it: the skill id, a display order,
 * whether the skill escapes a dungeon, and a selling price. The static constructor registers the
 * type with TypeRepository, giving each of the sixteen fields a type, a name and an index from 0
 * to 15. The same indices drive the explicit Get/Set and GetNumber/SetNumber accessors, so the
 * registration and all four switches must keep one index order. The numeric accessors cover only
 * the eleven int, int? and enum fields; indices 2, 3, 6, 7 and 15 fall to their default branches.
 */
using WelneLio.Inventories;
using GeneratedCommon;
using GeneratedCommon.Reflection;
using GeneratedCommon.Serialization;


namespace BrateVo.DotRike
{
    public class ItemMaster : IRecordAccessor, IRecordNumberAccessor, IIdentifiable
    {
        /// <summary>
        /// スキルのId型を取り出します。
        /// Skillが無ければ0に当たる値を返します。
        /// </summary>
        public SkillType SkillId => Skill?.Id ?? SkillType.None;

        /// <summary>
        /// 表示順序を返します。もしnullならint.MaxValueを返します
        /// </summary>
        public int Order => OrderInternal ?? int.MaxValue;

        /// <summary>
        /// ダンジョン脱出を伴うアイテムかどうかを返します。
        /// </summary>
        public bool HasDungeonEscapeSkill
        {
            get
            {
                // A missing Skill counts as no escape, which also keeps the Skill.Id read below
                // from dereferencing null.
                if (Skill == null)
                {
                    return false;
                }
                switch (Skill.Id)
                {
                    case SkillType.EscapeDungeon:
                    case SkillType.AutoEscapeDungeon:
                        return true;
                }
                return false;
            }
        }

        /// <summary>
        /// For Gold the argument itself is the price. For Weapon, Shield, Arrow and Wand it is
        /// BaseSellingPrice plus CorrectionSellingPrice per unit of value: with base 100 and
        /// correction 10, value 3 gives 130, while value -20 gives -100 and is clamped to 0. Every
        /// other category ignores value and returns the base clamped at 0.
        /// </summary>
        public int GetSellingPrice(int value)
        {
            switch (Type)
            {
                case ItemCategoryType.Gold:
                    return value;
                case ItemCategoryType.Weapon:
                case ItemCategoryType.Shield:
                case ItemCategoryType.Arrow:
                case ItemCategoryType.Wand:
                    return System.Math.Max(0, BaseSellingPrice + CorrectionSellingPrice * value);
            }
            return System.Math.Max(0, BaseSellingPrice);
        }

        public int Id { get; set; }
        public int Rank { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public int? OrderInternal { get; set; }
        public ItemCategoryType Type { get; set; }
        public Skill Skill { get; set; }
        public Ability Ability { get; set; }
        public int Strength { get; set; }
        public int StrengthUpgradeUpperLimit { get; set; }
        public int MinUsageCount { get; set; }
        public int MaxUsageCount { get; set; }
        public int BaseSellingPrice { get; set; }
        public int CorrectionSellingPrice { get; set; }
        public int ImageId { get; set; }
        public string Memo { get; set; }

        /// <summary>
        /// Every parameter has a default, so the parameterless call in the registration's factory
        /// builds an all-default instance whose fields can then be filled through Set.
        /// </summary>
        public ItemMaster(int id = 0, int rank = 0, string name = null, string description = null, int? orderInternal = null, ItemCategoryType type = default(ItemCategoryType), Skill skill = null, Ability ability = null, int strength = 0, int strengthUpgradeUpperLimit = 0, int minUsageCount = 0, int maxUsageCount = 0, int baseSellingPrice = 0, int correctionSellingPrice = 0, int imageId = 0, string memo = null)
        {
            Id = id;
            Rank = rank;
            Name = name;
            Description = description;
            OrderInternal = orderInternal;
            Type = type;
            Skill = skill;
            Ability = ability;
            Strength = strength;
            StrengthUpgradeUpperLimit = strengthUpgradeUpperLimit;
            MinUsageCount = minUsageCount;
            MaxUsageCount = maxUsageCount;
            BaseSellingPrice = baseSellingPrice;
            CorrectionSellingPrice = correctionSellingPrice;
            ImageId = imageId;
            Memo = memo;
        }

        static ItemMaster()
        {
            // Field indices here must match the case labels in Get, Set, GetNumber and SetNumber;
            // the fourth argument is true for the int, int? and enum fields and false for the
            // string, Skill and Ability fields.
            TypeRepository.Register(typeof(ItemMaster), new ComplexTypeInfo(typeof(ItemMaster), new[]
            {
                new RecordFieldInfo(typeof(int), "id", 0, true),
                new RecordFieldInfo(typeof(int), "rank", 1, true),
                new RecordFieldInfo(typeof(string), "name", 2, false),
                new RecordFieldInfo(typeof(string), "description", 3, false),
                new RecordFieldInfo(typeof(int?), "order_internal", 4, true),
                new RecordFieldInfo(typeof(ItemCategoryType), "type", 5, true),
                new RecordFieldInfo(typeof(Skill), "skill", 6, false),
                new RecordFieldInfo(typeof(Ability), "ability", 7, false),
                new RecordFieldInfo(typeof(int), "strength", 8, true),
                new RecordFieldInfo(typeof(int), "strength_upgrade_upper_limit", 9, true),
                new RecordFieldInfo(typeof(int), "min_usage_count", 10, true),
                new RecordFieldInfo(typeof(int), "max_usage_count", 11, true),
                new RecordFieldInfo(typeof(int), "base_selling_price", 12, true),
                new RecordFieldInfo(typeof(int), "correction_selling_price", 13, true),
                new RecordFieldInfo(typeof(int), "image_id", 14, true),
                new RecordFieldInfo(typeof(string), "memo", 15, false),
            }, -723439702, () => new ItemMaster(), null));
        }

        /// <summary>
        /// Reads a field by its registered index, boxing value types; an index outside 0–15 returns
        /// null rather than throwing, so a caller cannot tell an unknown index from a null field
        /// such as an unset Name.
        /// </summary>
        object IRecordAccessor.Get(int index)
        {
            switch (index)
            {
                case 0: return Id;
                case 1: return Rank;
                case 2: return Name;
                case 3: return Description;
                case 4: return OrderInternal;
                case 5: return Type;
                case 6: return Skill;
                case 7: return Ability;
                case 8: return Strength;
                case 9: return StrengthUpgradeUpperLimit;
                case 10: return MinUsageCount;
                case 11: return MaxUsageCount;
                case 12: return BaseSellingPrice;
                case 13: return CorrectionSellingPrice;
                case 14: return ImageId;
                case 15: return Memo;
                default: return null;
            }
        }

        /// <summary>
        /// Only the numeric fields are returned, with the enum Type cast to int first; the string
        /// and object fields, and any unknown index, yield default(Number).
        /// </summary>
        Number IRecordNumberAccessor.GetNumber(int index)
        {
            switch (index)
            {
                case 0: return (Number)Id;
                case 1: return (Number)Rank;
                case 4: return (Number)OrderInternal;
                case 5: return (Number)(int)Type;
                case 8: return (Number)Strength;
                case 9: return (Number)StrengthUpgradeUpperLimit;
                case 10: return (Number)MinUsageCount;
                case 11: return (Number)MaxUsageCount;
                case 12: return (Number)BaseSellingPrice;
                case 13: return (Number)CorrectionSellingPrice;
                case 14: return (Number)ImageId;
                default: return default(Number);
            }
        }

        /// <summary>
        /// Each case casts directly, so value must already be the field's exact type: a boxed long
        /// for Id, or null for any int field, throws. Index 4 accepts null because its target is
        /// int?, and unknown indices are ignored.
        /// </summary>
        void IRecordAccessor.Set(int index, object value)
        {
            switch (index)
            {
                case 0: Id = (int)value; break;
                case 1: Rank = (int)value; break;
                case 2: Name = (string)value; break;
                case 3: Description = (string)value; break;
                case 4: OrderInternal = (int?)value; break;
                case 5: Type = (ItemCategoryType)value; break;
                case 6: Skill = (Skill)value; break;
                case 7: Ability = (Ability)value; break;
                case 8: Strength = (int)value; break;
                case 9: StrengthUpgradeUpperLimit = (int)value; break;
                case 10: MinUsageCount = (int)value; break;
                case 11: MaxUsageCount = (int)value; break;
                case 12: BaseSellingPrice = (int)value; break;
                case 13: CorrectionSellingPrice = (int)value; break;
                case 14: ImageId = (int)value; break;
                case 15: Memo = (string)value; break;
            }
        }

        /// <summary>
        /// Uses the same index set as GetNumber; Type goes through int into the enum, so an int
        /// with no named ItemCategoryType member is stored unchecked. Non-numeric indices are
        /// ignored.
        /// </summary>
        void IRecordNumberAccessor.SetNumber(int index, Number value)
        {
            switch (index)
            {
                case 0: Id = (int)value; break;
                case 1: Rank = (int)value; break;
                case 4: OrderInternal = (int?)value; break;
                case 5: Type = (ItemCategoryType)(int)value; break;
                case 8: Strength = (int)value; break;
                case 9: StrengthUpgradeUpperLimit = (int)value; break;
                case 10: MinUsageCount = (int)value; break;
                case 11: MaxUsageCount = (int)value; break;
                case 12: BaseSellingPrice = (int)value; break;
                case 13: CorrectionSellingPrice = (int)value; break;
                case 14: ImageId = (int)value; break;
            }
        }

        /// <summary>
        /// Being explicit, this leaves the int Id visible on ItemMaster while code going through
        /// IIdentifiable gets the Identity made by ToIdentity.
        /// </summary>
        Identity IIdentifiable.Id => Id.ToIdentity();
    }
}
