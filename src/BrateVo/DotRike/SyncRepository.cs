/*
 * Holds the player's synced data in memory as change-notifying items and inventories, and copies
 * it to and from SyncResult by reflection. Names comes from the SyncRepositoryProperties enum.
 * Each name must match a public property here and a property of SyncResult, and each property here
 * must be a generic type with one type argument. Reset builds an Update or Reset change for each
 * name and applies it. ChangeImmediate applies the given changes by name. ToSyncResult reads Items
 * or Item back into a new SyncResult.
 */
using System;
using System.Linq;
using System.Reflection;
using GeneratedCommon.Repository;
using WelneLio.Inventories;

namespace BrateVo.DotRike
{
	/// <summary>
	/// プレイヤーデータ (<see cref="SyncResult"/>) をメモリ上に持ち、変更を通知します。
	/// プロパティは <see cref="SyncRepositoryProperties"/> の名前で、<see cref="SyncResult"/> の同じ名前のフィールドに対応します。
	/// </summary>
	public class SyncRepository
	{
		/// <summary>
		/// Single values use NotifyItemChangedItem and collections use NotifyItemChangedInventory.
		/// Reset and ToSyncResult tell the two kinds apart by type.
		/// </summary>
		public INotifyItemChangedItem<int> Gold { get; } = new NotifyItemChangedItem<int>();
		public INotifyItemChangedItem<int> ExpeditionTicket { get; } = new NotifyItemChangedItem<int>();
		public INotifyItemChangedInventory<Id> EquippedItemIds { get; } = new NotifyItemChangedInventory<Id>();
		public INotifyItemChangedInventory<Item> BaggageItems { get; } = new NotifyItemChangedInventory<Item>();
		public INotifyItemChangedInventory<Item> StorehouseItems { get; } = new NotifyItemChangedInventory<Item>();
		public INotifyItemChangedInventory<Id> PurchasedExtendStorehouseCapacityProductMasterIds { get; } = new NotifyItemChangedInventory<Id>();
		public INotifyItemChangedItem<int?> LatestSelectedCharacterId { get; } = new NotifyItemChangedItem<int?>();
		public INotifyItemChangedInventory<Id> UnlockedCharacterIds { get; } = new NotifyItemChangedInventory<Id>();
		public INotifyItemChangedItem<bool> IsDungeonSalvation { get; } = new NotifyItemChangedItem<bool>();
		public INotifyItemChangedInventory<ActionRecordDungeon> DungeonRecords { get; } = new NotifyItemChangedInventory<ActionRecordDungeon>();
		public INotifyItemChangedInventory<GalleryAchievement> GalleryAchievements { get; } = new NotifyItemChangedInventory<GalleryAchievement>();
		public INotifyItemChangedInventory<ActionRecordExpedition> ExpeditionRecords { get; } = new NotifyItemChangedInventory<ActionRecordExpedition>();
		public INotifyItemChangedItem<CurrentExpedition> CurrentExpedition { get; } = new NotifyItemChangedItem<CurrentExpedition>();
		public INotifyItemChangedItem<ExpeditionCompleteInstantlyLog> ExpeditionCompleteInstantlyLog { get; } = new NotifyItemChangedItem<ExpeditionCompleteInstantlyLog>();
		public INotifyItemChangedItem<int> ExpeditionNetworkFailedCount { get; } = new NotifyItemChangedItem<int>();
		public INotifyItemChangedItem<int> ExpeditionValidationSuccessCount { get; } = new NotifyItemChangedItem<int>();
		public INotifyItemChangedInventory<ReadDrama> ReadDramas { get; } = new NotifyItemChangedInventory<ReadDrama>();
		public INotifyItemChangedInventory<ReadTips> ReadTips { get; } = new NotifyItemChangedInventory<ReadTips>();
		public INotifyItemChangedItem<bool> IsOpeningRead { get; } = new NotifyItemChangedItem<bool>();
		public INotifyItemChangedItem<bool> IsEndingRead { get; } = new NotifyItemChangedItem<bool>();
		public INotifyItemChangedItem<bool> IsAchievedTimeAttack { get; } = new NotifyItemChangedItem<bool>();
		public INotifyItemChangedInventory<Id> PurchasedShopMasterIds { get; } = new NotifyItemChangedInventory<Id>();
		public INotifyItemChangedInventory<Id> ShopLineupIds { get; } = new NotifyItemChangedInventory<Id>();
		public INotifyItemChangedInventory<Id> DungeonLineupIds { get; } = new NotifyItemChangedInventory<Id>();
		public INotifyItemChangedItem<bool> IsAcquiredBread { get; } = new NotifyItemChangedItem<bool>();
		public INotifyItemChangedItem<bool> IsHideAdBanner { get; } = new NotifyItemChangedItem<bool>();
		public INotifyItemChangedInventory<Id> OpenedDungeonRewardGiftIds { get; } = new NotifyItemChangedInventory<Id>();
		public INotifyItemChangedInventory<Id> OpenedOneTimeGiftIds { get; } = new NotifyItemChangedInventory<Id>();
		public INotifyItemChangedInventory<Id> OpenedGalleryGiftIds { get; } = new NotifyItemChangedInventory<Id>();
		public INotifyItemChangedItem<DateTimeOffset> OpenedDailyGiftDateTime { get; } = new NotifyItemChangedItem<DateTimeOffset>();
		public INotifyItemChangedItem<int> TotalDungeonPlayTimeSeconds { get; } = new NotifyItemChangedItem<int>();
		public INotifyItemChangedItem<bool?> IsAcquiredTrophy { get; } = new NotifyItemChangedItem<bool?>();

