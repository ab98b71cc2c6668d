/*
 * View model for the play-record dialog, built as a snapshot. The constructor reads total play
 * time, the gallery count as current over total, and one content model per gallery reward in the
 * master data. Each reward is marked acquired when its GiftMasterId is among the gallery's opened
 * gift ids. The properties have private setters and are only set here.
 */
using System;
using System.Linq;
using WelneLio.ComponentModel;
using BrateVo.DotRike.Game.Children;
using WelneLio.Common;

namespace BrateVo.DotRike.Pages {
	public class PlayRecordDialogModel : DisposeOnDetachingBindableBase {
		GalleryModel _galleryModel;

		public PlayRecordDialogModel(MasterRepository masters, DungeonModel dungeonModel, GalleryModel galleryModel) {
			_galleryModel = galleryModel;

			this.TotalDungeonPlayTimeSeconds = dungeonModel.TotalDungeonPlayTimeSeconds;
			this.GalleryCount = new Fraction<int>(galleryModel.GetGalleryCurrentCount(), galleryModel.GetGalleryTotalCount());
			// Rewards keep master order, and IsAcquiredReward uses _galleryModel, which is
			// assigned first.
			this.ContentModels = masters.GalleryRewardSettingMaster.Rewards
				.Select(x => new PlayRecordGalleryRewardContentModel(x, IsAcquiredReward(x.GiftMasterId)))
				.ToArray();
		}

		public int TotalDungeonPlayTimeSeconds { get; private set; }
		public Fraction<int> GalleryCount { get; private set; }
		public PlayRecordGalleryRewardContentModel[] ContentModels { get; private set; }
		
		bool IsAcquiredReward(int giftMasterId) {
			return _galleryModel.OpenedGalleryGiftIds.Contains(giftMasterId);
		}
	}

}
