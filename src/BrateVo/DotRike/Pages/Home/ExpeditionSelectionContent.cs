/*
 * One selectable expedition entry in a list: it shows the expedition's image and name, exposes its
 * ExpeditionMaster as Result, and shows a lock icon while the model is locked. Button clicks are
 * forwarded through _Click with this view whether the entry is locked or not, so the owner decides
 * what a locked entry does.
 */
using System;
using WelneLio;
using WelneLio.UI.Controls;
using BrateVo.DotRike.UI;
using UnityEngine;
using UnityEngine.UI;
using System.Reactive.Linq;

namespace BrateVo.DotRike.Pages.Home
{
    [DataContextType(typeof(ExpeditionSelectionContentModel))]
    public class ExpeditionSelectionContent : CommonView, IDataContextType, IViewResult<ExpeditionMaster>
    {
        /// <summary> 画像 </summary>
        [SerializeField]
        private Image _dungeonImage;

        /// <summary> ダンジョンボタン </summary>
        [SerializeField]
        private CommonButton _contentButton;

        /// <summary> ロックアイコングループ </summary>
        [SerializeField]
        private CanvasGroup _lockIconGroup;

        Type IDataContextType.DataContextType
        {
            get { return typeof(ExpeditionSelectionContentModel); }
        }

        public ExpeditionSelectionContentModel ViewModel
        {
            get { return (ExpeditionSelectionContentModel)DataContext; }
        }

        public ExpeditionMaster Result { get; private set; }

        /// <summary>
        /// Master is read only on binding, so a change notice for Master does not update the image,
        /// label or Result. IsLocked changes do update the lock icon.
        /// </summary>
        private void OnStart()
        {
            DataContextChanged
                .Subscribe(dc =>
            {
                if (ViewModel is null)
                {
                    return;
                }

                SetBindingThis(ViewModel);
                SetIsLocked(ViewModel is null ? default : ViewModel.IsLocked);
            });

            SourcePropertyChangedEvent.Subscribe(value =>
            {
                switch (value.EventArgs.PropertyName)
                {
                    case nameof(ViewModel.IsLocked):
                        SetIsLocked(ViewModel is null ? default : ViewModel.IsLocked);
                        break;

                    case nameof(ViewModel.Master):
                        break;

                }
            });

            if (!(ViewModel is null))
            {
                SetBindingThis(ViewModel);
                SetIsLocked(ViewModel is null ? default : ViewModel.IsLocked);
            }
        }

        protected override void StartInternal()
        {
            base.StartInternal();
            OnStart();

            // The click subscription is added to Disposables so it ends with the view.
            Disposables.Add(_contentButton.Click.Subscribe(() =>
            {
                _Click.OnNext(this);
            }));
        }

        private void SetBindingThis(ExpeditionSelectionContentModel value)
        {
            Result = value.Master;
            _dungeonImage.SetExpeditionImage(value.Master.ImageId);
            _contentButton.Label = value.Master.Name;
        }

        /// <summary>
        /// The lock icon group is faded rather than deactivated: true gives alpha 1, false gives
        /// alpha 0.
        /// </summary>
        private void SetIsLocked(bool value)
        {
            _lockIconGroup.alpha = value ? 1 : 0;
        }
    }
}
