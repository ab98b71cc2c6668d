/*
 * View model behind the options menu. It is a thin wrapper that reads sign-in and
 * push-notification flags from the option model, gets menu items and the ad-banner state from the
 * home model, and gets the purchase product from the master data. It forwards toggles, the banner
 * unlock and config saving to those models.
 */
using WelneLio.ComponentModel;
using System.Collections.Generic;
using BrateVo.DotRike.Game.Children;
using WelneLio.Inventories;
using System;

namespace BrateVo.DotRike.Pages {
	public class OptionMenuDialogModel : DisposeOnDetachingBindableBase {
		OptionModel _optionModel;
		DungeonModel _dungeonModel;
		HomeModel _homeModel;
		MasterRepository _masters;

		public OptionMenuDialogModel(OptionModel optionModel, DungeonModel dungeonModel, HomeModel homeModel, MasterRepository masters) {
			_optionModel = optionModel;
			_dungeonModel = dungeonModel;
			_homeModel = homeModel;
			_masters = masters;
		}

		/// <summary>
		/// This is read straight from the option model and raises no change notification of its
		/// own.
		/// </summary>
		public bool IsSignin { get { return _optionModel.IsSignin; } }
		public bool UsePushNotifications { get { return _optionModel.UsePushNotifications; } }
		/// <summary>
		/// This is the only property here stored locally and raised through SetProperty.
		/// </summary>
		public bool IsLiveBroadcasting { get { return _isLiveBroadcasting; } set { SetProperty(ref _isLiveBroadcasting, value, nameof(IsLiveBroadcasting)); } }
		bool _isLiveBroadcasting;
		public ProductMaster HideAdBannerProductMaster { get { return _masters.HomeSettingMaster.HideAdBannerProductMaster; } }
		/// <summary>
		/// This exposes the home model's change stream, which the dialog uses to rebuild its menu.
		/// </summary>
		public IObservable<IInventoryItemChangedArg<bool>> HideAdBannerChanged { get { return _homeModel.HideAdBanner.Changed; } }
		
		public void ToggleIsSignin() {
			_optionModel.IsSignin = !_optionModel.IsSignin;
		}
		public void ToggleUsePushNotifications() {
			_optionModel.UsePushNotifications = !_optionModel.UsePushNotifications;
		}
		/// <summary>
		/// 広告を削除する。
		/// </summary>
		public void HideAdBanner() {
			_homeModel.UnlockHideAdBanner();
		}

		public IEnumerable<OptionMenu> GetOptionMenuItems() {
			return _homeModel.GetOptionMenuItems();
		}

		public void SaveClientConfig() {
			_optionModel.SaveClientConfig();
		}
	}
}
