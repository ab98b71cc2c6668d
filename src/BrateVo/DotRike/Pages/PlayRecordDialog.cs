/*
 * Play-record dialog that shows the total dungeon play time, gallery progress as text and a
 * slider, and a list of gallery rewards. Binding happens in OnStart, both for a model already
 * assigned and on later DataContextChanged events. Property change events refresh the play time
 * and the reward list. Static labels and the close button are set in StartInternal after the base
 * start.
 */
using GeneratedCommon;
using WelneLio;
using WelneLio.Common;
using WelneLio.UI.Controls;
using BrateVo.DotRike.ResourceModel;
using System;
using TaskNavigation;
using TaskNavigation.Navigatables.Dialogs;

namespace BrateVo.DotRike.Pages {
	[DataContextType(typeof(PlayRecordDialogModel))]
	public class PlayRecordDialog : DialogBase, IDataContextType, IAudioConsumer, IComposite {
		//static params.
		[UnityEngine.SerializeField] UnityEngine.UI.Text _titleText;
		[UnityEngine.SerializeField] UnityEngine.UI.Text _totalPlayTimeLabelText;
		[UnityEngine.SerializeField] UnityEngine.UI.Text _totalPlayTimeValueText;
		[UnityEngine.SerializeField] UnityEngine.UI.Text _galleryProgressLabelText;
		[UnityEngine.SerializeField] UnityEngine.UI.Text _galleryProgressValueText;
		[UnityEngine.SerializeField] UnityEngine.UI.Slider _galleryProgressSlider;
		[UnityEngine.SerializeField] ListView _GalleryRewardListView;
		[UnityEngine.SerializeField] BrateVo.DotRike.UI.CommonButton _closeButton;

		Type IDataContextType.DataContextType { get { return typeof(PlayRecordDialogModel); } }
		public PlayRecordDialogModel ViewModel { get { return (PlayRecordDialogModel)this.DataContext; } }

		void OnStart() {
			this.DataContextChanged
				.Subscribe(dc => {
					if (this.ViewModel == null) return;
					this.SetBindingThis(this.ViewModel);
					// Play time and reward list are pushed right after binding. Gallery progress
					// is set inside SetBindingThis.
					this.SetTotalDungeonPlayTimeSeconds(this.ViewModel == null ? 0 : this.ViewModel.TotalDungeonPlayTimeSeconds);
					this.SetContentModels(this.ViewModel == null ? null : this.ViewModel.ContentModels);
				});
			this.SourcePropertyChangedEvent
				.Subscribe(value => {
					switch (value.EventArgs.PropertyName) {
						case nameof(this.ViewModel.TotalDungeonPlayTimeSeconds):
							this.SetTotalDungeonPlayTimeSeconds(this.ViewModel == null ? 0 : this.ViewModel.TotalDungeonPlayTimeSeconds);
							break;
						case nameof(this.ViewModel.GalleryCount):
							break;
						case nameof(this.ViewModel.ContentModels):
							this.SetContentModels(this.ViewModel == null ? null : this.ViewModel.ContentModels);
							break;
					}
				});
			
			if (this.ViewModel != null) {
				this.SetBindingThis(this.ViewModel);
				this.SetTotalDungeonPlayTimeSeconds(this.ViewModel == null ? 0 : this.ViewModel.TotalDungeonPlayTimeSeconds);
				this.SetContentModels(this.ViewModel == null ? null : this.ViewModel.ContentModels);
			}

		}
		protected override void StartInternal() {
			base.StartInternal();
			this.OnStart();

			ScreenSetting.SetDialogScale(this);
			this.Play(SoundEffects.SystemOpenDialog);
			// static params.
			_titleText.text = TermDefinition.MemoriesDialog.BattleRecord;
			_totalPlayTimeLabelText.text = TermDefinition.PlayRecordDialog.TotalPlayTimeLabel;
			_galleryProgressLabelText.text = TermDefinition.PlayRecordDialog.GalleryProgressLabel;
			_closeButton.Label = TermDefinition.Common.Close;
			_closeButton.Sound = SoundEffects.SystemCancel;
		}

		void SetBindingThis(PlayRecordDialogModel value) {
			var controller = this.GetDataBagValue<GamePadController>();
			// The B button binding goes into DataContextDisposables, so each bound model gets its
			// own binding and it ends with that model.
			controller.ClickButtonDown(GamePadController.Button.B, _closeButton, this.DataContextDisposables, () => this.Close(), true);
			_galleryProgressValueText.text = value.GalleryCount.Format();
			// Progress comes from the gallery fraction's ToProgress, cast to float for the slider.
			_galleryProgressSlider.value = (float)value.GalleryCount.ToProgress();
		}
		void SetTotalDungeonPlayTimeSeconds(int value) {
			// The seconds are turned into a TimeSpan before formatting. For example, 3725 becomes
			// 1 hour 2 minutes 5 seconds.
			_totalPlayTimeValueText.text = TimeSpan.FromSeconds(value).FormatDigital();
		}
		void SetContentModels(PlayRecordGalleryRewardContentModel[] value) {
			// The array becomes the list's data context, so the list view builds one item per
			// reward model.
			_GalleryRewardListView.DataContext = value;
		}
	}
}
