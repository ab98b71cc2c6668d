/*
 * Builds the entries for the dungeon selection dialog from the player's dungeon model. Only
 * unlocked dungeons are kept, sorted by ascending Order, and each is wrapped with isRanking false
 * so its achievement is shown. The array is stored through SetProperty with a cached event-args
 * instance for the ContentModels name.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using GeneratedCommon.Data;

namespace BrateVo.DotRike.Pages.Home
{
    public class DungeonSelectionDialogModel : BindableBase
    {
        NotifyRecord _value;

        public DungeonSelectionDialogModel(Game.Children.DungeonModel dungeonModel)
        {
            ContentModels = CreateContentModels(dungeonModel).ToArray();
        }

        public DungeonSelectionContentModel[] ContentModels
        {
            get { return _value.ContentModels; }
            set { SetProperty(ref _value.ContentModels, value, ContentModelsProperty); }
        }
        
        /// <summary>
        /// OrderBy is stable, so dungeons with equal Order keep their source order. The
        /// constructor's ToArray runs the query once.
        /// </summary>
        IEnumerable<DungeonSelectionContentModel> CreateContentModels(Game.Children.DungeonModel dungeonModel)
        {
            return dungeonModel.DungeonItems.Where(x => x.IsUnlocked).OrderBy(x => x.Order)
                .Select(x => new DungeonSelectionContentModel(dungeonModel, x, false));
        }
        
        
        static readonly PropertyChangedEventArgs ContentModelsProperty = new PropertyChangedEventArgs("ContentModels");

        /// <summary>
        /// Holds the backing field so that SetProperty can take it by ref through the _value field.
        /// </summary>
        struct NotifyRecord
        {
            public DungeonSelectionContentModel[] ContentModels;
        }
    }
}