		/// <summary>
		/// Read once. A property missing from the enum is neither reset nor saved. A name with no
		/// matching property makes GetProperty return null, and the following GetValue throws.
		/// </summary>
		static readonly string[] Names = Enum.GetNames(typeof(SyncRepositoryProperties));

		/// <summary>変更を、その名前のプロパティに順に適用します。</summary>
		public void ChangeImmediate(params SyncDifferenceItem[] items)
		{
			// Applied in array order. Each Name is looked up as a public property, so an unknown
			// name throws.
			foreach (var item in items)
				Apply(GetType().GetProperty(item.Name).GetValue(this), item.Change);
		}

		/// <summary>全てのプロパティを保存データの値に置き換えます (変更として通知されます)。</summary>
		public void Reset(SyncResult result)
		{
			foreach (var name in Names)
			{
				var property = GetType().GetProperty(name);
				var value = typeof(SyncResult).GetProperty(name).GetValue(result);
				var itemType = property.PropertyType.GetGenericArguments()[0];
				// The check uses the declared property type, which is the interface, so the
				// generic definition compares equal. For example, BaggageItems becomes
				// Reset<Item>(saved items) and Gold becomes Update<int>(saved gold).
				var change = property.PropertyType.GetGenericTypeDefinition() == typeof(INotifyItemChangedInventory<>)
					? Call(nameof(InventoryItemChangedArg.Reset), itemType, value)
					: Call(nameof(InventoryItemChangedArg.Update), itemType, value);
				Apply(property.GetValue(this), change);
			}
		}

		/// <summary>今の値を保存データにします。</summary>
		public SyncResult ToSyncResult()
		{
			var result = new SyncResult();
			foreach (var name in Names)
			{
				var value = GetType().GetProperty(name).GetValue(this);
				var target = typeof(SyncResult).GetProperty(name);
				// Inventories are recognised by an Items property on their runtime type. They are
				// copied into a new array of the SyncResult property's element type, so that
				// property must be an array. Single items copy their Item value as it is.
				var items = value.GetType().GetProperty(nameof(INotifyItemChangedInventory<Id>.Items));
				target.SetValue(result, items != null
					? ToArray((System.Collections.IEnumerable)items.GetValue(value), target.PropertyType.GetElementType())
					: value.GetType().GetProperty(nameof(INotifyItemChangedItem<Id>.Item)).GetValue(value));
			}
			return result;
		}

		/// <summary>
		/// Looks up a public Apply by name on the runtime type. If that type has more than one
		/// public Apply, GetMethod throws AmbiguousMatchException.
		/// </summary>
		static void Apply(object property, IInventoryItemChangedArg change) =>
			property.GetType().GetMethod("Apply").Invoke(property, new object[] { change });

		/// <summary>
		/// Finds the named static factory on InventoryItemChangedArg, closes it over itemType, and
		/// calls it with value as its single argument.
		/// </summary>
		static IInventoryItemChangedArg Call(string factory, Type itemType, object value) =>
			(IInventoryItemChangedArg)typeof(InventoryItemChangedArg).GetMethod(factory).MakeGenericMethod(itemType).Invoke(null, new[] { value });

		static Array ToArray(System.Collections.IEnumerable items, Type elementType)
		{
			// Items are first gathered into an object array, and Array.Copy then casts each one
			// into the typed array. Three Item values become an Item[3]; an empty collection gives
			// a zero-length array.
			var list = items.Cast<object>().ToArray();
			var array = Array.CreateInstance(elementType, list.Length);
			Array.Copy(list, array, list.Length);
			return array;
		}
	}
}
