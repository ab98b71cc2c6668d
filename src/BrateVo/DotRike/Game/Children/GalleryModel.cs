/*
 * Tracks gallery progress by comparing completion against the master gallery list, listing reward
 * gifts whose thresholds are met, building new achievement records and merging incoming
 * achievements into the synced repository. Masters and Repository are both read through Parent, so
 * the model keeps no state of its own. Each write goes through Repository.ChangeImmediate with
 * SyncDifferenceItem entries keyed by inventory name, and several writes then call Parent.SaveAll.
 * The total and current counts use the same weighting, in which an enemy entry can be worth two
 * points because of crystals.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using GeneratedCommon.Dependency;
using GeneratedCommon.Repository;
using WelneLio.Inventories;
using BrateVo.DotRike.Game.Storages;

namespace BrateVo.DotRike.Game.Children
{
	public class GalleryModel : ChildModelBase
	{
		#region General

		MasterRepository Masters { get { return this.Parent.Masters; } }
		SyncRepository Repository { get { return this.Parent.Repository; } }

		public INotifyItemChangedInventory<GalleryAchievement> GalleryAchievements
		{
			get { return Repository.GalleryAchievements; }
		}

		public IEnumerable<int> OpenedGalleryGiftIds
		{
			get { return Repository.OpenedGalleryGiftIds.Items.Select(x => x.Value); }
		}

		public int GetGalleryTotalCount()
		{
			int totalCount = 0;
			foreach(var g in Masters.Gallerys)
			{
				switch(g.Discriminator)
				{
				case GalleryMasterType.Enemy:
					// An enemy entry is worth 2 when its first enemy master drops crystals,
					// otherwise 1. For example, masters {crystal enemy, item, non-crystal enemy}
					// give 2 + 1 + 1 = 4.
					totalCount += ((GalleryMasterEnemy)g).EnemyMaster.First().IsDropCrystal ? 2 : 1;
					break;
				default:
					totalCount += 1;	// +1
					break;
				}
			}

			return totalCount;
		}

		public int GetGalleryCurrentCount()
		{
			int currentCount = 0;
			foreach(var ga in Repository.GalleryAchievements.Items)
			{
				switch(ga.Discriminator)
				{
				case GalleryAchievementType.Enemy:
					// An enemy record counts 2 once at least one crystal has dropped, otherwise 1.
					// This matches the weighting in GetGalleryTotalCount, so an enemy with
					// CrystalDroppedCount 0 gives 1 of its possible 2.
					currentCount += ((GalleryAchievementEnemy)ga).CrystalDroppedCount > 0 ? 2 : 1;
					break;
				default:
					currentCount += 1;	// +1
					break;
				}
			}

			return currentCount;
		}

		public IEnumerable<GalleryReward> GetGalleryRewards()
		{
			var currentCount = this.GetGalleryCurrentCount();
			var rewards = this.Masters.GalleryRewardSettingMaster.Rewards;
			foreach(var reward in rewards)
			{
				// A reward is offered only once the weighted current count reaches its Count. With
				// a current count of 5, a reward with Count 6 is skipped and one with Count 5 is
				// kept.
				if(currentCount < reward.Count) continue;

				var openedReward = 
					this.Repository.OpenedGalleryGiftIds.GetItem(reward.GiftMasterId.ToIdentity());
				// A gift id already stored in OpenedGalleryGiftIds means the reward was claimed,
				// so it is left out.
				if(openedReward != default(Id)) continue;

				yield return reward;
			}
		}

		/// <summary>
		/// 図鑑リワードを開封
		/// </summary>
		/// <param name="giftMasterId">Gift master identifier.</param>
		public void OpenGalleryReward(int giftMasterId)
		{
			// Returning here keeps the gift's items from being added twice for the same id through
			// this method.
			var opend = this.Repository.OpenedGalleryGiftIds.Items.Any(x => x.Value == giftMasterId);
			if(opend)
			{
				return;
			}

			var gift = this.Masters.GetGift(giftMasterId);
			if(gift == null)	return;

			// The opened id is recorded before the items are granted. No SaveAll is called here.
			Repository.ChangeImmediate(new [] {
				new SyncDifferenceItem("OpenedGalleryGiftIds", 
				    InventoryItemChangedArg.Add(new Id(giftMasterId))),
			});

			this.Parent.ItemModel.AddStorehouseItems(gift.Items);
		}

		public int GetTotalGalleryRewardCount()
		{
			return this.Masters.GalleryRewardSettingMaster.Rewards.Count();
		}



		#endregion


		#region Enemy

		/// <summary>
		/// EnemyMaster idから新しい図鑑データを作る
		/// </summary>
		public GalleryAchievementEnemy CreateGalleryAchievementEnemy(int enemyMasterId, int killedCount = 0, int crystalDroppedCount = 0)
		{
			// The first gallery master whose EnemyMasterIds contains the id is used. The method
			// returns null when no master lists it.
			var master = this.Masters.Gallerys
				.OfType<GalleryMasterEnemy>()
				.FirstOrDefault(x => x.EnemyMasterIds.Contains(enemyMasterId));

			if(master == null)	return null;

			return this.CreateGalleryAchievementEnemy(master.Id, enemyMasterId, killedCount, crystalDroppedCount);
		}

		/// <summary>
		/// GalleryMaster idから新しい図鑑データを作る
		/// </summary>
		public GalleryAchievementEnemy CreateGalleryAchievementEnemy(
			int galleryMasterId, int enemyMasterId, int killedCount = 0, int crystalDroppedCount = 0)
		{
			var achievement = new GalleryAchievementEnemy(
				galleryMasterId, enemyMasterId, killedCount, crystalDroppedCount);

			// The master repository is attached to the new record, as in every factory method in
			// this class.
			achievement.SetRepository(this.Masters);

			return achievement;
		}

		#endregion



		#region Item, Equipment

		GalleryMaster GetGalleryMaster(int itemMasterId)
		{
			// Item galleries are searched before equipment galleries, so an id listed in both
			// resolves to the item entry.
			var itemMaster = this.Masters.Gallerys
				.OfType<GalleryMasterItem>()
				.FirstOrDefault(x => x.ItemMasterIds.Contains(itemMasterId));
			if(itemMaster != null) return itemMaster;

			var eqMaster = this.Masters.Gallerys
				.OfType<GalleryMasterEquipment>()
				.FirstOrDefault(x => x.ItemMasterIds.Contains(itemMasterId));
			if(eqMaster != null) return eqMaster;

			return null;
		}

		internal IEnumerable<GalleryAchievement> CreateGalleryAchievementItems(
			IEnumerable<int> itemMasterIds, bool isAcquired = false)
		{
			foreach (var itemMasterId in itemMasterIds)
			{
				// Item ids with no matching gallery master produce null and are skipped, so the
				// output can be shorter than the input.
				var achivement = this.CreateGalleryAchievementItem(
					itemMasterId, isAcquired);
				if(achivement == null)	continue;
				yield return achivement;
			}
		}

		/// <summary>
		/// ItemMaster idから新しい図鑑データを作る
		/// </summary>
		public GalleryAchievementItem CreateGalleryAchievementItem(
			int itemMasterId, bool isAcquired = false)
		{
			var master = this.GetGalleryMaster(itemMasterId);
			if(master == null)	return null;
			return this.CreateGalleryAchievementItem(master.Id, itemMasterId, isAcquired);
		}

		/// <summary>
		/// GalleryMaster idから新しい図鑑データを作る
		/// </summary>
		public GalleryAchievementItem CreateGalleryAchievementItem(
			int galleryMasterId, int itemMasterId, bool isAcquired = false)
		{
			var achievement = new GalleryAchievementItem(
				galleryMasterId, itemMasterId, isAcquired);

			achievement.SetRepository(this.Masters);

			return achievement;
		}

		public GalleryAchievementItem CreateGalleryAchievementItem(
			GalleryMaster galleryMaster, bool isAcquired = false)
		{
			// Any master that is not Item is cast as Equipment, so callers must pass only Item or
			// Equipment masters.
			var itemMasterId = 
				galleryMaster.Discriminator == GalleryMasterType.Item ? 
				((GalleryMasterItem)galleryMaster).ItemMasterId : 
				((GalleryMasterEquipment)galleryMaster).ItemMasterId;
			var achievement = new GalleryAchievementItem(
				galleryMaster.Id, itemMasterId, isAcquired);

			achievement.SetRepository(this.Masters);

			return achievement;
		}

		public void AddGalleryAchievements(IEnumerable<GalleryAchievement> galleryAchievement)
		{
			// ToArray runs the lazy generator fully, and that generator changes existing records
			// in place, so those changes are made before ChangeImmediate runs.
			var items = this.GetGalleryAchievementSyncDifferenceItems(galleryAchievement).ToArray();
			// When no difference is produced, nothing is written and nothing is saved.
			if(items.Any())
			{
				Repository.ChangeImmediate(items);
				this.Parent.SaveAll();
			}
		}

		internal IEnumerable<SyncDifferenceItem> GetGalleryAchievementSyncDifferenceItems(
			IEnumerable<GalleryAchievement> galleryAchievement)
		{
			foreach(var ga in galleryAchievement)
			{
				// Records are keyed by gallery master id, so there is one record for each gallery
				// entry.
				var exists = this.Repository.GalleryAchievements.GetItem(ga.GalleryMasterId.ToIdentity());

				if(exists == null)
				{
					yield return new SyncDifferenceItem("GalleryAchievements",
						InventoryItemChangedArg.Add(ga));
					continue;
				}
				else
				{
					switch(exists.Discriminator)
					{
					case GalleryAchievementType.Enemy:
						var enemyExists = (GalleryAchievementEnemy)exists;
						// Incoming counts are added onto the stored record, then an Update diff is
						// emitted. For example, stored kills 3 plus incoming 2 gives 5.
						enemyExists.KilledCount		+= ((GalleryAchievementEnemy)ga).KilledCount;
						enemyExists.CrystalDroppedCount += ((GalleryAchievementEnemy)ga).CrystalDroppedCount;

						yield return new SyncDifferenceItem("GalleryAchievements",
							InventoryItemChangedArg.Update(exists));
						break;

					default:
						// An item record is updated only when it goes from not acquired to
						// acquired. An incoming unacquired record never clears the flag.
						if(((GalleryAchievementItem)exists).IsAcquired || !((GalleryAchievementItem)ga).IsAcquired)
						{
							continue;
						}
						((GalleryAchievementItem)exists).IsAcquired = true;

						yield return new SyncDifferenceItem("GalleryAchievements",
							InventoryItemChangedArg.Update(exists));
						break;
					}
				}
			}
		}

		#endregion


		#region Debug
		public void DebugUnlockAllEnemyAchievements(bool isUnlockCrystal)
		{
			var diffs = new List<SyncDifferenceItem>();

			foreach(var m in this.Masters.Gallerys)
			{
				// Missing entries are created as unlocked. Existing ones still get an Update diff
				// even when nothing about them changed.
				var g = this.Repository.GalleryAchievements.GetItem(m.Id.ToIdentity());
				if(g == null)
				{
					switch(m.Discriminator)
					{
					case GalleryMasterType.Enemy:
						g = new GalleryAchievementEnemy(
							m.Id, ((GalleryMasterEnemy)m).EnemyMasterId, 1, 0);
						break;
					case GalleryMasterType.Item:
						g = new GalleryAchievementItem(
							m.Id, ((GalleryMasterItem)m).ItemMasterId, true);
						break;
					case GalleryMasterType.Equipment:
						g = new GalleryAchievementItem(
							m.Id, ((GalleryMasterEquipment)m).ItemMasterId, true);
						break;
					}
					g.SetRepository(this.Masters);
					diffs.Add(new SyncDifferenceItem("GalleryAchievements",
						InventoryItemChangedArg.Add(g)));
				}
				else
				{
					diffs.Add(new SyncDifferenceItem("GalleryAchievements",
						InventoryItemChangedArg.Update(g)));
				}

				// Each call adds one crystal drop to every crystal-dropping enemy, so repeated
				// calls keep raising the count.
				if(m.Discriminator == GalleryMasterType.Enemy && isUnlockCrystal)
				{
					var ge = (GalleryAchievementEnemy)g;
					if(ge.EnemyMaster.IsDropCrystal)
					{
						ge.CrystalDroppedCount++;
					}
				}
			}

			this.Repository.ChangeImmediate(diffs.ToArray());

			this.Parent.SaveAll();
		}

		public void DebugLockAllEnemyAchievements()
		{
			var diffs = new List<SyncDifferenceItem>();

			// Every achievement record is removed, whatever its type.
			foreach(var g in this.Repository.GalleryAchievements.Items)
			{
				var diff = new SyncDifferenceItem("GalleryAchievements",
					InventoryItemChangedArg.Remove(g));
				diffs.Add(diff);
			}

			this.Repository.ChangeImmediate(diffs.ToArray());

			this.Parent.SaveAll();
		}

		#endregion



		#region DungeonPlayTimeSeconds

		public void AddTotalDungeonPlayTimeSeconds(int dungeonPlayTimeSeconds)
		{
			// The new total is the stored value plus the argument, for example 120 + 45 = 165. It
			// is written as an Update and then saved.
			var newValue = 
				this.Repository.TotalDungeonPlayTimeSeconds.Item + dungeonPlayTimeSeconds;

			this.Repository.ChangeImmediate(new[] {
				new SyncDifferenceItem(
					"TotalDungeonPlayTimeSeconds", InventoryItemChangedArg.Update(newValue)),
			});
			this.Parent.SaveAll();
		}

		#endregion



	}
}
