/*
 * Runs the expedition-ticket shop dialog. TicketShopDialogModel mirrors the player's ticket count
 * from an ExpeditionModel and exposes one TicketShopContentModel per ticket master. The dialog
 * lists those models and shows the count. When an item is chosen by click or by gamepad, it opens
 * a purchase dialog. The model starts tracking the count only in OnFirstAttaching, which seeds the
 * value and subscribes to updates. The view redraws the count on binding and on each
 * ExpeditionTicket property change.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using GeneratedCommon.Tasks;
using WelneLio;
using WelneLio.ComponentModel;
using WelneLio.Inventories;
using WelneLio.UI.Controls;
using BrateVo.DotRike.Dialog;
using BrateVo.DotRike.Game.Children;
using BrateVo.DotRike.ResourceModel;
using System;
using BrateVo.DotRike.UI;
using BrateVo.Drama.Views.Unity;
using TaskNavigation.Navigatables.Dialogs;
using UnityEngine;
using UnityEngine.UI;

namespace BrateVo.DotRike.Pages.Home
{
	[DataContextType(typeof(TicketShopDialogModel))]
	public class TicketShopDialog : DialogBase, IDataContextType, IAudioConsumer, IDialogUser, IComposite
	{
		#region SerializeField

		[SerializeField]
		private Text _titleText;

		[SerializeField]
		private Text _contentListText;

		[SerializeField]
		private Text _ticketCountLabelText;

		[SerializeField]
		private Text _ticketCountValueText;

		[SerializeField]
		private ScrollRect _scrollRect;

		[SerializeField]
		private ListView _contentListView;

		[SerializeField]
		private CommonButton _closeButton;

		#endregion

		#region プロパティ

		Type IDataContextType.DataContextType => typeof(TicketShopDialogModel);

		public TicketShopDialogModel ViewModel => (TicketShopDialogModel)DataContext;

		#endregion

		#region メソッド

		private void OnStart()
		{
			this.DataContextChanged
					.Subscribe(dc =>
					{
						if (ViewModel == null)
						{
							return;
						}
						SetBindingThis(ViewModel);
						SetExpeditionTicket(ViewModel?.ExpeditionTicket ?? 0);
					});

			this.SourcePropertyChangedEvent
					.Subscribe(value =>
					{
						var e = value.EventArgs;
						var propName = e.PropertyName;
						switch (propName)
						{
							case nameof(ViewModel.ExpeditionTicket):
								// If the data context has been cleared by the time the property
								// changes, the count is shown as 0.
								SetExpeditionTicket(ViewModel?.ExpeditionTicket ?? 0);
								break;
						}
					});

			if (ViewModel != null)
			{
				SetBindingThis(ViewModel);
				SetExpeditionTicket(ViewModel?.ExpeditionTicket ?? 0);
			}
		}

		protected override void StartInternal()
		{
			base.StartInternal();

			OnStart();

			ScreenSetting.SetDialogScale(this);

			this.Play(SoundEffects.SystemOpenDialog);

			// The count label reuses the expedition selection dialog's wording rather than a
			// shop-specific term.
			_titleText.text = TermDefinition.TicketShopDialog.Title;
			_ticketCountLabelText.text = TermDefinition.ExpeditionSelectionDialog.TicketCounts;
			_closeButton.Label = TermDefinition.Common.Close;
			_closeButton.Sound = SoundEffects.SystemCancel;

			//ゲームパッドのキーバインドを行う
			var game = this.GetDataBagValue<GamePadController>();

			//Ｂボタン(ハードウェア側での決定)でキャンセルを実行する
			game.ClickButtonDown(GamePadController.Button.B, _closeButton, Disposables, () => Close(), true); ;
		}

		private void SetBindingThis(TicketShopDialogModel value)
		{
			// The empty-list message is shown only when ContentModels is null or has no items;
			// otherwise the text is cleared so it doesn't overlap the list.
			_contentListText.text = value.ContentModels.EmptyIfNull().Any() ? string.Empty : TermDefinition.ShopDialog.ListIsEmpty;
			_contentListView.DataContext = value.ContentModels;

			// Both input subscriptions go to DataContextDisposables instead of Disposables, and
			// each purchase task is started without being awaited.
			DataContextDisposables.Add(_contentListView.ItemClicked.Subscribe<TicketShopContentModel>(x => BuyAsync(value, x.Master).FireAndForget()));

			DataContextDisposables.Add(new GamePadScroll(this.GetDataBagValue<GamePadController>(), _scrollRect, index =>
			{
				// The gamepad index points into the list view's items, which are the ContentModels
				// assigned above, so the cast to TicketShopContentModel matches.
				var model = (TicketShopContentModel)_contentListView.ItemsSource[index];
				BuyAsync(value, model.Master).FireAndForget();
			}));
		}

		private void SetExpeditionTicket(int value)
		{
			_ticketCountValueText.text = string.Format(TermDefinition.ExpeditionSelectionDialog.TicketCountsFormat, value);
		}

		private Task BuyAsync(TicketShopDialogModel model, ExpeditionTicketMaster master)
		{
			// Purchase is refused with a message only when the count is strictly above the limit:
			// with a limit of 5, a count of 5 still proceeds and a count of 6 is refused.
			if (model.ExpeditionTicket > model.ExpeditionTicketPurchaseUpperLimit)
			{
				return this.GetDialogGroup().ShowAsync(TermDefinition.TicketShopDialog.TicketPurchaseUpperLimit);
			}

			// Otherwise a purchase dialog is built for the master's product with its confirm and
			// completion message formats, and the returned task follows the dialog group's
			// ShowAsync.
			var purchaseDialog = this.GetDataBagValue<DialogModelFactory>().CreatePurchase(
				master.ProductMaster,
				TermDefinition.PurchaseDialog.ConfirmPurchaseExpandMessageFormat,
				TermDefinition.PurchaseDialog.CompletedPurchaseAddesMessageFormat);

			return this.GetDialogGroup().ShowAsync(purchaseDialog);
		}

		#endregion

	}

	public class TicketShopDialogModel : DisposeOnDetachingBindableBase
	{
		/// <summary>
		/// Backing storage for ExpeditionTicket; SetProperty writes into this struct's field by ref
		/// and raises the cached ExpeditionTicketProperty args.
		/// </summary>
		private NotifyRecord _value;

		public TicketShopContentModel[] ContentModels;

		private BrateVo.DotRike.Game.Children.ExpeditionModel _model;

		private GameSettingMasterExpedition _setting;

		public TicketShopDialogModel(MasterRepository Masters, BrateVo.DotRike.Game.Children.ExpeditionModel expeditionModel)
		{
			_model = expeditionModel;
			_setting = Masters.ExpeditionSettingMaster;
			// The content list is turned into an array once here, so each dialog model keeps the
			// product list it was built with.
			ContentModels = CreateContentModels(Masters.ExpeditionSettingMaster.ExpeditionTicketMasters).ToArray();
		}

		public int ExpeditionTicket
		{
			get { return _value.ExpeditionTicket; }
			set { SetProperty(ref _value.ExpeditionTicket, value, ExpeditionTicketProperty); }
		}

		public int ExpeditionTicketPurchaseUpperLimit
		{
			get
			{
				return _setting.ExpeditionTicketPurchaseUpperLimit;
			}
		}

		private IEnumerable<TicketShopContentModel> CreateContentModels(IEnumerable<ExpeditionTicketMaster> masters)
		{
			return masters.Select(x => new TicketShopContentModel(x));
		}

		protected override void OnFirstAttaching()
		{
			base.OnFirstAttaching();

			// The update subscription is added to Disposables first, then the current item is
			// copied in so the count is correct before any update arrives.
			Disposables.Add(_model.ExpeditionTicket.ItemUpdated().Subscribe(x => ExpeditionTicket = x));

			// 初期値
			ExpeditionTicket = _model.ExpeditionTicket.Item;
		}

		private static readonly PropertyChangedEventArgs ExpeditionTicketProperty = new PropertyChangedEventArgs(nameof(ExpeditionTicket));
		struct NotifyRecord
		{
			public int ExpeditionTicket;
		}
	}
}
