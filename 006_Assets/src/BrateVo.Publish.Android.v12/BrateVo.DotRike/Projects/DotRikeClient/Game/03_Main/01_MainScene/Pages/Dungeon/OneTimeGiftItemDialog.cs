using System;
using System.Linq;
using WelneLio;
using WelneLio.UI.Controls;
using TaskNavigation.Navigatables.Dialogs;
using UnityEngine;
using UnityEngine.UI;
using BrateVo.DotRike.Audio;
using BrateVo.DotRike.Common.Dialogs;
using BrateVo.DotRike.Configuration;
using BrateVo.DotRike.Common;
using BrateVo.DotRike.Dialog;
using BrateVo.DotRike.Game.Children;
using BrateVo.DotRike.Game.Models;
using BrateVo.DotRike.Game.Repositories;
using BrateVo.DotRike.Services.StoreServicies;
using BrateVo.Domains;
using BrateVo.DotRike.StoreProvision;
using BrateVo.DotRike.StoreProvision.Personalities.PurchaseHistories;
using BcResponse.ShopResponse;
using GeneratedCommon.Data;
using BrateVo.DotRike.Product;
using BrateVo.Stores;
using TaskNavigation.Navigatables;
using BrateVo.DotRike.Notification;
using BrateVo.DotRike.Common.Notification;
using UniRx;
using GeneratedCommon.Tasks;
using BrateVo.DotRike.UI;
using TaskStateMachine.Tasks.Sources.Controllers;
using TaskStateMachine.Tasks.Sources;
using GeneratedCommon.Settings;
using BrateVo.DotRike.Scores;
using BrateVo.DotRike.Services;
using BrateVo.DotRike.Common.Pages;
using BrateVo.DotRike.Game.Repositories.Data;
using BrateVo.DotRike.Game.Views.GameObjects.HomePageTopbars;
using BrateVo.DotRike.Game.Apis;
using BrateVo.DotRike.Common.Controls;
using WelneLio.CommonTasks.Requests;
using BrateVo.DotRike.Common.Positions;
using BrateVo.DotRike.Game.Views.DtoHandlers;
using BrateVo.DotRike.Game.Models.Banners;
using BrateVo.DotRike.Game.Views.GameObjects.Shops;
using BrateVo.Common;
using BrateVo.DotRike.Pages.Home;
using BrateVo.DotRike.Pages.Events;
using BrateVo.DotRike.Pages.Gameover;
using TaskStateMachine.Tasks.Targets;
using BrateVo.DotRike.Client.Game._03_Main._01_MainScene.Codes;
using BrateVo.Drama.Data;
using BcResponse.GameReliefTextResponse;
using BrateVo.DotRike.Common.Descriptions;
using BrateVo.DotRike.Game.Views.GameObjects.AttractionIcons;
using System.Reactive.Linq;
using BcResponse.WhoAmIResponse;
using BrateVo.DotRike.Common.Thumbnail;
using BrateVo.Drama.Views;
using BrateVo.DotRike.ResourceModel;

namespace BrateVo.DotRike.Pages.Dungeon
{
    [DataContextType(typeof(OneTimeGiftItemDialogModel))]
    public class OneTimeGiftItemDialog : DialogBase, IDataContextType, IDialogUser, IAudioConsumer, IComposite
    {
		[SerializeField]
		private Text _titleText;
		[SerializeField]
		private GameObject _dramaActorContainer;
		[SerializeField]
		private ListView _itemListView;
		[SerializeField]
		private Text _messageText;
		[SerializeField]
		private CommonButton _closeButton;
		Type IDataContextType.DataContextType { get { return typeof(OneTimeGiftItemDialogModel); } }
		public OneTimeGiftItemDialogModel ViewModel { get { return (OneTimeGiftItemDialogModel)(DataContext); } }

		private void OnStart ()
		{
			DataContextChanged.Subscribe (dc => {
				if (ViewModel == null) {
					return;
				}

				this.SetBindingThis (this.ViewModel);
				this.SetItems (this.ViewModel
				== null ? null : this.ViewModel.Items);
			});
			this.SourcePropertyChangedEvent.Subscribe (value => {
				switch (value.EventArgs.PropertyName) {
					case "GiftMaster":
						break;	
					case "Items":
						this.SetItems (this.ViewModel
						== null ? null : this.ViewModel.Items);
						break;	
				}
			});
			if (ViewModel != null) {
				this.SetBindingThis (this.ViewModel);
				this.SetItems (this.ViewModel
				== null ? null : this.ViewModel.Items);
			}
		}
		const int GiftMaxDisplayCount = 4;

		protected override void StartInternal ()
		{
			base.StartInternal ();
			this.OnStart ();

			ScreenSetting.SetDialogScale (this);
			this.Play (SoundEffects.PlayerLevelUp);

			_closeButton.Label = TermDefinition.OneTimeGiftItemDialog.Receive;
			_closeButton.Sound = SoundEffects.SystemOk;
		}

		private void SetBindingThis (OneTimeGiftItemDialogModel value)
		{
			// 閉じる
			var controller = this.GetDataBagValue<GamePadController>();
			controller.ClickButtonDown (GamePadController.Button.B, _closeButton, DataContextDisposables, () => this.Close (
			), true);

			_titleText.text = value.Name;

			var info = value.GuideInfo;
			SetActor (info);
			_messageText.text = info.Message;
		}

		private void SetActor(GiftGuideInfo info)
		{
			var manager = this.GetDataBagValue<global::DramaManager>();
			var portrait = manager.GetActorPortraitPath(info.Actor);
			var viewObject =InGame.UnityUtils.CreateUIView(portrait, _dramaActorContainer);
			if (viewObject != null)
			{
				var rectTransform = viewObject.GetComponent<RectTransform>();
				rectTransform.anchoredPosition = Vector2.zero;
				rectTransform.localScale = Vector3.one;
				var face = manager.GetActorFacialPath(info.Actor);
				var animator = viewObject.GetComponent<Animator>();
				if (animator != null)
					animator.SetTrigger(face);
			}
		}

		private void SetItems (GiftItemContentModel[]value)
		{
			var items = value.Take(GiftMaxDisplayCount).ToArray();
			_itemListView.DataContext = items;
		}
    }
}
