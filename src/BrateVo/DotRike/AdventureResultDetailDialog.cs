/*
 * Shows one adventure result in a dialog and lets the player close it, replay it or toggle its
 * protection, with gamepad buttons bound to the on-screen buttons. StartInternal runs the base
 * start and wires the data-context and property-change handlers in OnStart. It then plays the open
 * sound and sets the labels. SetBindingThis attaches the B, X and Y handlers for the current
 * model. Replay runs as a coroutine that first validates the replay data, and protect goes through
 * the model, so the label changes only when storage accepts it. The character preview is a child
 * view whose data context is replaced whenever the model's render model changes.
 */
using System;
using System.Collections;
using GeneratedCommon.Tasks;
using WelneLio;
using WelneLio.UI.Controls;
using BrateVo.DotRike.Dialog;
using BrateVo.DotRike.Pages;
using BrateVo.DotRike.ResourceModel;
using BrateVo.DotRike.UI;
using TaskNavigation.Navigatables.Dialogs;
using UnityEngine;

namespace BrateVo.DotRike
{
	[DataContextType (typeof(AdventureResultDetailDialogModel))]
	public class AdventureResultDetailDialog : AdventureResultDetailDialogBase, IDataContextType
	{
		[SerializeField]
		CommonButton _protectButton;
		[SerializeField]
		CommonButton _closeButton;
		[SerializeField]
		CommonButton _replayButton;

		Type IDataContextType.DataContextType { get { return typeof(AdventureResultDetailDialogModel); } }

		public AdventureResultDetailDialogModel ViewModel { get { return (AdventureResultDetailDialogModel) DataContext; } }

		protected override void StartInternal ()
		{
			base.StartInternal ();

			// OnStart runs before the button labels below are set, and it binds at once if a model
			// is already present.
			OnStart ();
			this.SetDialogScale();
			Initialize ();

			// ボタン
			_closeButton.Label = TermDefinition.Common.Close;
			_closeButton.Sound = SoundEffects.SystemCancel;

			_replayButton.Label = TermDefinition.AdventureResultDetailDialog.Replay;
			_replayButton.Sound = SoundEffects.SystemOk;
		}

		void OnStart()
		{
			DataContextChanged.Subscribe (dc => {
				if (ViewModel == null)
				{
				return;
				}

				SetBindingThis (ViewModel);
				SetCharacterRenderViewModel (ViewModel == null ? null : ViewModel.CharacterRenderViewModel);
			});

			SourcePropertyChangedEvent.Subscribe (value => {
				// Only a change of CharacterRenderViewModel refreshes anything; the other listed
				// names are accepted and ignored.
				switch (value.EventArgs.PropertyName) {
				case "ProtectButtonEnabled":
				case "AdventureResult":
				case "IsOneTimeDungeon":
				case "StartFloor":
				case "DeathReason":
				break;
				case "CharacterRenderViewModel":
					SetCharacterRenderViewModel (ViewModel == null ? null : ViewModel.CharacterRenderViewModel);
					break;
				}
			});

			// Binds a model that is already in place when OnStart runs, so it is shown without
			// waiting for a later DataContextChanged.
			if (ViewModel != null) {
				SetBindingThis (ViewModel);
				SetCharacterRenderViewModel (ViewModel == null ? null : ViewModel.CharacterRenderViewModel);
			}
		}

		void SetBindingThis (AdventureResultDetailDialogModel value)
		{
			// 閉じる
			var pad = this.GetDataBagValue<GamePadController> ();
			pad.ClickButtonDown (GamePadController.Button.B, _closeButton, DataContextDisposables, () => Close (AdventureResultDetailDialogResult.Close));

			// リプレイ
			_replayButton.gameObject.SetActive(value.IsOneTimeDungeon == false);

			// X only starts the replay coroutine; the dialog closes from inside it, and only if
			// validation passes.
			pad.ClickButtonDown (GamePadController.Button.X, _replayButton, DataContextDisposables, () => TaskHelper.StartCoroutine(OnReplayButtonIterator(value), null));

			// プロテクト
			UpdateProtectButton(value);
			pad.ClickButtonDown (GamePadController.Button.Y, _protectButton, DataContextDisposables, () =>
				{
					// Requests the opposite of the current state. On refusal the stored flag is
					// left unchanged and the limit warning is shown without waiting for it.
					if (value.TrySetProtect(!value.AdventureResult.IsProtected))
					{
						UpdateProtectButton(value);
					}
					else
					{
						this.GetDialogGroup().ShowAsync(TermDefinition.AdventureResultDetailDialog.WarnProtectLimit).FireAndForget();
					}
				});

			// 冒険結果表記
			UpdateAdventureResult (value);
		}

		void UpdateProtectButton(AdventureResultDetailDialogModel vm)
		{
			_protectButton.Label = vm.AdventureResult.IsProtected ? TermDefinition.AdventureResultDetailDialog.Protected : TermDefinition.AdventureResultDetailDialog.Protect;
			_protectButton.gameObject.SetActive (vm.ProtectButtonEnabled);
		}

		IEnumerator OnReplayButtonIterator(AdventureResultDetailDialogModel value)
		{
			var result = value.ValidateAdventureResult ();
			if (result.Ok == false) {
				// The coroutine yields on the warning dialog, then stops without closing this one.
				yield return this.GetDialogGroup ().ShowAsync (TermDefinition.AdventureResultDetailDialog.ReplayDataFormatIsOld);
				yield break;
			}

			Close (AdventureResultDetailDialogResult.Replay);
		}

		void SetCharacterRenderViewModel(RenderCharacterViewModel value)
		{
			_characterRenderView.DataContext = value;
		}
	}
}
