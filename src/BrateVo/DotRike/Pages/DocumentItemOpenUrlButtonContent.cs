/*
 * Displays a document row as a button whose label comes from a
 * DocumentItemOpenUrlButtonContentModel. StartInternal runs the base setup, then OnStart sets the
 * label now and on each data context change. It then forwards the button's Click to this view's
 * own _Click stream, passing the view itself as the value. The view only sets the label; opening
 * the Url is left to whoever handles the click.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using WelneLio;
using WelneLio.UI.Controls;
using GeneratedCommon;
using BrateVo.DotRike.UI;

namespace BrateVo.DotRike.Pages
{
    [DataContextType(typeof(DocumentItemOpenUrlButtonContentModel))]
    public class DocumentItemOpenUrlButtonContent: CommonView, IDataContextType
    {
        [SerializeField]
        CommonButton _contentButton;

	    Type IDataContextType.DataContextType
        {
		    get { return typeof(DocumentItemOpenUrlButtonContentModel); }
	    }

        public DocumentItemOpenUrlButtonContentModel ViewModel
        {
            get { return (DocumentItemOpenUrlButtonContentModel)this.DataContext; }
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
                    case "Label":
                        break;
                    case "Url":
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
            // Registered in Disposables, so the click forwarding is released along with the view.
            this.Disposables.Add(this._contentButton.Click.Subscribe(_ => this._Click.OnNext(this)));
        }

        void SetBindingThis(DocumentItemOpenUrlButtonContentModel value)
        {
            // Only Label is shown; Url stays on the model for click handlers to read.
            this._contentButton.Label = value.Label;
        }
    }
}
