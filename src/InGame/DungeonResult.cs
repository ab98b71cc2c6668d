/*
 * Turns saved DungeonResultData into a DungeonResult. It attaches the master repository to the
 * player data and its items, uses the result type to choose which items come home, and builds the
 * AdventureResult with equipment slots and a score. CalcScore adds exp, gold and a bonus per
 * floor, clamped to the int range.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BrateVo.DotRike;

namespace InGame
{
	/// <summary>
	/// 冒険の結果：ランキングに残す AdventureResult と、持ち帰るアイテム、図鑑の達成、プレイ時間。
	/// 保存された DungeonResultData から Create で作ります（MainSystem.GetDungeonResult）。
	/// </summary>
	public class DungeonResult
	{
		/// <summary>スコアに加える、到達したフロア 1 つあたりの点</summary>
		public const int FloorScore = 1000;

		/// <summary>
		/// Stores the arrays as given, with no copy and no null check.
		/// </summary>
		public DungeonResult(DungeonResultType resultType, AdventureResult adventureResult, Item[] baggageItems, int[] equippedItemIds,
			int[] cursedEquippedItemIds, GalleryAchievement[] galleryAchievements, int dungeonPlayTimeSeconds)
		{
			ResultType = resultType;
			AdventureResult = adventureResult;
			BaggageItems = baggageItems;
			EquippedItemIds = equippedItemIds;
			CursedEquippedItemIds = cursedEquippedItemIds;
			GalleryAchievements = galleryAchievements;
			DungeonPlayTimeSeconds = dungeonPlayTimeSeconds;
		}

		public DungeonResultType ResultType { get; private set; }

		public AdventureResult AdventureResult { get; private set; }

		/// <summary>持ち帰るアイテム（次の持ち物になります）</summary>
		public Item[] BaggageItems { get; private set; }

		/// <summary>持ち帰るアイテムのうち装備しているものの ID</summary>
		public int[] EquippedItemIds { get; private set; }

		/// <summary>持ち帰る装備のうち呪われているものの ID</summary>
		public int[] CursedEquippedItemIds { get; private set; }

		/// <summary>このダンジョンで増えた図鑑の達成</summary>
		public GalleryAchievement[] GalleryAchievements { get; private set; }

		/// <summary>図鑑の総プレイ時間に足す秒数</summary>
		public int DungeonPlayTimeSeconds { get; private set; }

		/// <summary>冒険にかかった秒数（内側タイムの判定）</summary>
		public int ElapsedSeconds { get { return AdventureResult.ElapsedSeconds; } }

		/// <summary>
		/// 保存された結果から作ります。持ち帰るアイテムは結果の種類で決まります：クリアとすべて持って脱出は持ち物すべて、
		/// 装備だけ持って脱出は装備しているもの、武器と盾だけ持って脱出と建て直し（動画）は装備している武器と盾、
		/// 死亡・中断は何も持ち帰りません。
		/// </summary>
		public static DungeonResult Create(MasterRepository masters, DungeonResultType resultType, DungeonResultManager dungeonResultManager, DungeonMaster dungeonMaster)
		{
			var data = dungeonResultManager.ResultData;
			var player = data.PlayerInterruptionData;
			if (player != null)
			{
				GeneratedCommon.Dependency.DependentExtensions.SetRepository(player, masters);
			}

			// Missing player data or a null item list yields no items; null entries and entries
			// without an Item are dropped.
			var allItems = player == null || player.Items == null
				? new Item[0]
				: player.Items.Where(e => e != null && e.Item != null).Select(e => e.Item).ToArray();
			foreach (var item in allItems)
			{
				GeneratedCommon.Dependency.DependentExtensions.SetRepository(item, masters);
			}

			var equippedIds = player == null || player.EquipmentItemIds == null ? new int[0] : player.EquipmentItemIds;
			// Equipped items are matched by item Id against EquipmentItemIds; ids with no matching
			// item are ignored.
			var equippedItems = allItems.Where(e => equippedIds.Contains(e.Id)).ToArray();

			Item[] baggageItems;
			switch (resultType)
			{
				case DungeonResultType.GameClear:
				case DungeonResultType.EscapeWithAllItems:
					baggageItems = allItems;
					break;

				case DungeonResultType.EscapeWithOnlyEquipments:
					baggageItems = equippedItems;
					break;

				case DungeonResultType.EscapeWithOnlyWeaponAndShield:
				case DungeonResultType.MovieRetry:
					baggageItems = equippedItems.Where(IsWeaponOrShield(masters)).ToArray();
					break;

				// Any result type not listed above takes nothing home.
				default:
					baggageItems = new Item[0];
					break;
			}

			// Baggage from a full escape can include unequipped items, so only the ids also found
			// in equippedIds are listed as equipped, and the cursed ids are a subset of these.
			var baggageEquippedIds = baggageItems.Where(e => equippedIds.Contains(e.Id)).Select(e => e.Id).ToArray();
			var cursedEquippedIds = baggageItems.Where(e => equippedIds.Contains(e.Id) && e.IsCursed).Select(e => e.Id).ToArray();

			// Equipment slots come from all equipped items rather than from the baggage, so a
			// death still records what was worn.
			var adventureResult = CreateAdventureResult(masters, resultType, data, player, equippedItems, dungeonMaster);

			return new DungeonResult(
				resultType,
				adventureResult,
				baggageItems,
				baggageEquippedIds,
				cursedEquippedIds,
				data.GalleryAchievements ?? new GalleryAchievement[0],
				data.ElapsedTime);
		}

		private static Func<Item, bool> IsWeaponOrShield(MasterRepository masters)
		{
			return item =>
			{
				// An item whose master cannot be found counts as neither a weapon nor a shield.
				var master = masters.GetItem(item.ItemMasterId);
				return master != null && (master.Type == ItemCategoryType.Weapon || master.Type == ItemCategoryType.Shield);
			};
		}

		private static AdventureResult CreateAdventureResult(MasterRepository masters, DungeonResultType resultType, DungeonResultData data,
			PlayerInterruptionData player, IEnumerable<Item> equippedItems, DungeonMaster dungeonMaster)
		{
			RewardItem weapon = null;
			RewardItem shield = null;
			RewardItem accessory = null;
			foreach (var item in equippedItems)
			{
				var master = masters.GetItem(item.ItemMasterId);
				if (master == null)
					continue;

				var reward = new RewardItem(item.ItemMasterId, item.Value);
				GeneratedCommon.Dependency.DependentExtensions.SetRepository(reward, masters);
				// If two equipped items share a category, the later one fills the slot; other
				// categories fill no slot.
				switch (master.Type)
				{
					case ItemCategoryType.Weapon: weapon = reward; break;
					case ItemCategoryType.Shield: shield = reward; break;
					case ItemCategoryType.Accessory: accessory = reward; break;
				}
			}

			// Without player data, level defaults to 1 and exp and gold to 0.
			var level = player == null ? 1 : player.Level;
			var exp = player == null ? 0 : player.Exp;
			var gold = player == null ? 0 : player.Gold;
			// A negative floor number is clamped to 0 so that it cannot lower the score.
			var completedFloorNumber = Math.Max(0, data.FloorNumber);

			var result = new AdventureResult(
				null,
				dungeonMaster != null ? dungeonMaster.Id : data.DungeonId,
				data.PlayerCharacterMasterId,
				resultType,
				data.ResultOutlineMessage,
				level,
				exp,
				player == null ? 0 : player.MaxHp,
				player == null ? 0 : player.Power,
				player == null ? 0 : player.MaxPower,
				gold,
				weapon,
				shield,
				accessory,
				data.DungeonTurnCount,
				data.ElapsedTime,
				completedFloorNumber,
				data.LapRecordsSeconds ?? new int[0],
				CalcScore(exp, gold, completedFloorNumber),
				player != null && player.IsSkinDiving,
				data.IsStartFromCheckpoint,
				DateTimeOffset.Now);
			GeneratedCommon.Dependency.DependentExtensions.SetRepository(result, masters);
			return result;
		}

		/// <summary>スコア：経験値とゴールドに、到達したフロアごとの点を足したもの</summary>
		public static int CalcScore(int exp, int gold, int completedFloorNumber)
		{
			// The sum is computed as a long so it cannot overflow: exp 500, gold 300 and floor 12
			// give 500 + 300 + 12000 = 12800. The result is then clamped to 0 through
			// int.MaxValue.
			long score = (long)exp + gold + (long)completedFloorNumber * FloorScore;
			return (int)Math.Min(int.MaxValue, Math.Max(0, score));
		}
	}
}
