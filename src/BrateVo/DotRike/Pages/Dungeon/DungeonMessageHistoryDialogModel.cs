/*
 * Turns a sequence of message arrays into one history content model per array. ContentModels is
 * set once in the constructor and raised through SetProperty.
 */
using System.Collections.Generic;
using System.Linq;

using GeneratedCommon.Data;

namespace BrateVo.DotRike.Pages.Dungeon
{
	public class DungeonMessageHistoryDialogModel
		: BindableBase
	{
		struct NotifyRecord
		{
			public DungeonMessageHistoryContentModel[] ContentModels;
		}

		static readonly System.ComponentModel.PropertyChangedEventArgs ContentModelsProperty = new System.ComponentModel.PropertyChangedEventArgs( "ContentModels" );


		NotifyRecord _value;


		public DungeonMessageHistoryContentModel[] ContentModels
		{
			get{ return _value.ContentModels; }
			set{ SetProperty( ref _value.ContentModels, value, ContentModelsProperty ); }
		}



		public DungeonMessageHistoryDialogModel( IEnumerable< string[] > messages )
		{
			// messages must not be null; ToArray materializes it once, keeping the order.
			ContentModels = (messages.Select( x=> new DungeonMessageHistoryContentModel(x) ).ToArray());
		}
	}
}
