/*
 * Dialog that lists past message histories. The model's ContentModels feed the list view, and a
 * placeholder text appears when there is nothing to show. The list is refreshed on data context
 * changes and on a "ContentModels" notification. The gamepad B button closes the dialog, and
 * Up/Down move the scroll position. Gamepad subscriptions are placed in Disposables, tying them to
 * the dialog's lifetime.
 */
using InGame;
using WelneLio;
using WelneLio.UI.Controls;
using BrateVo.DotRike;
using BrateVo.DotRike.ResourceModel;
using BrateVo.DotRike.UI;
using System;
using System.Linq;
using TaskNavigation;
using TaskNavigation.Navigatables.Dialogs;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

namespace BrateVo.DotRike.Pages.Dungeon
{
	[DataContextType( typeof( DungeonMessageHistoryDialogModel ) )]
	public class DungeonMessageHistoryDialog
		: DialogBase
		, IComposite
	{
		[SerializeField]
		Text				_titleText		= null;

		[SerializeField]
		Text				_contentListText= null;


		[SerializeField]
		ScrollRect 			_scrollRect 	= null;

		[SerializeField]
		ListView 			_contentListView= null;

		[SerializeField]
		CommonButton 		_closeButton 	= null;


		public DungeonMessageHistoryDialogModel
		ViewModel
		{
			get{ return( DungeonMessageHistoryDialogModel )DataContext; }
		}

		/// <summary>
		///  View開始時の処理。
		/// </summary>
		private void
		OnStart()
		{
			base.DataContextChanged
				.Subscribe
				(
					dc =>
					{
						if( ViewModel == null ) return;
						// Refreshes the list whenever a non-null model is assigned.
						SetContentModels( ViewModel?.ContentModels );
					}
				);

			base.SourcePropertyChangedEvent
				.Subscribe
				(
					value =>
					{
						switch( value.EventArgs.PropertyName )
						{
						case "ContentModels":
							SetContentModels( ViewModel?.ContentModels );
							break;
						}
					}
				);


			if( ViewModel != null )
			{
				// Covers a model that was already assigned before start.
				SetContentModels( ViewModel?.ContentModels );
			}
		}

		/// <summary>
		/// 本処理。
		/// </summary>
		protected override void
		StartInternal()
		{
			base.StartInternal();

			OnStart();

			ScreenSetting.SetDialogScale( this );

			this.Play( SoundEffects.SystemOpenDialog );

			_titleText.text = TermDefinition.DungeonMessageHistoryDialog.Title;
			_closeButton.Label = TermDefinition.Common.Close;
			_closeButton.Sound = SoundEffects.SystemCancel;


			// The controller comes from the shared data bag rather than a serialized field.
			var gamePadController = this.GetDataBagValue< GamePadController >();

			// Pressing B is routed through the close button, with its cancel sound, and then
			// closes the dialog.
			gamePadController.ClickButtonDown
			(
				GamePadController.Button.B,
				_closeButton,
				Disposables,
				() => Close(),
				true
			);
			// Each Up press moves one tenth of the normalized range toward the top, so ten presses
			// span it.
			Disposables.Add
			(
				gamePadController.Up.On.Subscribe
				(
					() => _scrollRect.verticalNormalizedPosition += 0.1f
				)
			);
			Disposables.Add
			(
				gamePadController.Down.On.Subscribe
				(
					() => _scrollRect.verticalNormalizedPosition -= 0.1f
				)
			);
		}



		/// <summary>
		/// Messageのリストをセットします。
		/// </summary>
		/// <param name="value"></param>
		private void
		SetContentModels( DungeonMessageHistoryContentModel[] value )
		{
			// EmptyIfNull makes null and zero-length arrays both show the no-history message; any
			// entry clears it.
			_contentListText.text = value.EmptyIfNull().Any() ? string.Empty : TermDefinition.DungeonMessageHistoryDialog.NoMessageHistoriesFoundMessage;
			_contentListView.DataContext = value;
		}
	}
}
