/*
 * Tracks gallery progress made in one dungeon: enemy kill and crystal-drop counts, and which item
 * or equipment entries were obtained. Record methods map an enemy or item master id to the first
 * gallery master that lists it, and ignore ids that no gallery entry lists. Enemy counts are
 * two-element arrays keyed by gallery id, and items are a set of gallery ids.
 * ToGalleryAchievements builds results in gallery order, while the two interruption methods
 * flatten the same state into sorted int arrays that the three-argument constructor reads back.
 */
using System.Collections.Generic;
using System.Linq;
using BrateVo.DotRike;

namespace InGame
{
	/// <summary>
	/// ダンジョン中に増えた図鑑の達成（敵の撃破数・クリスタルを落とした数、アイテムの入手）を記録します。
	/// 結果で図鑑に足し込まれ、中断データには int の配列で保存されます。
	/// </summary>
	public class DungeonAchievementRecorder
	{
		/// <summary>EnemyAchievements の 1 件の int の数：図鑑マスタ ID、撃破数、クリスタルを落とした数</summary>
		private const int EnemyRecordLength = 3;

		private readonly MasterRepository _masters;
		/// <summary>
		/// Keyed by gallery master id, not enemy master id; each value is [kills, crystal drops].
		/// </summary>
		private readonly Dictionary<int, int[]> _enemies = new Dictionary<int, int[]>();
		private readonly HashSet<int> _items = new HashSet<int>();

		public DungeonAchievementRecorder(MasterRepository masters)
			: this(masters, null, null)
		{
		}

		/// <summary>中断データから再開します。</summary>
		public DungeonAchievementRecorder(MasterRepository masters, int[] enemyAchievements, int[] itemAchievements)
		{
			_masters = masters;

			if (enemyAchievements != null)
			{
				// Reads whole triples only, so an incomplete record at the end is skipped: a
				// length of 7 reads the triples at 0 and 3 and drops the last int. If a key
				// appears twice, the later triple wins.
				for (var i = 0; i + EnemyRecordLength <= enemyAchievements.Length; i += EnemyRecordLength)
				{
					_enemies[enemyAchievements[i]] = new[] { enemyAchievements[i + 1], enemyAchievements[i + 2] };
				}
			}

			if (itemAchievements != null)
			{
				foreach (var id in itemAchievements)
				{
					_items.Add(id);
				}
			}
		}

		/// <summary>敵を倒した</summary>
		public void RecordEnemyKilled(int enemyMasterId)
		{
			// counts is the array stored in _enemies, so the increment updates the record in
			// place.
			var counts = GetEnemyCounts(enemyMasterId);
			if (counts != null)
				counts[0]++;
		}

		/// <summary>敵がクリスタルを落とした</summary>
		public void RecordEnemyCrystalDropped(int enemyMasterId)
		{
			var counts = GetEnemyCounts(enemyMasterId);
			if (counts != null)
				counts[1]++;
		}

		/// <summary>アイテムを手に入れた</summary>
		public void RecordItem(int itemMasterId)
		{
			// The set holds the gallery master id, not the item master id.
			var master = FindItemGalleryMaster(itemMasterId);
			if (master != null)
				_items.Add(master.Id);
		}

		/// <summary>このダンジョンでの敵の達成（記録がなければ 0 件の達成）</summary>
		public GalleryAchievementEnemy GetEnemyAchievement(GalleryMasterEnemy galleryMaster)
		{
			int[] counts;
			// If the key is absent, counts stays null and both counts are reported as 0.
			_enemies.TryGetValue(galleryMaster.Id, out counts);
			var achievement = new GalleryAchievementEnemy(galleryMaster.Id, galleryMaster.EnemyMasterId,
				counts == null ? 0 : counts[0], counts == null ? 0 : counts[1]);
			GeneratedCommon.Dependency.DependentExtensions.SetRepository(achievement, _masters);
			return achievement;
		}

		/// <summary>このダンジョンでのアイテム・装備の達成</summary>
		public GalleryAchievementItem GetItemAchievement(GalleryMaster galleryMaster)
		{
			// Any master that is not a GalleryMasterItem is cast to GalleryMasterEquipment, so
			// callers must pass one of those two kinds.
			var itemMasterId = galleryMaster is GalleryMasterItem
				? ((GalleryMasterItem)galleryMaster).ItemMasterId
				: ((GalleryMasterEquipment)galleryMaster).ItemMasterId;
			var achievement = new GalleryAchievementItem(galleryMaster.Id, itemMasterId, _items.Contains(galleryMaster.Id));
			GeneratedCommon.Dependency.DependentExtensions.SetRepository(achievement, _masters);
			return achievement;
		}

		/// <summary>結果に渡す、このダンジョンで増えた達成</summary>
		public GalleryAchievement[] ToGalleryAchievements()
		{
			var result = new List<GalleryAchievement>();
			foreach (var master in _masters.Gallerys)
			{
				var enemy = master as GalleryMasterEnemy;
				if (enemy != null)
				{
					// Only enemy entries that have a record are included; gallery entries this
					// dungeon never touched are left out.
					if (_enemies.ContainsKey(enemy.Id))
						result.Add(GetEnemyAchievement(enemy));
				}
				else if (_items.Contains(master.Id))
				{
					result.Add(GetItemAchievement(master));
				}
			}
			return result.ToArray();
		}

		public int[] ToEnemyAchievementInterruptionData()
		{
			// Sorting by key gives a fixed order; each entry becomes gallery id, kills, crystals,
			// which is the EnemyRecordLength layout the constructor reads.
			return _enemies
				.OrderBy(x => x.Key)
				.SelectMany(x => new[] { x.Key, x.Value[0], x.Value[1] })
				.ToArray();
		}

		public int[] ToItemAchievementInterruptionData()
		{
			return _items.OrderBy(x => x).ToArray();
		}

		private int[] GetEnemyCounts(int enemyMasterId)
		{
			// If several gallery entries list the same enemy master id, the first in Gallerys
			// wins.
			var master = _masters.Gallerys
				.OfType<GalleryMasterEnemy>()
				.FirstOrDefault(x => x.EnemyMasterIds != null && x.EnemyMasterIds.Contains(enemyMasterId));
			if (master == null)
				return null;

			int[] counts;
			if (!_enemies.TryGetValue(master.Id, out counts))
			{
				counts = new int[2];
				_enemies.Add(master.Id, counts);
			}
			return counts;
		}

		/// <summary>
		/// Item galleries are searched before equipment galleries, so an id listed in both resolves
		/// to the item entry.
		/// </summary>
		private GalleryMaster FindItemGalleryMaster(int itemMasterId)
		{
			foreach (var master in _masters.Gallerys)
			{
				var item = master as GalleryMasterItem;
				if (item != null && item.ItemMasterIds != null && item.ItemMasterIds.Contains(itemMasterId))
					return item;
			}
			foreach (var master in _masters.Gallerys)
			{
				var equipment = master as GalleryMasterEquipment;
				if (equipment != null && equipment.ItemMasterIds != null && equipment.ItemMasterIds.Contains(itemMasterId))
					return equipment;
			}
			return null;
		}
	}
}
