using System;
using System.Linq;
using WelneLio;
using WelneLio.UI.Controls;
using TaskNavigation.Navigatables.Dialogs;
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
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
using BrateVo.DotRike.Pages.Dungeon;
using BrateVo.DotRike.Pages.Gameover;
using TaskStateMachine.Tasks.Targets;
using BrateVo.DotRike.Client.Game._03_Main._01_MainScene.Codes;
using BrateVo.Drama.Data;
using BcResponse.GameReliefTextResponse;
using BrateVo.DotRike.Common.Descriptions;
using BrateVo.DotRike.Game.Views.GameObjects.AttractionIcons;
using System.Reactive.Linq;
using BcResponse.WhoAmIResponse;
using BrateVo.DotRike.ResourceModel;

namespace BrateVo.DotRike.Pages
{
    [DataContextType(typeof(MemoriesDialogModel))]
    public class MemoriesDialog : ResultDialogBase<MemoriesDialogResult>, IDataContextType, IDialogUser, IAudioConsumer, IComposite
    {
		[SerializeField]
		private Text _titleText;
		[SerializeField]
		private ScrollRect _scrollRect;
		[SerializeField]
		private ListView _contentListView;
		[SerializeField]
		private CommonButton _closeButton;
		Type IDataContextType.DataContextType { get { return typeof(MemoriesDialogModel); } }
		public MemoriesDialogModel ViewModel { get { return (MemoriesDialogModel)(DataContext); } }

		private void OnStart ()
		{
			DataContextChanged.Subscribe (dc => {
				if (ViewModel == null) {
					return;
				}
				SetBindingThis (ViewModel);
			});
			SourcePropertyChangedEvent.Subscribe (value => {
				switch (value.EventArgs.PropertyName) {
				}
			});
			if (ViewModel != null) {
				SetBindingThis (ViewModel);
			}
		}

		protected override void StartInternal ()
		{
			base.StartInternal ();
			this.OnStart ();

			ScreenSetting.SetDialogScale (this);
			this.Play (SoundEffects.SystemOpenDialog);

			_titleText.text = TermDefinition.MemoriesDialog.Title;
			_closeButton.Label = TermDefinition.Common.Close;
			_closeButton.Sound = SoundEffects.SystemCancel;

			// 閉じる
			var controller = this.GetDataBagValue<GamePadController>();
			controller.ClickButtonDown (GamePadController.Button.B, _closeButton, Disposables, () => this.Close (
				MemoriesDialogResult.Cancel
			), true);

			// 入力補助
			var scroll = new GamePadScroll (
				controller,
				_scrollRect,
				(index) => {
					var result = (MemoriesContentModel)_contentListView.ItemsSource [index];
					this.Close (result.MemoriesDialogResult);
				}
			);
			Disposables.Add (scroll);
		}

		private void SetBindingThis (MemoriesDialogModel value)
		{
			_contentListView.DataContext = CreateContentModels (value).ToArray ();
			DataContextDisposables.Add (_contentListView.ItemClicked.Subscribe ((MemoriesContentModel m) => this.Close (m.MemoriesDialogResult)));

			var help = GetDataBagValue<HelpManager> ();
			help.PlayHelpAsync (2004).FireAndForget ();
		}

		IEnumerable<MemoriesContentModel> CreateContentModels (MemoriesDialogModel value)
		{
			yield return new MemoriesContentModel (TermDefinition.HomePage.Ranking, MemoriesDialogResult.Ranking);
			yield return new MemoriesContentModel (TermDefinition.GallerySelectionDialog.EnemyGallery, MemoriesDialogResult.EnemyGallery, value.GetGalleryProgress (GalleryMasterType.Enemy));
			yield return new MemoriesContentModel (TermDefinition.GallerySelectionDialog.ItemGallery, MemoriesDialogResult.ItemGallery, value.GetGalleryProgress (GalleryMasterType.Item));
			yield return new MemoriesContentModel (TermDefinition.GallerySelectionDialog.EquipmentGallery, MemoriesDialogResult.EquipmentGallery, value.GetGalleryProgress (GalleryMasterType.Equipment));
			yield return new MemoriesContentModel (TermDefinition.AdventureResultSelectionDialog.History, MemoriesDialogResult.History);
			yield return new MemoriesContentModel (TermDefinition.MemoriesDialog.BattleRecord, MemoriesDialogResult.BattleRecord);
			yield return new MemoriesContentModel (TermDefinition.RankingSelectionDialog.Achievement, MemoriesDialogResult.Achievements);
			yield return new MemoriesContentModel (TermDefinition.RankingSelectionDialog.Leaderbord, MemoriesDialogResult.Leaderboards);
		}
    }
}
