/*
 * Shows a scrollable help document whose links can be opened. ToContentModel converts the model's
 * DocumentItem array into header, text and URL button row models, which become the ListView's
 * items. A URL row opens its address through Application.OpenURL when clicked or when chosen by
 * gamepad scrolling. B or the Close button closes the dialog, and opening plays a dialog sound and
 * sets the dialog scale.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using WelneLio;
using WelneLio.UI.Controls;
using GeneratedCommon.Tasks;
using TaskNavigation;
using TaskNavigation.Navigatables.Dialogs;
using TaskStateMachine;
using BrateVo.DotRike.Dialog;
using BrateVo.DotRike.UI;
using BrateVo.DotRike.ResourceModel;
using GeneratedCommon;

namespace BrateVo.DotRike.Pages
{
    [DataContextType(typeof(HowToPlayDialogModel))]
    public class HowToPlayDialog: DialogBase, IDataContextType, IDialogUser, IAudioConsumer, IComposite
    {
        [SerializeField]
        Text _titleText;
        [SerializeField]
        ScrollRect _scrollRect;
        [SerializeField]
        ListView _contentListView;
        [SerializeField]
        CommonButton _closeButton;

	    Type IDataContextType.DataContextType
        {
		    get { return typeof(HowToPlayDialogModel); }
	    }

        public HowToPlayDialogModel ViewModel
        {
            get { return (HowToPlayDialogModel)this.DataContext; }
        }

        void OnStart()
        {
            this.DataContextChanged.Subscribe(dc =>
            {
                if (this.ViewModel == null) { return; }
                this.SetBindingThis(this.ViewModel);
            });
            this.SourcePropertyChangedEvent.Subscribe(value =>
            {
                switch (value.EventArgs.PropertyName)
                {
                    case "DocumentItems":
                        break;
                    default:
                        break;
                }
            });
            if (this.ViewModel != null)
            {
                this.SetBindingThis(this.ViewModel);
            }
        }

        protected override void StartInternal()
        {
            base.StartInternal();
            this.OnStart();
            ScreenSetting.SetDialogScale(this);
            this.Play(SoundEffects.SystemOpenDialog);
            this._closeButton.Label = TermDefinition.Common.Close;
            this._closeButton.Sound = SoundEffects.SystemCancel;
            var gamePadController = this.GetDataBagValue<GamePadController>();
            // This close binding uses Disposables, so it lasts as long as the dialog, unlike the
            // per-model bindings in SetBindingThis.
            gamePadController.ClickButtonDown(GamePadController.Button.B, this._closeButton, this.Disposables, () => this.Close(), true);
        }

        void SetBindingThis(HowToPlayDialogModel value)
        {
            this._titleText.text = value.Title;
            // The rows are built once here. The gamepad callback below looks them up by index in
            // _contentListView.ItemsSource, not in DocumentItems.
            this._contentListView.DataContext = this.ToContentModel(value.DocumentItems).ToArray();
            // The handler checks for null before opening, so a click that carries no URL model
            // does nothing.
            this.DataContextDisposables.Add(this._contentListView.ItemClicked.Subscribe<DocumentItemOpenUrlButtonContentModel>(x =>
            {
                if (x != null)
                {
                    Application.OpenURL(x.Url);
                }
                
            }));
            var gamePadController = this.GetDataBagValue<GamePadController>();
            this.DataContextDisposables.Add(new GamePadScroll(gamePadController, this._scrollRect, (index) =>
            {
                // The as-cast gives null for header and text rows. For example, with rows [Header,
                // Text, Url], only index 2 opens a link.
                var x = this._contentListView.ItemsSource[index] as DocumentItemOpenUrlButtonContentModel;
                if (x != null)
                {
                    Application.OpenURL(x.Url);
                }
            }));
        }

        /// <summary>
        /// Items are converted in order. An unrecognized Discriminator yields nothing, so the row
        /// list can be shorter than DocumentItems, and the indexes after it shift.
        /// </summary>
        IEnumerable<object> ToContentModel(DocumentItem[] items)
        {
            foreach (var x in items)
            {
                switch (x.Discriminator)
                {
                    // Each case downcasts according to Discriminator, so the discriminator must
                    // match the item's runtime type or the cast throws.
                    case DocumentItemType.Header:
                        yield return new DocumentItemHeaderContentModel(((DocumentItemHeader)x).Text);
                        break;
                    case DocumentItemType.Text:
                        yield return new DocumentItemTextContentModel(((DocumentItemText)x).Text);
                        break;
                    case DocumentItemType.OpenUrlButton:
                        var t = (DocumentItemOpenUrlButton)x;
                        yield return new DocumentItemOpenUrlButtonContentModel(t.Label, t.Url);
                        break;
                    default:
                        break;
                }
            }
        }
    }
}
