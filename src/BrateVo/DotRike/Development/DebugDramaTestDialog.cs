/*
 * Debug dialog that lists every drama from its model as a button and plays the one pressed.
 * StartInternal runs OnStart, which binds right away and again on each data-context change.
 * Binding refills the list and wires closing either to the gamepad B button or to the close
 * button's click.
 */
using System;
using BrateVo.DotRike.Dialog;
using BrateVo.DotRike.Pages;
using BrateVo.DotRike.UI;
using GeneratedCommon.Tasks;
using InGame;
using TaskNavigation.Navigatables.Dialogs;
using UnityEngine;
using UnityEngine.UI;
using WelneLio;
using WelneLio.UI.Controls;

namespace BrateVo.DotRike.Development
{
	/// <summary>
	/// マスターにある全ドラマを並べ、押したものを DramaManager で再生するデバッグダイアログ。閉じるボタンで閉じます。
	/// </summary>
	[DataContextType(typeof(DebugDramaTestDialogModel))]
	public class DebugDramaTestDialog : DialogBase, IDataContextType, IDialogUser, IComposite
	{
		[SerializeField]
		Text _titleText;

		[SerializeField]
		DebugListView _debugListView;

		[SerializeField]
		CommonButton _closeButton;

		Type IDataContextType.DataContextType => typeof(DebugDramaTestDialogModel);

		public DebugDramaTestDialogModel ViewModel => (DebugDramaTestDialogModel)DataContext;

		void OnStart()
		{
			DataContextChanged.Subscribe(dc =>
			{
				if (ViewModel == null) return;
				SetBindingThis(ViewModel);
			});

			if (ViewModel != null)
			{
				SetBindingThis(ViewModel);
			}
		}

		protected override void StartInternal()
		{
			base.StartInternal();

			OnStart();

			ScreenSetting.SetDialogScale(this);
			_titleText.text = "Drama Test";
			_closeButton.Label = TermDefinition.Common.Close;
		}

		void SetBindingThis(DebugDramaTestDialogModel value)
		{
			// Clearing first keeps a rebind from duplicating the entries.
			_debugListView.Clear();
			foreach (var item in value.Items)
			{
				// Copied per iteration so that each callback plays its own item.
				var target = item;
				_debugListView.AddContent(target.Label, () =>
				{
					Play(target);
					return true;
				});
			}

			var controller = this.GetDataBagValue<GamePadController>();
			if (controller != null)
			{
				// The subscription goes into DataContextDisposables, which ties it to the current
				// data context.
				controller.ClickButtonDown(GamePadController.Button.B, _closeButton, DataContextDisposables, Close);
			}
			else
			{
				DataContextDisposables.Add(_closeButton.Click.Subscribe(_ => Close()));
			}
		}

		void Play(DebugDramaTestItem item)
		{
			var dramaManager = this.GetDataBagValue<DramaManager>();
			// Ignores presses while a drama is playing, or when the data bag has no DramaManager,
			// so taps never start overlapping plays.
			if (dramaManager == null || dramaManager.IsPlaying)
			{
				return;
			}
			dramaManager.Play(item.Category, item.DramaId, null, NavigationToken).FireAndForget();
		}
	}
}
