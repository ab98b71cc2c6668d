/*
 * Displays a plain text row of a document list by putting the Text of its
 * DocumentItemTextContentModel into _nameText. OnStart is called from StartInternal after the base
 * setup. It applies the text at once if a model is set, and again on each data context change.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using WelneLio;
using WelneLio.UI.Controls;
using GeneratedCommon;

namespace BrateVo.DotRike.Pages
{
    [DataContextType(typeof(DocumentItemTextContentModel))]
    public class DocumentItemTextContent: CommonView, IDataContextType
    {
        [SerializeField]
        Text _nameText;

	    Type IDataContextType.DataContextType
        {
		    get { return typeof(DocumentItemTextContentModel); }
	    }

        public DocumentItemTextContentModel ViewModel
        {
            get { return (DocumentItemTextContentModel)this.DataContext; }
        }

        void OnStart()
        {
            this.DataContextChanged.Subscribe(dc =>
            {
                // A null data context is ignored, so the last text stays visible.
                if (this.ViewModel == null) { return; }
                this.SetBindingThis(this.ViewModel);
            });
            this.SourcePropertyChangedEvent.Subscribe(value =>
            {
                switch (value.EventArgs.PropertyName)
                {
                    case "Text":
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
        }

        void SetBindingThis(DocumentItemTextContentModel value)
        {
            // Despite the field's name, it receives the row's body text.
            this._nameText.text = value.Text;
        }
    }
}
