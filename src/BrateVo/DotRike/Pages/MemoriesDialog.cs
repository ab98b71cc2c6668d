/*
 * A menu dialog that lists memory-related destinations and closes with the chosen
 * MemoriesDialogResult. Binding fills the list view with eight fixed rows; the only model data
 * they use is gallery progress. A row can be chosen by click or by gamepad scroll selection, and
 * both close with that row's result. StartInternal setup runs once, while the list contents, click
 * subscription and help playback are redone each time a model is bound.
 */
using System;
using System.Linq;
using WelneLio;
using WelneLio.UI.Controls;
using TaskNavigation.Navigatables.Dialogs;
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using BrateVo.DotRike.Common;
using BrateVo.DotRike.Dialog;
using BrateVo.DotRike.Game.Children;
using GeneratedCommon.Data;
using TaskNavigation.Navigatables;
using UniRx;
using GeneratedCommon.Tasks;
using BrateVo.DotRike.UI;
using BrateVo.DotRike.Pages.Home;
using BrateVo.DotRike.Pages.Dungeon;
using System.Reactive.Linq;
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
			// Gamepad B mirrors the close button and returns Cancel, which differs from every row
			// result.
			controller.ClickButtonDown (GamePadController.Button.B, _closeButton, Disposables, () => this.Close (
				MemoriesDialogResult.Cancel
			), true);

			// 入力補助
			var scroll = new GamePadScroll (
				controller,
				_scrollRect,
				(index) => {
					// The gamepad index is read back through ItemsSource, so it assumes the rows
					// are MemoriesContentModel instances in CreateContentModels order: index 0 is
					// Ranking and index 1 is the enemy gallery.
					var result = (MemoriesContentModel)_contentListView.ItemsSource [index];
					this.Close (result.MemoriesDialogResult);
				}
			);
			Disposables.Add (scroll);
		}

		private void SetBindingThis (MemoriesDialogModel value)
		{
			_contentListView.DataContext = CreateContentModels (value).ToArray ();
			// A row click closes the dialog with that row's own result. The subscription goes into
			// DataContextDisposables with the rest of the per-model binding.
			DataContextDisposables.Add (_contentListView.ItemClicked.Subscribe ((MemoriesContentModel m) => this.Close (m.MemoriesDialogResult)));

			var help = GetDataBagValue<HelpManager> ();
			// The help call is started without awaiting it, so binding continues immediately.
			help.PlayHelpAsync (2004).FireAndForget ();
		}

		IEnumerable<MemoriesContentModel> CreateContentModels (MemoriesDialogModel value)
		{
			// Eight rows in a fixed order. Only the three gallery rows carry a progress fraction;
			// the others get null and show no progress.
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
