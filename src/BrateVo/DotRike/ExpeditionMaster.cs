/*
 * Holds one expedition's master data in the same index-based record shape as EnemyMaster, with a
 * registered field table and four switch accessors that must agree on indices 0 to 14. On top of
 * the raw fields it offers three helpers: a typed view of a Paid unlock condition, a ticket count
 * that reads null as zero, and a bonus ability draw. The draw hands this record's lottery items
 * and stored repository to BonusAbilityLotteryMasterExtensions. It depends on SetRepository having
 * stored the repository first.
 */
using System;
using GeneratedCommon;
using GeneratedCommon.Dependency;
using GeneratedCommon.Reflection;
using GeneratedCommon.Serialization;
using WelneLio.Inventories;

namespace BrateVo.DotRike
{
	public class ExpeditionMaster : IRecordAccessor, IRecordNumberAccessor, IIdentifiable, IDependent<MasterRepository>
	{
		protected MasterRepository _masters;

		/// <summary>
		/// 存在する時、開放条件が金のプレイヤー開放だったら返す。
		/// </summary>
		public UnlockConditionPaid GetUnlockConditionPaid()
		{
			// The cast runs only after the Discriminator reads Paid, so any other condition kind,
			// or no condition at all, yields null.
			if (UnlockCondition != null && UnlockCondition.Discriminator == UnlockConditionType.Paid)
			{
				return (UnlockConditionPaid)UnlockCondition;
			}
			return null;
		}

		/// <summary>
		/// 引数のアイテムからスキルを抽選する
		/// </summary>
		/// <returns>BonusAbilityが無い場合もNullを返す</returns>
		public BonusAbility LotteryAbility(ItemMaster itemMaster, WelneLio.Randoms.RandomBase random)
		{
			// A record with no rank lottery items returns null without using the repository or the
			// random source.
			if (BonusAbilityRankLotteryItems == null)
			{
				return null;
			}
			// Passes _masters, which stays null until SetRepository is called, so a draw made
			// before dependency setup hands over a null repository.
			return BonusAbilityLotteryMasterExtensions.LotteryAbility(_masters, BonusAbilityRankLotteryItems, itemMaster, random);
		}

		// 必要チケット枚数
		public int RequiredTicketCount	
		{
			get
			{
				// Example: a stored null gives 0, and a stored 3 gives 3.
				return RequiredTicketCountInternal ?? 0;
			}
		}

		public int Id { get; set; }
		public int Order { get; set; }
		public string Name { get; set; }
		public string Description { get; set; }
		public int ImageId { get; set; }
		public int MapChipId { get; set; }
		public DungeonBgmType Bgm { get; set; }
		public string UnlockMessage { get; set; }
		public UnlockCondition UnlockCondition { get; set; }
		public int Minutes { get; set; }
		/// <summary>
		/// Holds the raw nullable value that the field table and accessors read and write at index
		/// 10; public callers read RequiredTicketCount instead.
		/// </summary>
		internal int? RequiredTicketCountInternal { get; set; }
		public ItemLotteryItem[] Rewards { get; set; }
		public BonusAbilityRankLotteryItem[] BonusAbilityRankLotteryItems { get; set; }
		public ItemLotteryTable RareRewardLotteryTable { get; set; }
		public string Memo { get; set; }

		/// <summary>
		/// The parameterless call made by the registered factory yields Id 0, null references,
		/// DungeonBgmType.Normal and a null ticket count.
		/// </summary>
		public ExpeditionMaster(int id = 0, int order = 0, string name = null, string description = null, int imageId = 0, int mapChipId = 0, DungeonBgmType bgm = DungeonBgmType.Normal, string unlockMessage = null, UnlockCondition unlockCondition = null, int minutes = 0, int? requiredTicketCountInternal = null, ItemLotteryItem[] rewards = null, BonusAbilityRankLotteryItem[] bonusAbilityRankLotteryItems = null, ItemLotteryTable rareRewardLotteryTable = null, string memo = null)
		{
			Id = id;
			Order = order;
			Name = name;
			Description = description;
			ImageId = imageId;
			MapChipId = mapChipId;
			Bgm = bgm;
			UnlockMessage = unlockMessage;
			UnlockCondition = unlockCondition;
			Minutes = minutes;
			RequiredTicketCountInternal = requiredTicketCountInternal;
			Rewards = rewards;
			BonusAbilityRankLotteryItems = bonusAbilityRankLotteryItems;
			RareRewardLotteryTable = rareRewardLotteryTable;
			Memo = memo;
		}

