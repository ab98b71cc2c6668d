/*
 * Shows a credits list that scrolls itself from top to bottom once the title has faded in.
 * Starting the dialog sets up the close button and the gamepad B button, then binds the view model
 * either at once or whenever the data context changes. Binding hands the content models to the
 * list view and shows the close button only when the model is not automatic-only. It then starts
 * the scroll coroutine with a cancellation source taken from the navigation token. In manual mode
 * a drag stops the scroll, while an automatic-only dialog closes itself once the scroll loop ends.
 */
using System;
using System.Collections;
using System.Threading;
using WelneLio.UI.Controls;
using WelneLio;
using WelneLio.Timeline;
using BrateVo.DotRike.Dialog;
using BrateVo.DotRike.ResourceModel;
using BrateVo.DotRike.UI;
using TaskNavigation.Navigatables.Dialogs;
using UnityEngine;
using GeneratedCommon.Tasks;

namespace BrateVo.DotRike.Pages.Home
{
    [DataContextType(typeof(CreditTitleDialogModel))]
    public class CreditTitleDialog : DialogBase, IDataContextType, IAudioConsumer
    {
        [SerializeField]
        private CanvasGroup _titleCanvasGroup;

        [SerializeField]
        private ListView _contentListView;

        [SerializeField]
        private OcScrollRect _scrollRect;

        [SerializeField]
        private CommonButton _closeButton;

        Type IDataContextType.DataContextType
        {
            get
            {
                return typeof(CreditTitleDialogModel);
            }
        }

        public CreditTitleDialogModel ViewModel
        {
            get
            {
                return (CreditTitleDialogModel)this.DataContext;
            }
        }

        private void OnStart()
        {
            this.DataContextChanged.Subscribe(dc =>
            {
                if (this.ViewModel == null) return;
                this.SetBindingThis(ViewModel);
            });

            this.SourcePropertyChangedEvent.Subscribe(value =>
            {
                switch (value.EventArgs.PropertyName)
                {
                }
            });

            if (this.ViewModel != null)
            {
                this.SetBindingThis(ViewModel);
            }
        }

        protected override void StartInternal()
        {
            base.StartInternal();
            // Hidden until SetBindingThis decides from IsAutomaticOnly whether the user may close
            // the dialog.
            _closeButton.gameObject.SetActive(false);
            this.OnStart();
            
            ScreenSetting.SetDialogScale(this);

            _closeButton.Label = "Close";
            _closeButton.Sound = SoundEffects.SystemCancel;
            
            var gamePad = this.GetDataBagValue<GamePadController>();
            gamePad.ClickButtonDown(GamePadController.Button.B, _closeButton, Disposables, () => Close());
        }

        private void SetBindingThis(CreditTitleDialogModel value)
        {
            _contentListView.DataContext = value.ContentModels;

            // Each binding gets its own cancellation source, and cancelling it, by a drag or
            // through the navigation token, ends the scroll loop.
            var cts = NavigationToken.ToCancellationTokenSourceOneWay();
            _closeButton.gameObject.SetActive(!value.IsAutomaticOnly);

            if (!value.IsAutomaticOnly)
            {
                // Added to DataContextDisposables so the drag subscription is tied to this
                // binding.
                DataContextDisposables.Add(_scrollRect.BeginDrag.Subscribe(_ =>
                {
                    cts.Cancel();
                }));
            }

            TaskHelper.StartCoroutine(ScrollListIterator(cts.Token, value.IsAutomaticOnly), null).FireAndForget();
        }
        
        private IEnumerator ScrollListIterator(CancellationToken ct, bool isAutomaticOnly)
        {
            var height = _contentListView.GetComponent<RectTransform>().sizeDelta.y;
            // Scale for the slowdown near the bottom: with a list height of 8000, dec is 80 / 8000
            // = 0.01.
            var dec = 160 / 2f / height;

            yield return _titleCanvasGroup.FadeAsync(1, 2f);

            var pos = 1f;
            
            while (!ct.IsCancellationRequested)
            {
                _scrollRect.verticalNormalizedPosition = pos;
                
                // Speed per second is the smallest of three caps: start ramps up from 0.01 at the
                // top (pos 1), end shrinks toward 0.01 near the bottom, and 0.03 caps the middle.
                // With dec 0.01, pos 0.5 gives start 0.994 and end 25.01, so 0.03 applies; pos
                // 0.01 gives end 0.02.
                var start = 0.01f + (1 - Mathf.Pow(pos, 6));
                var end = 0.01f + Mathf.Pow(pos, 2) / dec;
                pos -= Time.deltaTime * Mathf.Min(0.03f, start, end);
                
                // Breaks before writing a negative position, so the last value set stays on the
                // scroll rect.
                if (pos < 0) break;

                yield return null;
            }

            // Reached after the bottom is passed or after cancellation; only automatic-only
            // dialogs close themselves here.
            if (isAutomaticOnly)
            {
                yield return TaskHelper.Delay(3, this);
                Close();
            }
        }
    }
}
