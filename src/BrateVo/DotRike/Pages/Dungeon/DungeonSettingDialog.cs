/*
 * Dialog that lists the in-dungeon settings and acts on the one picked. A pick comes from a list
 * click or from gamepad selection by index. Either way it starts a coroutine keyed by the entry's
 * type: Sound opens the sound dialog, while KeyPad and Dash call the model's toggles. The toggles
 * rebuild ContentModels, and the "ContentModels" notification pushes the new labels back into the
 * list. Options are saved on pause, on quit and when the dialog closes. Subscriptions made per
 * model go into DataContextDisposables.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using GeneratedCommon.Tasks;
using TaskNavigation;
using TaskNavigation.Navigatables.Dialogs;
using UnityEngine;
using UnityEngine.UI;
using WelneLio;
using WelneLio.UI.Controls;
using BrateVo.DotRike;
using BrateVo.DotRike.Dialog;
using BrateVo.DotRike.ResourceModel;
using BrateVo.DotRike.UI;

namespace BrateVo.DotRike.Pages.Dungeon
{
	[DataContextType( typeof( DungeonSettingDialogModel ) )]
	public class DungeonSettingDialog
		: DialogBase
		, IDialogUser
		, IComposite
	{
		[SerializeField]
		Text				_titleText		= null;


		[SerializeField]
		ScrollRect 			_scrollRect 	= null;

		[SerializeField]
		ListView 			_contentListView= null;

		[SerializeField]
		CommonButton 		_closeButton 	= null;


		public DungeonSettingDialogModel
		ViewModel
		{
			get{ return( DungeonSettingDialogModel )DataContext; }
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
						// Wires clicks, gamepad selection and saving for this model, then fills
						// the list.
						SetBindingThis( ViewModel );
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
				SetBindingThis( ViewModel );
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


			_titleText.text = TermDefinition.DungeonSettingDialog.Title;
			_closeButton.Label = TermDefinition.Common.Close;
			_closeButton.Sound = SoundEffects.SystemCancel;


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
		}

		private void
		SetBindingThis( DungeonSettingDialogModel value )
		{
			// Only clicks whose item is a DungeonSettingContentModel reach this handler.
			DataContextDisposables.Add
			(
				_contentListView.ItemClicked.Subscribe< DungeonSettingContentModel >
				( 
					x =>
					{
						// The coroutine is started and not awaited, so the click handler returns
						// at once.
						TaskHelper.StartCoroutine( this.OnItemClickedIterator( value, x.SettingType ), null ).FireAndForget();
					}
				)
			);


			DataContextDisposables.Add
			(
				(new GamePadScroll( this.GetDataBagValue< GamePadController >(), _scrollRect, 
					(index) =>
					{
						// The index from GamePadScroll is used to read the entry from the list's
						// ItemsSource; it must be a DungeonSettingContentModel.
						var model 	= ( DungeonSettingContentModel )_contentListView.ItemsSource[ index ];
						
						TaskHelper.StartCoroutine( this.OnItemClickedIterator( value, model.SettingType ), null ).FireAndForget();
					}
				))
			);

			
			// ISuspend is read from the data bag.
			var suspend	= this.GetDataBagValue< ISuspend >();

			// Pausing or quitting saves the option changes.
			DataContextDisposables.
				Add( suspend.PausedOrQuitted.Subscribe( _ => value.SaveClientConfig() ) );

			// Closing also saves, so a normal close keeps the changes too.
			DataContextDisposables.
				Add( Closing.Subscribe( () => value.SaveClientConfig() ) );
		}

		/// <summary>
		/// アイテム選択時のイテレータ。
		/// </summary>
		private IEnumerator
		OnItemClickedIterator( DungeonSettingDialogModel value, DungeonSettingType settingType )
		{
			switch( settingType )
			{
			case DungeonSettingType.Sound:
				var dm = this.GetDataBagValue< DialogModelFactory >().CreateSoundSetting();
				
				// The coroutine waits until the sound dialog finishes.
				yield return
					this.GetDialogGroup().ShowAsync( dm );
				break;
			case DungeonSettingType.KeyPad:
				// The toggle rebuilds the labels, so the entry text shows the new state right
				// away.
				value.ToggleIsLeftHanded();
				break;
			case DungeonSettingType.Dash:
				value.ToggleDashMode();
				break;
			}
		}



		private void
		SetContentModels( DungeonSettingContentModel[] value )
		{
			// Null is passed through unchanged to the list view.
			_contentListView.DataContext = value;
		}
	}
}
