/*
 * Defines a shop entry record holding a reward item, a price, a display order and a dungeon unlock
 * condition. A static constructor registers its seven serialized fields, and the index-based
 * accessors read and write them in that order. After loading, SetRepository stores the repository
 * and passes it to the nested unlock condition and item. The computed display name, offense and
 * defense all read through Item and its ItemMaster.
 */
using GeneratedCommon;
using GeneratedCommon.Dependency;
using GeneratedCommon.Reflection;
using GeneratedCommon.Serialization;
using WelneLio.Inventories;

namespace BrateVo.DotRike
{
	public class ShopMaster : IRecordAccessor, IRecordNumberAccessor, IIdentifiable, IDependent<MasterRepository>
	{
		public bool IsNew;
		/// <summary>
		/// Set only by SetRepository; stays null until that call.
		/// </summary>
		protected MasterRepository _masters;

		/// <summary>
		/// Needs Item and Item.ItemMaster to be non-null, or the getter throws
		/// NullReferenceException.
		/// </summary>
		public string DisplayName => this.Item.ItemMaster.GetDisplayName(this.Item.Value);
		/// <summary>
		/// Only weapons have offense: strength plus the item's value, never below zero. For
		/// example, strength 5 with value 3 gives 8, and with value -8 gives 0. Other item types
		/// give null.
		/// </summary>
		public int? Offense => this.Item.ItemMaster.Type == ItemCategoryType.Weapon ? System.Math.Max(0, this.Item.ItemMaster.Strength + this.Item.Value) : null;
		/// <summary>
		/// Same calculation as Offense, but only for shields.
		/// </summary>
		public int? Defense => this.Item.ItemMaster.Type == ItemCategoryType.Shield ? System.Math.Max(0, this.Item.ItemMaster.Strength + this.Item.Value) : null;

		public int Id { get; set; }
		public int Order { get; set; }
		public SellingType SellingType { get; set; }
		public UnlockConditionDungeon UnlockCondition { get; set; }
		public RewardItem Item { get; set; }
		public int SellingPrice { get; set; }
		public string Memo { get; set; }

		public ShopMaster(int id = 0, int order = 0, SellingType sellingType = SellingType.Anytime, UnlockConditionDungeon unlockCondition = null, RewardItem item = null, int sellingPrice = 0, string memo = null)
		{
			Id = id;
			Order = order;
			SellingType = sellingType;
			UnlockCondition = unlockCondition;
			Item = item;
			SellingPrice = sellingPrice;
			Memo = memo;
		}

		static ShopMaster()
		{
			// Fields flagged true (0, 1, 2, 5) are exactly those the number accessors handle; the
			// nested condition and item are stored as objects.
			TypeRepository.Register(typeof(ShopMaster), new ComplexTypeInfo(typeof(ShopMaster), new[]
			{
				new RecordFieldInfo(typeof(int), "id", 0, true),
				new RecordFieldInfo(typeof(int), "order", 1, true),
				new RecordFieldInfo(typeof(SellingType), "selling_type", 2, true),
				new RecordFieldInfo(typeof(UnlockConditionDungeon), "unlock_condition", 3, false),
				new RecordFieldInfo(typeof(RewardItem), "item", 4, false),
				new RecordFieldInfo(typeof(int), "selling_price", 5, true),
				new RecordFieldInfo(typeof(string), "memo", 6, false),
			}, 1438803524, () => new ShopMaster(), null));
		}

		object IRecordAccessor.Get(int index)
		{
			switch (index)
			{
				case 0: return Id;
				case 1: return Order;
				case 2: return SellingType;
				case 3: return UnlockCondition;
				case 4: return Item;
				case 5: return SellingPrice;
				case 6: return Memo;
				default: return null;
			}
		}

		/// <summary>
		/// Indices with no numeric form, such as the unlock condition or memo, return the default
		/// Number.
		/// </summary>
		Number IRecordNumberAccessor.GetNumber(int index)
		{
			switch (index)
			{
				case 0: return (Number)Id;
				case 1: return (Number)Order;
				case 2: return (Number)(int)SellingType;
				case 5: return (Number)SellingPrice;
				default: return default(Number);
			}
		}

		void IRecordAccessor.Set(int index, object value)
		{
			switch (index)
			{
				case 0: Id = (int)value; break;
				case 1: Order = (int)value; break;
				case 2: SellingType = (SellingType)value; break;
				case 3: UnlockCondition = (UnlockConditionDungeon)value; break;
				case 4: Item = (RewardItem)value; break;
				case 5: SellingPrice = (int)value; break;
				case 6: Memo = (string)value; break;
			}
		}

		/// <summary>
		/// Only the four numeric fields are set here; other indices are silently ignored.
		/// </summary>
		void IRecordNumberAccessor.SetNumber(int index, Number value)
		{
			switch (index)
			{
				case 0: Id = (int)value; break;
				case 1: Order = (int)value; break;
				case 2: SellingType = (SellingType)(int)value; break;
				case 5: SellingPrice = (int)value; break;
			}
		}

		Identity IIdentifiable.Id => Id.ToIdentity();

		MasterRepository MasterRepository => _masters;

		/// <summary>
		/// Nested objects are only given the repository when they are non-null. Assigning a new
		/// UnlockCondition or Item afterwards leaves it without the repository until this is called
		/// again.
		/// </summary>
		void IDependent<MasterRepository>.SetRepository(MasterRepository repository)
		{
			this._masters = repository;
			if (UnlockCondition != null) UnlockCondition.SetRepository(repository);
			if (Item != null) Item.SetRepository(repository);
		}
	}
}
