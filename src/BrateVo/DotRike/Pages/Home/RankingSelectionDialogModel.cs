/*
 * Builds the row models for the ranking dialog from a dungeon model, keeping only dungeons that
 * have an entry in the ranking storage. It also holds the read-drama model passed in.
 * ContentModels is set through SetProperty with ContentModelsProperty, whose name matches the
 * "ContentModels" string the dialog switches on.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using GeneratedCommon.Data;
using BrateVo.DotRike.Game.Children;
using BrateVo.DotRike.ResourceModel;
using TaskNavigation.Navigatables.Dialogs;

namespace BrateVo.DotRike.Pages.Home
{
    public class RankingSelectionDialogModel : BindableBase
    {
        #region Fields

        private NotifyRecord _value;

        private static readonly PropertyChangedEventArgs ContentModelsProperty = new PropertyChangedEventArgs("ContentModels");

        #endregion

        #region Records

        private struct NotifyRecord
        {
            public DungeonSelectionContentModel[] ContentModels;
        }

        #endregion

        #region Constructors

        #endregion

        #region Captions

        public DungeonSelectionContentModel[] ContentModels
        {
            get { return _value.ContentModels; }
            set { SetProperty(ref _value.ContentModels, value, ContentModelsProperty); }
        }

        public ReadDramaModel ReadDramaModel { get; private set; }

        #endregion

        #region Methods

        public RankingSelectionDialogModel(
            DungeonModel dungeonModel,
            ReadDramaModel readDramaModel)
        {
            this.ReadDramaModel = readDramaModel;
            // ToArray runs the query once here, so later reads return the same array instead of
            // re-enumerating.
            this.ContentModels = this.CreateContentModels(dungeonModel).ToArray();
        }

        private IEnumerable<DungeonSelectionContentModel> CreateContentModels(DungeonModel dungeonModel)
        {
            // Sorting happens before filtering, so kept items stay in Order. For example, A (Order
            // 3), B (Order 1) and C (Order 2), with ranking keys for A and C only, give C then A.
            return dungeonModel.DungeonItems
                .OrderBy(x => x.Order)
                .Where(x => dungeonModel.RankingStorage.Ranking.ContainsKey(x.Id))
                .Select(x => new DungeonSelectionContentModel(dungeonModel, x, true));
        }
        #endregion
    }
}
