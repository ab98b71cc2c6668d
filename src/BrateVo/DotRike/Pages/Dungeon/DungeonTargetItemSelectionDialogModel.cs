/*
 * Builds the data for the item selection dialog. Each item is wrapped in a content model together
 * with an equipped flag, and the operation mode is recorded. Both values are set only in the
 * constructors, so no change notification is ever raised. Constructors without a mode use Normal,
 * and constructors without a predicate mark every item as not equipped.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using GeneratedCommon.Data;
using InGame;
using WelneLio;
using UniRx;

namespace BrateVo.DotRike.Pages.Dungeon
{
    public class DungeonTargetItemSelectionDialogModel : BindableBase
    {
        public DungeonTargetItemSelectionDialogModel(DungeonItemOperationMode mode, IEnumerable<DungeonItem> items)
        {
            // With a mode given, no item is ever shown as equipped.
            Initialize(items, x => false);
            Mode = mode;
        }

        public DungeonTargetItemSelectionDialogModel(IEnumerable<DungeonItem> items)
            : this(items, x => false) { }

        public DungeonTargetItemSelectionDialogModel(IEnumerable<DungeonItem> items,
            Func<DungeonItem, bool> isEquipped)
        {
            Initialize(items, isEquipped);
            Mode = DungeonItemOperationMode.Normal;
        }

        private void Initialize(IEnumerable<DungeonItem> items,
            Func<DungeonItem, bool> isEquipped)
        {
            // ToArray enumerates the items once and keeps their order. isEquipped runs once per
            // item, so a lazy sequence is captured at construction time.
            ContentModels = items.Select(x => new DungeonItemSelectionContentModel(x, isEquipped(x))).ToArray();
        }

        
        /// <summary>
        /// Read by the dialog to pick its title and description. Any value without its own branch
        /// shows the swap texts.
        /// </summary>
        public DungeonItemOperationMode Mode { get; private set; }
        public DungeonItemSelectionContentModel[] ContentModels { get; private set; }
    }
}