		static ExpeditionMaster()
		{
			// Indices here must line up with every accessor switch below. The true flags mark the
			// seven value-typed fields, which are exactly the ones GetNumber and SetNumber handle.
			var fields = new RecordFieldInfo[]
			{
				new RecordFieldInfo(typeof(int), "id", 0, true),
				new RecordFieldInfo(typeof(int), "order", 1, true),
				new RecordFieldInfo(typeof(string), "name", 2, false),
				new RecordFieldInfo(typeof(string), "description", 3, false),
				new RecordFieldInfo(typeof(int), "image_id", 4, true),
				new RecordFieldInfo(typeof(int), "map_chip_id", 5, true),
				new RecordFieldInfo(typeof(DungeonBgmType), "bgm", 6, true),
				new RecordFieldInfo(typeof(string), "unlock_message", 7, false),
				new RecordFieldInfo(typeof(UnlockCondition), "unlock_condition", 8, false),
				new RecordFieldInfo(typeof(int), "minutes", 9, true),
				new RecordFieldInfo(typeof(int?), "required_ticket_count_internal", 10, true),
				new RecordFieldInfo(typeof(ItemLotteryItem[]), "rewards", 11, false),
				new RecordFieldInfo(typeof(BonusAbilityRankLotteryItem[]), "bonus_ability_rank_lottery_items", 12, false),
				new RecordFieldInfo(typeof(ItemLotteryTable), "rare_reward_lottery_table", 13, false),
				new RecordFieldInfo(typeof(string), "memo", 14, false),
			};
			TypeRepository.Register(typeof(ExpeditionMaster), new ComplexTypeInfo(typeof(ExpeditionMaster), fields, 820687893, () => new ExpeditionMaster(), null));
		}

		object IRecordAccessor.Get(int index)
		{
			switch (index)
			{
				case 0: return Id;
				case 1: return Order;
				case 2: return Name;
				case 3: return Description;
				case 4: return ImageId;
				case 5: return MapChipId;
				case 6: return Bgm;
				case 7: return UnlockMessage;
				case 8: return UnlockCondition;
				case 9: return Minutes;
				case 10: return RequiredTicketCountInternal;
				case 11: return Rewards;
				case 12: return BonusAbilityRankLotteryItems;
				case 13: return RareRewardLotteryTable;
				case 14: return Memo;
				default: return null;
			}
		}

		/// <summary>
		/// Reference-typed indices 2, 3, 7, 8 and 11 to 14 fall to the default case and return
		/// default(Number).
		/// </summary>
		Number IRecordNumberAccessor.GetNumber(int index)
		{
			switch (index)
			{
				case 0: return (Number)Id;
				case 1: return (Number)Order;
				case 4: return (Number)ImageId;
				case 5: return (Number)MapChipId;
				case 6: return (Number)(int)Bgm;
				case 9: return (Number)Minutes;
				case 10: return (Number)RequiredTicketCountInternal;
				default: return default(Number);
			}
		}

		void IRecordAccessor.Set(int index, object value)
		{
			switch (index)
			{
				case 0: Id = (int)value; break;
				case 1: Order = (int)value; break;
				case 2: Name = (string)value; break;
				case 3: Description = (string)value; break;
				case 4: ImageId = (int)value; break;
				case 5: MapChipId = (int)value; break;
				case 6: Bgm = (DungeonBgmType)value; break;
				case 7: UnlockMessage = (string)value; break;
				case 8: UnlockCondition = (UnlockCondition)value; break;
				case 9: Minutes = (int)value; break;
				// Unboxing to int? accepts null, so the ticket count can be cleared here, and
				// RequiredTicketCount then reports 0.
				case 10: RequiredTicketCountInternal = (int?)value; break;
				case 11: Rewards = (ItemLotteryItem[])value; break;
				case 12: BonusAbilityRankLotteryItems = (BonusAbilityRankLotteryItem[])value; break;
				case 13: RareRewardLotteryTable = (ItemLotteryTable)value; break;
				case 14: Memo = (string)value; break;
			}
		}

		void IRecordNumberAccessor.SetNumber(int index, Number value)
		{
			switch (index)
			{
				case 0: Id = (int)value; break;
				case 1: Order = (int)value; break;
				case 4: ImageId = (int)value; break;
				case 5: MapChipId = (int)value; break;
				case 6: Bgm = (DungeonBgmType)(int)value; break;
				case 9: Minutes = (int)value; break;
				case 10: RequiredTicketCountInternal = (int?)value; break;
			}
		}

		Identity IIdentifiable.Id { get { return IdentityExtensions.ToIdentity(Id); } }

		private MasterRepository MasterRepository { get { return _masters; } }

		/// <summary>
		/// Forwards the repository to UnlockCondition, the Rewards array and
		/// RareRewardLotteryTable, skipping any that are null. BonusAbilityRankLotteryItems get it
		/// only at draw time, through LotteryAbility.
		/// </summary>
		void IDependent<MasterRepository>.SetRepository(MasterRepository repository)
		{
			_masters = repository;
			if (UnlockCondition != null) DependentExtensions.SetRepository<MasterRepository>(UnlockCondition, repository);
			if (Rewards != null) DependentExtensions.SetRepository<ItemLotteryItem, MasterRepository>(Rewards, repository);
			if (RareRewardLotteryTable != null) DependentExtensions.SetRepository<MasterRepository>(RareRewardLotteryTable, repository);
		}
	}
}
