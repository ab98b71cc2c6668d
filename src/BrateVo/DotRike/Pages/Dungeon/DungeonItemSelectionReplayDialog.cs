/*
 * Shows a read-only replay of an item use. It fills a grid with the party's items or crystals,
 * plus a slot for the item underfoot, then closes itself after 2.5 seconds. StartInternal runs the
 * base start and then OnStart. OnStart binds the current model and rebinds on every later change
 * to a non-null data context. All display state is copied from the model by SetBindingThis rather
 * than tracked through change notifications.
 */
using GeneratedCommon.Tasks;
using InGame;
using WelneLio;
using WelneLio.ComponentModel;
using WelneLio.UI.Controls;
using BrateVo.DotRike;
using BrateVo.DotRike.ResourceModel;
using System;
using System.Linq;
using TaskNavigation;
using TaskNavigation.Navigatables.Dialogs;
using UnityEngine;
using UnityEngine.UI;

namespace BrateVo.DotRike.Pages.Dungeon
{
	/// <summary>
	/// Declares which model type this view expects as its data context.
	/// </summary>
	[DataContextType( typeof( DungeonItemSelectionReplayDialogModel ) )]
	public class DungeonItemSelectionReplayDialog
		: ResultDialogBase< DungeonItem >
		, IComposite
	{
		[SerializeField]
		private ListView _baggageItemList = null;

		[SerializeField]
		private Text _footItemHeaderText = null;

		[SerializeField]
		private ContentControl _footItemContent = null;

		[SerializeField]
		private Text _footItemListText = null;



		public DungeonItemSelectionReplayDialogModel
		ViewModel
		{
			get{ return( DungeonItemSelectionReplayDialogModel )DataContext; }
		}



		/// <summary>
		/// アプリケーションライフサイクルイベント ［開始時］。
		/// </summary>
		private void OnStart()
		{
			// Each switch to a non-null model rebuilds the grid and the foot slot and schedules
			// another delayed close.
			base.DataContextChanged
			.Subscribe
			(
				dc =>
				{
					if( ViewModel == null ) return;
					SetBindingThis( ViewModel );
				}
			);

			SourcePropertyChangedEvent
			.Subscribe
			(
				value =>
				{
					switch( value.EventArgs.PropertyName )
					{
					case "SelectedItemIndex":
						break;

					case "FootItem":
						break;
					}
				}
			);


			// Covers a model that was already assigned before start.
			if( ViewModel != null )
			{
				SetBindingThis( ViewModel );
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


			// The header text is set once and does not depend on the model.
			_footItemHeaderText.text = TermDefinition.DungeonItemSelectionReplayDialog.UnderFoot;
		}

		private void SetBindingThis( DungeonItemSelectionReplayDialogModel value )
		{
			var dungeonItemSelectionContentModels = value.CreateDungeonItemSelectionContentModels();
			_baggageItemList.DataContext = dungeonItemSelectionContentModels.ToArray();


			var footItemSelectionContentModel = value.CreateFootContentModelOrNull();
			// A foot model fills the slot and clears the placeholder; null shows the "nothing
			// underfoot" text instead.
			if( footItemSelectionContentModel != null )
			{
				_footItemListText.text = string.Empty;
				_footItemContent.DataContext = footItemSelectionContentModel;
			}
			else
			{
				_footItemListText.text = TermDefinition.DungeonItemSelectionReplayDialog.UnderFootIsEmpty;
			}

			var itemGridLayoutGroup = _baggageItemList.GetComponent< GridLayoutGroup >();
			// When a crystal use is replayed and every entry fits within the grid's constraint
			// count (e.g. 2 crystals, constraintCount 3), the cells widen to 580 with no
			// horizontal gap.
			if( value.UseCrystal && dungeonItemSelectionContentModels.Count() <= itemGridLayoutGroup.constraintCount )
			{
				itemGridLayoutGroup.cellSize = new Vector2( 580.0f, itemGridLayoutGroup.cellSize.y );
				itemGridLayoutGroup.spacing = new Vector2( 0.0f, itemGridLayoutGroup.spacing.y );
			}

			// The close is tied to this component through TaskHelper.Delay and runs only if the
			// delay succeeds.
			TaskHelper.Delay( 2.5f, this )
				.OnSuccess( () => Close() );
		}
	}
}
