/*
 * Renders one credits block from its CreditTitleContentModel: the title text, the names joined one
 * per line, and a top padding on the layout group. Values are applied once at Start when a
 * DataContext is present and again on each DataContext change.
 */
using System;
using WelneLio.UI.Controls;
using WelneLio;
using UnityEngine;
using UnityEngine.UI;

namespace BrateVo.DotRike.Pages.Home
{
    [DataContextType(typeof(CreditTitleContentModel))]
    public class CreditTitleContent : CommonView, IDataContextType
    {
        Type IDataContextType.DataContextType
        {
            get
            {
                return typeof(CreditTitleContentModel);
            }
        }

        public CreditTitleContentModel ViewModel
        {
            get { return (CreditTitleContentModel)DataContext; }
        }

        /* Title name */
        [SerializeField]
        private Text _titleText;
        private void SetTitle(string value)
        {
            _titleText.text = value;
        }

        /* List name */
        [SerializeField]
        private Text _listText;
        /// <summary>
        /// Each name goes on its own line, so { "A", "B" } becomes "A\nB".
        /// </summary>
        private void SetList(string[] value)
        {
            _listText.text = String.Join("\n", value);
        }

        /* Text padding */
        [SerializeField]
        private LayoutGroup _layoutGroup;
        /// <summary>
        /// Only the top padding changes; the other sides keep their inspector values.
        /// </summary>
        private void SetPadding(int value)
        {
            _layoutGroup.padding.top = value;
        }

        private void OnStart()
        {
            DataContextChanged.Subscribe(dc =>
            {
                // A cleared DataContext leaves the previous texts and padding in place.
                if (ViewModel == null) return;
                SetTitle(ViewModel == null ? null : ViewModel.Title);
                SetList(ViewModel == null ? null : ViewModel.List);
                SetPadding(ViewModel == null ? 0 : ViewModel.Padding);
            });

            if (ViewModel != null)
            {
                SetTitle(ViewModel == null ? null : ViewModel.Title);
                SetList(ViewModel == null ? null : ViewModel.List);
                SetPadding(ViewModel == null ? 0 : ViewModel.Padding);
            }
        }

        /// <summary>
        /// Base start-up runs before the bindings are set up.
        /// </summary>
        protected override void StartInternal()
        {
            base.StartInternal();
            OnStart();
        }
    }
}
