/*
 * Displays one crystal row in the dungeon selection list and defines that row's model. When a
 * model is present, SetBindingThis exposes the item as Result and fills the thumbnail, name and
 * description. SetItemName then rewrites the name from the model's cached ItemName. Later ItemName
 * notifications rewrite only the name, and other property notifications change nothing.
 */
using GeneratedCommon.Tasks;
using InGame;
using WelneLio;
using WelneLio.UI.Controls;
using BrateVo.DotRike.Common.Thumbnail;
using BrateVo.DotRike.UI;
using System;
using System.Reactive.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace BrateVo.DotRike.Pages.Dungeon
{
    [DataContextType(typeof(DungeonCrystalSelectionContentModel))]
    public class DungeonCrystalSelectionContent : CommonButton, IDataContextType, IViewResult<DungeonItem>
    {

        [SerializeField]
        private ContentControl _thumbnailControl;
        [SerializeField]
        private Text _itemNameText;

        [SerializeField]
        private Text _itemDescriptionText;

        Type IDataContextType.DataContextType { get { return typeof(DungeonCrystalSelectionContentModel); } }

        public DungeonCrystalSelectionContentModel ViewModel { get { return (DungeonCrystalSelectionContentModel)DataContext; } }

        /// <summary>
        /// Read by the selection dialogs' gamepad handler through IViewResult&lt;DungeonItem&gt; to
        /// learn which item this row stands for; it stays null until a non-null model has been
        /// bound.
        /// </summary>
        public DungeonItem Result { get; private set; }

        private void OnStart()
        {
            DataContextChanged.Subscribe(dc =>
            {
                if (this.ViewModel == null)
                {
                    return;
                }

                SetBindingThis(ViewModel);

                SetItemName(ViewModel == null ? default : ViewModel.ItemName);
            });

            SourcePropertyChangedEvent.Subscribe(value =>
            {
                switch (value.EventArgs.PropertyName)
                {
                    // Notifications for these properties fall through without touching the row.
                    case nameof(ViewModel.Item):
                    case nameof(DungeonCrystalSelectionContentModel.ItemType):
                    case nameof(DungeonCrystalSelectionContentModel.FontColor):
                        break;
                    case nameof(DungeonCrystalSelectionContentModel.ItemName):
                        SetItemName(ViewModel == null ? default : ViewModel.ItemName);
                        break;
                }
            });

            // Besides the subscription above, a model that is already set when start runs is
            // applied here directly.
            if (ViewModel != null)
            {
                SetBindingThis(ViewModel);

                SetItemName(ViewModel == null ? default : ViewModel.ItemName);
            }
        }

        protected override void StartInternal()
        {
            base.StartInternal();

            OnStart();
        }

        /// <summary>
        /// Expects a non-null model whose Item is non-null, which the callers check for the model
        /// first; the thumbnail is always built as not equipped.
        /// </summary>
        private void SetBindingThis(DungeonCrystalSelectionContentModel value)
        {
            Result = value.Item;
            _itemNameText.text = value.Item.GetDungeonItemName();
            _thumbnailControl.DataContext = new ItemThumbnailContentModel(value.Item, isEquipped: false);
            _itemDescriptionText.text = value.Item.Desc;
        }

        private void SetItemName(string value)
        {
            _itemNameText.text = value;
        }
    }

    public class DungeonCrystalSelectionContentModel : DungeonItemSelectionContentModelBase
    {
        public DungeonItem Item { get; private set; }
        public string ItemName { get; private set; }
        public ItemCategoryType ItemType { get { return Item.Type; } }
        /// <summary>
        /// The cursed colour applies only when the item is cursed and already identified; for
        /// example, a cursed but unidentified item still gets the default colour.
        /// </summary>
        public string FontColor { get { return Item.IsCursed && !Item.IsUnidentified ? ColorConstants.CursedColor : ColorConstants.DefaultColor; } }
        public DungeonCrystalSelectionContentModel(DungeonItem item)
        {
            Item = item;
            // The name is computed once here, so the model keeps this value even if the item's
            // name would later read differently.
            ItemName = item.GetDungeonItemName();
        }

    }
}
