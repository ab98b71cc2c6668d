/*
 * A list cell that shows one history entry's Message text. The text is set at start, on every
 * change to a non-null data context, and on a "Message" change notification.
 */
using System;

using TaskNavigation;
using UnityEngine;
using UnityEngine.UI;
using WelneLio;
using WelneLio.UI.Controls;

namespace BrateVo.DotRike.Pages.Dungeon
{
	[DataContextType( typeof( DungeonMessageHistoryContentModel ) )]
	public class DungeonMessageHistoryContent
		: CommonView
	{
		[SerializeField]
		private Text _messageText = null;


		public DungeonMessageHistoryContentModel
		ViewModel
		{
			get{ return( DungeonMessageHistoryContentModel )DataContext; }
		}

		/// <summary>
		/// View開始時の処理。
		/// </summary>
		private void OnStart()
		{
			// Refreshes the text whenever a non-null model is assigned.
			DataContextChanged.Subscribe
			(
				dc =>
				{
					if( ViewModel == null ) return;
					SetMessage( ViewModel?.Message );
				}
			);

			SourcePropertyChangedEvent
			.Subscribe
			(
				value =>
				{
					switch( value.EventArgs.PropertyName )
					{
					case "Message":
						SetMessage( ViewModel?.Message );
						break;
					}
				}
			);

			// Covers a model that was assigned before start.
			if( ViewModel != null )
			{
				SetMessage( ViewModel?.Message );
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



		private void
		SetMessage( string value )
		{
			// A null value clears the text.
			_messageText.text = value;
		}
	}
}
