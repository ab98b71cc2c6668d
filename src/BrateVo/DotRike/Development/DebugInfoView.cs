/*
 * Small on-screen debug overlay: it shows its view model's Text, refreshed on a 500 ms interval
 * rather than through property notifications. It shows or hides a debug button image following
 * ShowDebugButton. Clicking the button opens the debug settings dialog under this view's parent.
 * When that dialog finishes successfully, the view model is invalidated so changed settings show
 * up.
 */
using WelneLio;
using WelneLio.UI.Controls;
using System;
using BrateVo.DotRike.Dialog;
using BrateVo.DotRike.Pages;
using BrateVo.DotRike.UI;
using TaskNavigation.Navigatables.Dialogs;
using UnityEngine;
using UnityEngine.UI;
using GeneratedCommon.Tasks;

namespace BrateVo.DotRike.Development
{

    [DataContextType(typeof(DebugInfoViewModel))]
    public class DebugInfoView : CommonView, IDataContextType, IDialogUser, IComposite
    {

        [SerializeField] CommonButton _button;
        [SerializeField] Text _text;
        [SerializeField] Image _buttonImage;

        public DebugInfoView()
        {

        }

        Type IDataContextType.DataContextType => typeof(DebugInfoViewModel);

        public DebugInfoViewModel ViewModel => (DebugInfoViewModel)DataContext;

        /// <summary>
        /// Follows the same three-path setup as the dialog: rebind on context change, react to
        /// property changes, and apply a context that is already set at Start.
        /// </summary>
        void OnStart()
        {
            DataContextChanged
                .Subscribe(dc =>
                {
                    if (ViewModel == null) return;

                    SetBindingThis(ViewModel);
                    SetShowDebugButton(ViewModel?.ShowDebugButton == true);
                });

            SourcePropertyChangedEvent
                .Subscribe(value =>
                {
                    switch (value.EventArgs.PropertyName)
                    {
                        case "ShowDebugButton":
                            SetShowDebugButton(ViewModel?.ShowDebugButton == true);
                            break;
                        // Text changes are ignored here because the interval update polls the text
                        // instead.
                        case "Text":
                            break;
                    }
                });

            if (ViewModel != null)
            {
                SetBindingThis(ViewModel);
                SetShowDebugButton(ViewModel?.ShowDebugButton == true);
            }
        }

        protected override void StartInternal()
        {
            base.StartInternal();

            OnStart();
        }

        void SetBindingThis(DebugInfoViewModel value)
        {
            DataContextDisposables.Add(_button.Click.Subscribe(() =>
            {
                // The view must have a parent transform; that parent object is passed as both
                // GameObject arguments when the dialog group is created.
                var parent = gameObject.transform.parent.gameObject;

                // The view model supplies the dialog's model on each click.
                var model = value.GetDebugInfoDialogModel();

                var dialogGroup = MainScene.Current.DialogManager.Create(
                    parent, parent, System.Threading.CancellationToken.None, 100);

                dialogGroup.ShowAsync(model)
                    .OnSuccess(() =>
                    {
                        // Runs only on success, so the view model rebuilds its state after the
                        // dialog closes normally.
                        value.Invalidate();
                    })
                    .FireAndForget();
            }));

            // Registered against the data context, with the same view model that was captured for
            // the click handler.
            AddIntervalUpdateForDataContext(() => UpdateText(value), TimeSpan.FromMilliseconds(500), true);
        }

        void UpdateText(DebugInfoViewModel value)
        {
            _text.text = value.Text;
        }
       
        void SetShowDebugButton(bool value)
        {
            // Hides or shows the image's GameObject rather than the button component itself.
            _buttonImage.gameObject.SetActive(value);
        }
    }
}
