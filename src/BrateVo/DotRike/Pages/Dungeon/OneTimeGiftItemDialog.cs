/*
 * A dialog that presents a one-time gift: a title, a guide character portrait with a message, up
 * to four reward rows and a receive button. The model is bound at start and again on each
 * data-context change, and an Items property notice refreshes only the list. StartInternal binds
 * first, then scales the dialog, plays its opening sound and labels the close button.
 */
using System;
using System.Linq;
using WelneLio;
using WelneLio.UI.Controls;
using TaskNavigation.Navigatables.Dialogs;
using UnityEngine;
using UnityEngine.UI;
using BrateVo.DotRike.Common;
using BrateVo.DotRike.Dialog;
using BrateVo.DotRike.Game.Children;
using GeneratedCommon.Data;
using TaskNavigation.Navigatables;
using UniRx;
using GeneratedCommon.Tasks;
using BrateVo.DotRike.UI;
using BrateVo.DotRike.Pages.Home;
using System.Reactive.Linq;
using BrateVo.DotRike.Common.Thumbnail;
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
		/// <summary>
		/// Caps the rows shown: with six gift items only the first four reach the list view, and
		/// with two items both are shown.
		/// </summary>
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
			// Pressing gamepad B acts like clicking the close button. The registration goes into
			// DataContextDisposables, tying it to the current model's binding.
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
			// The portrait path comes from the DramaManager in the data bag and is instantiated
			// under the actor container. A null result leaves the container empty.
			var viewObject =InGame.UnityUtils.CreateUIView(portrait, _dramaActorContainer);
			if (viewObject != null)
			{
				var rectTransform = viewObject.GetComponent<RectTransform>();
				// Resets the position and scale so the portrait sits at the container's anchor at
				// unit scale.
				rectTransform.anchoredPosition = Vector2.zero;
				rectTransform.localScale = Vector3.one;
				var face = manager.GetActorFacialPath(info.Actor);
				var animator = viewObject.GetComponent<Animator>();
				// The actor's facial path is used as an animator trigger name. A portrait without
				// an Animator gets no trigger.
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
