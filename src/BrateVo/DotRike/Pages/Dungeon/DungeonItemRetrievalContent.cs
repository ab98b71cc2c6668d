/*
 * Shows one recovered item as a thumbnail and a display name inside the retrieval dialog's list.
 * The model builds both values once in its constructor, with the thumbnail marked as equipped. The
 * view copies them into its thumbnail control and text whenever a non-null model is present at
 * start or arrives through DataContextChanged.
 */
using WelneLio;
using WelneLio.UI.Controls;
using BrateVo.DotRike.Common.Thumbnail;
using System;
using System.Reactive.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace BrateVo.DotRike.Pages.Dungeon
{
    [DataContextType(typeof(DungeonItemRetrievalContentModel))]
    internal class DungeonItemRetrievalContent : CommonView, IDataContextType
    {
        [SerializeField]
        private ContentControl _thumbnailControl;

        [SerializeField]
        private Text _nameText;

        Type IDataContextType.DataContextType { get { return typeof(DungeonItemRetrievalContentModel); } }

        public DungeonItemRetrievalContentModel ViewModel { get { return (DungeonItemRetrievalContentModel)DataContext; } }

        private void OnStart()
        {
            DataContextChanged
                .Subscribe(dc =>
                {
                    if (ViewModel == null)
                    {
                        return;
                    }

                    SetThumbnail(ViewModel == null ? default : ViewModel.Thumbnail);
                    SetDisplayName(ViewModel == null ? default : ViewModel.DisplayName);
                });
            
            // Applies a model that was assigned before start; assignments after that go through
            // the subscription above.
            if (ViewModel != null)
            {
                SetThumbnail(ViewModel == null ? default : ViewModel.Thumbnail);
                SetDisplayName(ViewModel == null ? default : ViewModel.DisplayName);
            }
        }

        protected override void StartInternal()
        {
            base.StartInternal();

            OnStart();
        }

        private void SetThumbnail(ItemThumbnailContentModel value)
        {
            _thumbnailControl.DataContext = value;
        }
        private void SetDisplayName(string value)
        {
            _nameText.text = value;
        }
    }

    /// <summary>
    /// Not bindable, unlike the other row models: its values are fixed at construction, so the view
    /// has no property changes to watch.
    /// </summary>
    public class DungeonItemRetrievalContentModel
    {
        public DungeonItemRetrievalContentModel(Item item)
        {
            Thumbnail = new ItemThumbnailContentModel(item, isEquipped: true);
            DisplayName = item.GetDisplayName();
        }

        public ItemThumbnailContentModel Thumbnail { get; private set; }
        public string DisplayName { get; private set; }
    }
}
