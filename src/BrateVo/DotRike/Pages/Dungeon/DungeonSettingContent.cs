/*
 * A list button that shows one setting's label. The label comes from the model's Label at start,
 * on every change to a non-null data context, and on a "Label" notification. Clicks are handled by
 * the owning dialog through the list's ItemClicked.
 */
using System;

using TaskNavigation;
using UnityEngine;
using UnityEngine.UI;
using WelneLio;
using WelneLio.UI.Controls;
using BrateVo.DotRike.UI;
using BrateVo.DotRike.Dialog;

namespace BrateVo.DotRike.Pages.Dungeon
{
	[DataContextType( typeof( DungeonSettingContentModel ) )]
	public class DungeonSettingContent
		: CommonButton
	{
		public DungeonSettingContentModel
		ViewModel
		{
			get{ return( DungeonSettingContentModel )DataContext; }
		}

		/// <summary>
		/// View開始時の処理。
		/// </summary>
		private void OnStart()
		{
			// Updates the label whenever a non-null model is assigned.
			DataContextChanged.Subscribe
			(
				dc =>
				{
					if( ViewModel == null ) return;
					SetLabel( ViewModel?.Label );
				}
			);

			SourcePropertyChangedEvent
			.Subscribe
			(
				value =>
				{
					switch( value.EventArgs.PropertyName )
					{
					case "Label":
						SetLabel( ViewModel?.Label );
						break;
					}
				}
			);

			if( ViewModel != null )
			{
				// Covers a model that was assigned before start.
				SetLabel( ViewModel?.Label );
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
		}

		private void SetLabel( string value )
		{
			// Writes through to the CommonButton Label.
			Label = value;
		}
	}
}
