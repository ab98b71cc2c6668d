/*
 * Displays one item row in the dungeon selection list and defines that row's model. Binding a
 * model exposes its item as Result and builds the thumbnail with the model's equipped flag. For a
 * model marked selected, binding also starts a coroutine that flashes the row's button. The name
 * text is then set from the model's cached ItemName and rewritten on later ItemName notifications,
 * while other notifications are ignored.
 */
using GeneratedCommon.Tasks;
using InGame;
using WelneLio;
using WelneLio.UI.Controls;
using BrateVo.DotRike.Common.Thumbnail;
using BrateVo.DotRike.UI;
using System;
using System.Collections;
using System.Reactive.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace BrateVo.DotRike.Pages.Dungeon
{
    [DataContextType(typeof(DungeonItemSelectionContentModel))]
    public class DungeonItemSelectionContent : CommonButton, IDataContextType, IViewResult<DungeonItem>
    {

        [SerializeField]
        private ContentControl _thumbnailControl;
        [SerializeField]
        private Text _itemNameText;

        Type IDataContextType.DataContextType { get { return typeof(DungeonItemSelectionContentModel); } }

        public DungeonItemSelectionContentModel ViewModel { get { return (DungeonItemSelectionContentModel)DataContext; } }

        /// <summary>
        /// Exposed through IViewResult&lt;DungeonItem&gt; to the dialogs' gamepad selection; it is
        /// null until a model is bound.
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
                    case nameof(ViewModel.Item):
                    case nameof(DungeonItemSelectionContentModel.IsEquipped):
                    case nameof(DungeonItemSelectionContentModel.ItemType):
                        break;
                    case nameof(DungeonItemSelectionContentModel.ItemName):
                        SetItemName(ViewModel == null ? default : ViewModel.ItemName);
                        break;
                }
            });

            // Applies a model already set at start, in addition to the subscription above.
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

        private void SetBindingThis(DungeonItemSelectionContentModel value)
        {
            Result = value.Item;
            _thumbnailControl.DataContext = new ItemThumbnailContentModel(value.Item, value.IsEquipped);

            // The flash starts on every bind of a selected model, so rebinding the same selected
            // model replays it.
            if (value.IsSelected)
            {
                // Needs a UnityEngine.UI.Button on the same GameObject, because the flash works by
                // swapping that button's colors.
                PointOutInternal(this.gameObject.GetComponent<UnityEngine.UI.Button>()).StartCoroutine();
            }
        }

        private void SetItemName(string value)
        {
            _itemNameText.text = value;
        }

        /// <summary>
        /// Timeline: wait 1.0 s, highlight on, wait 0.3 s, original colors, wait 0.3 s, highlight
        /// on, then wait 0.9 s before finishing, about 2.5 s in all. The sequence ends with the
        /// highlight still applied. Both ColorBlock values are struct copies taken up front, so the
        /// original colors survive the first change.
        /// </summary>
        private IEnumerator PointOutInternal(UnityEngine.UI.Button button)
        {
            var activeColors = button.colors;
            // Only the normal-state color is replaced, with a translucent tint at alpha 0.4; the
            // other state colors keep the button's own values.
            activeColors.normalColor = new Color(82f / 255f, 158f / 255f, 226f / 255f, 0.4f);

            var deactiveColors = button.colors;

            yield return TaskHelper.Delay(1.0f, this);
            button.colors = activeColors;

            yield return TaskHelper.Delay(0.3f, this);
            button.colors = deactiveColors;

            yield return TaskHelper.Delay(0.3f, this);
            button.colors = activeColors;

            yield return TaskHelper.Delay(0.9f, this);
        }
    }

    public class DungeonItemSelectionContentModel : DungeonItemSelectionContentModelBase
    {
        public DungeonItem Item { get; private set; }

        public bool IsEquipped { get; private set; }

        public bool IsSelected { get; private set; }

        public string ItemName { get; private set; }

        public ItemCategoryType ItemType { get { return Item.Type; } }
        /// <summary>
        /// Shorthand for a row that is not marked selected, so it does not flash.
        /// </summary>
        public DungeonItemSelectionContentModel(DungeonItem item, bool isEquipped) : this(item, isEquipped, isSelected: false) { }
        public DungeonItemSelectionContentModel(DungeonItem item, bool isEquipped, bool isSelected)
        {
            Item = item;
            IsEquipped = isEquipped;
            // Cached once, like the crystal row model's name.
            ItemName = item.GetDungeonItemName();
            IsSelected = isSelected;
        }

    }
}
