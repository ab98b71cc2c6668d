/*
 * List entry view for one puzzle floor, showing a floor number label and a lock icon and reporting
 * clicks that carry the view itself, with the floor number exposed as Result. The label and Result
 * are set when a model is bound, while the lock icon also follows later IsLocked changes on the
 * model.
 */
using System;
using WelneLio;
using WelneLio.UI.Controls;
using BrateVo.DotRike.UI;
using UnityEngine;
using UnityEngine.UI;

namespace BrateVo.DotRike.Pages.Home
{
    [DataContextType(typeof(PuzzleFloorSelectionContentModel))]
    public class PuzzleFloorSelectionContent : CommonView, IViewResult<int>, IDataContextType
    {
        [SerializeField]
        CommonButton _contentButton = null;
        [SerializeField]
        CanvasGroup _lockIconGroup = null;

        Type IDataContextType.DataContextType => typeof(PuzzleFloorSelectionContentModel);

        public PuzzleFloorSelectionContentModel ViewModel
            => (PuzzleFloorSelectionContentModel)DataContext;

        void OnStart()
        {
            DataContextChanged.Subscribe(dc =>
            {
                if (ViewModel == null) return;

                SetBindingThis(ViewModel);
                SetIsLocked(ViewModel == null ? default : ViewModel.IsLocked);
            });

            SourcePropertyChangedEvent.Subscribe(value =>
            {
                switch (value.EventArgs.PropertyName)
                {
                    case nameof(PuzzleFloorSelectionContentModel.IsLocked):
                        SetIsLocked(ViewModel == null ? default : ViewModel.IsLocked);
                        break;
                }
            });

            if (ViewModel != null)
            {
                SetBindingThis(ViewModel);
                SetIsLocked(ViewModel == null ? default : ViewModel.IsLocked);
            }
        }

        /// <summary>
        /// Clicks are forwarded to _Click with this view as the value, so a listener can read
        /// Result from the sender.
        /// </summary>
        protected override void StartInternal()
        {
            base.StartInternal();
            OnStart();
            Disposables.Add(_contentButton.Click.Subscribe(_ => _Click.OnNext(this)));
        }

        /// <summary>
        /// Set from FloorNumber in SetBindingThis; it stays 0 until a model is bound.
        /// </summary>
        public int Result { get; private set; }

        void SetBindingThis(PuzzleFloorSelectionContentModel value)
        {
            Result = value.FloorNumber;
            _contentButton.Label = string.Format(TermDefinition.PuzzleFloorSelectionContent.FloorNumberFormat, value.FloorNumber);
        }

        /// <summary>
        /// Hides the icon through alpha alone, so the icon keeps its place in the layout.
        /// </summary>
        void SetIsLocked(Boolean value)
        {
            _lockIconGroup.alpha = value ? 1 : 0;
        }
    }
}
