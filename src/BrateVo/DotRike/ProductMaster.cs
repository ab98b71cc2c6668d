/*
 * Defines a product record with six serialized fields, which a static constructor registers with
 * the type repository. Generic serialization code reads and writes the fields by index through the
 * record accessors, using the number accessors for the numeric ones. The registered index of each
 * field matches its case in every switch. The related master properties are not registered and
 * have no index, so the accessors never touch them.
 */
using GeneratedCommon.Reflection;
using GeneratedCommon.Serialization;
using WelneLio.Inventories;

namespace BrateVo.DotRike
{
	public class ProductMaster : IRecordAccessor, IRecordNumberAccessor, IIdentifiable
	{
		/// <summary>
		/// These properties have no index in the registration or the switches below, so they can
		/// only be assigned from inside this assembly.
		/// </summary>
		public CharacterMaster CharacterMaster { get; internal set; }
		public DungeonMaster DungeonMaster { get; internal set; }
		public ExpeditionMaster ExpeditionMaster { get; internal set; }
		public GameSettingMasterStorehouse GameSettingMasterStorehouse { get; internal set; }
		public GameSettingMasterDungeon GameSettingMasterDungeon { get; internal set; }
		public GameSettingMasterHome GameSettingMasterHome { get; internal set; }
		public ExpeditionTicketMaster ExpeditionTicketMaster { get; internal set; }

		public int Id { get; set; }
		public string Name { get; set; }
		public int? Price { get; set; }
		public ProductType ProductType { get; set; }
		public PlatformId[] ProductIds { get; set; }
		public string Memo { get; set; }

		/// <summary>
		/// Every parameter has a default, so the registered factory can build an empty record for
		/// the accessors to fill.
		/// </summary>
		public ProductMaster(int id = 0, string name = null, int? price = null, ProductType productType = ProductType.Consumable, PlatformId[] productIds = null, string memo = null)
		{
			Id = id;
			Name = name;
			Price = price;
			ProductType = productType;
			ProductIds = productIds;
			Memo = memo;
		}

		static ProductMaster()
		{
			// The fourth argument is true exactly for the fields that GetNumber and SetNumber
			// handle (0, 2, 3). Adding a field means adding it here and in each switch, with the
			// same index.
			TypeRepository.Register(typeof(ProductMaster), new ComplexTypeInfo(typeof(ProductMaster), new[]
			{
				new RecordFieldInfo(typeof(int), "id", 0, true),
				new RecordFieldInfo(typeof(string), "name", 1, false),
				new RecordFieldInfo(typeof(int?), "price", 2, true),
				new RecordFieldInfo(typeof(ProductType), "product_type", 3, true),
				new RecordFieldInfo(typeof(PlatformId[]), "product_ids", 4, false),
				new RecordFieldInfo(typeof(string), "memo", 5, false),
			}, 189959981, () => new ProductMaster(), null));
		}

		/// <summary>
		/// An unknown index returns null rather than throwing.
		/// </summary>
		object IRecordAccessor.Get(int index)
		{
			switch (index)
			{
				case 0: return Id;
				case 1: return Name;
				case 2: return Price;
				case 3: return ProductType;
				case 4: return ProductIds;
				case 5: return Memo;
				default: return null;
			}
		}

		/// <summary>
		/// Only indices 0, 2 and 3 are numeric; the enum goes through int to reach Number.
		/// </summary>
		Number IRecordNumberAccessor.GetNumber(int index)
		{
			switch (index)
			{
				case 0: return (Number)Id;
				case 2: return (Number)Price;
				case 3: return (Number)(int)ProductType;
				default: return default(Number);
			}
		}

		/// <summary>
		/// Each cast throws InvalidCastException if the boxed value has a different type; unknown
		/// indices are ignored.
		/// </summary>
		void IRecordAccessor.Set(int index, object value)
		{
			switch (index)
			{
				case 0: Id = (int)value; break;
				case 1: Name = (string)value; break;
				case 2: Price = (int?)value; break;
				case 3: ProductType = (ProductType)value; break;
				case 4: ProductIds = (PlatformId[])value; break;
				case 5: Memo = (string)value; break;
			}
		}

		void IRecordNumberAccessor.SetNumber(int index, Number value)
		{
			switch (index)
			{
				case 0: Id = (int)value; break;
				case 2: Price = (int?)value; break;
				// The number is converted to int first and then to the enum, mirroring GetNumber.
				case 3: ProductType = (ProductType)(int)value; break;
			}
		}

		Identity IIdentifiable.Id => Id.ToIdentity();
	}
}
