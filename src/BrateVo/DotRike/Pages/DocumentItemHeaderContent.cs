/*
 * Displays a heading row of a document list by writing the Title of its
 * DocumentItemHeaderContentModel into a Text element. OnStart runs from StartInternal after the
 * base setup. It writes the title at once if a model is already set, and again whenever the data
 * context changes.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using WelneLio;
using WelneLio.UI.Controls;
using GeneratedCommon;

namespace BrateVo.DotRike.Pages
{
    [DataContextType(typeof(DocumentItemHeaderContentModel))]
    public class DocumentItemHeaderContent: CommonView, IDataContextType
    {
        [SerializeField]
        Text _titleText;

	    Type IDataContextType.DataContextType
        {
		    get { return typeof(DocumentItemHeaderContentModel); }
	    }

        public DocumentItemHeaderContentModel ViewModel
        {
            get { return (DocumentItemHeaderContentModel)this.DataContext; }
        }

        void OnStart()
        {
            // Rebinds on every data context swap. A null context is skipped, so the previous title
            // stays on screen.
            this.DataContextChanged.Subscribe(dc =>
            {
                if (this.ViewModel == null) { return; }
                this.SetBindingThis(this.ViewModel);
            });
            this.SourcePropertyChangedEvent.Subscribe(value =>
            {
                switch (value.EventArgs.PropertyName)
                {
                    case "Title":
                        break;
                    default:
                        break;
                }
            });
            // Covers a model that was assigned before start, when no change event would arrive to
            // apply it.
            if (this.ViewModel != null)
            {
                this.SetBindingThis(this.ViewModel);
            }
        }

        protected override void StartInternal()
        {
            base.StartInternal();
            this.OnStart();
        }

        void SetBindingThis(DocumentItemHeaderContentModel value)
        {
            this._titleText.text = value.Title;
        }
    }
}
