/*
 * Describes an item placed into play with extra state: the item itself, a location value, whether
 * its contents are discovered, an optional mimic enemy id, its identification state and a
 * temporary ability. Static registration defines six indexed fields and a factory that calls the
 * parameterless constructor, so deserialized instances start from the constructor defaults before
 * their fields are set. SetRepository keeps the MasterRepository and forwards it to the nested
 * item.
 */
using GeneratedCommon;
using GeneratedCommon.Dependency;
using GeneratedCommon.Reflection;
using GeneratedCommon.Serialization;

namespace BrateVo.DotRike
{
    public class ItemInterruptionData : IRecordAccessor, IRecordNumberAccessor, IDependent<MasterRepository>
    {
        protected MasterRepository _masters;

        /// <summary>
        /// Identification state defaults to IdentifiedDirectly rather than the enum's zero value,
        /// and the registered factory gives that default to any record that omits the field.
        /// </summary>
        public ItemInterruptionData(Item? item = default, int loc = default, bool isDiscovered = default, int? mimicEnemyId = default, ItemIdentificationState itemIdentificationState = ItemIdentificationState.IdentifiedDirectly, Ability? temporaryAbility = default)
        {
            Item = item;
            Loc = loc;
            IsDiscovered = isDiscovered;
            MimicEnemyId = mimicEnemyId;
            ItemIdentificationState = itemIdentificationState;
            TemporaryAbility = temporaryAbility;
        }

        static ItemInterruptionData()
        {
            TypeRepository.Register(typeof(ItemInterruptionData), new ComplexTypeInfo(typeof(ItemInterruptionData), new[]
            {
                new RecordFieldInfo(typeof(Item), "item", 0, false),
                new RecordFieldInfo(typeof(int), "loc", 1, true),
                new RecordFieldInfo(typeof(bool), "is_discovered", 2, true),
                new RecordFieldInfo(typeof(int?), "mimic_enemy_id", 3, true),
                new RecordFieldInfo(typeof(ItemIdentificationState), "item_identification_state", 4, true),
                new RecordFieldInfo(typeof(Ability), "temporary_ability", 5, false)
            }, 648536891, () => new ItemInterruptionData(), null));
        }

        object IRecordAccessor.Get(int index)
        {
            switch (index)
            {
                case 0: return Item;
                case 1: return Loc;
                case 2: return IsDiscovered;
                case 3: return MimicEnemyId;
                case 4: return ItemIdentificationState;
                case 5: return TemporaryAbility;
                default: return null;
            }
        }

        /// <summary>
        /// Index 0 (item) and index 5 (temporary ability) are objects with no numeric form and
        /// return the default Number; the enum at index 4 travels as its int.
        /// </summary>
        Number IRecordNumberAccessor.GetNumber(int index)
        {
            switch (index)
            {
                case 1: return (Number)Loc;
                case 2: return (Number)IsDiscovered;
                case 3: return (Number)MimicEnemyId;
                case 4: return (Number)(int)ItemIdentificationState;
                default: return default;
            }
        }

        /// <summary>
        /// Indices follow the registration order and unknown indices are ignored; the value types
        /// at 1, 2 and 4 must arrive boxed as their exact type for the casts to succeed.
        /// </summary>
        void IRecordAccessor.Set(int index, object value)
        {
            switch (index)
            {
                case 0: Item = (Item)value; break;
                case 1: Loc = (int)value; break;
                case 2: IsDiscovered = (bool)value; break;
                case 3: MimicEnemyId = (int?)value; break;
                case 4: ItemIdentificationState = (ItemIdentificationState)value; break;
                case 5: TemporaryAbility = (Ability)value; break;
            }
        }

        void IRecordNumberAccessor.SetNumber(int index, Number value)
        {
            switch (index)
            {
                case 1: Loc = (int)value; break;
                case 2: IsDiscovered = (bool)value; break;
                case 3: MimicEnemyId = (int?)value; break;
                // Reverses the int conversion used by GetNumber, so a state stored as a Number
                // comes back as the same enum member.
                case 4: ItemIdentificationState = (ItemIdentificationState)(int)value; break;
            }
        }

        private MasterRepository? MasterRepository => _masters;
        
        void IDependent<MasterRepository>.SetRepository(MasterRepository repository)
        {
            _masters = repository;
            // Only the item receives the repository; the temporary ability is not passed it here.
            Item?.SetRepository(repository);
        }

		// public ----------------------------------------------------------------------------

		public Item? Item { get; set; }
		
		public int Loc { get; set; }

		/// <summary>
		/// アイテムの中身はなにか
		/// </summary>
		public bool IsDiscovered { get; set; }

		/// <summary>
		/// null以外の場合この変化実行時にアイテムテーブルを付け替える。
		/// </summary>
		public int? MimicEnemyId { get; set; }

		public ItemIdentificationState ItemIdentificationState { get; set; }
		
		/// <summary>
		/// 占いの壺用。p-2189
		/// </summary>
		public Ability? TemporaryAbility { get; set; }
	}
}
