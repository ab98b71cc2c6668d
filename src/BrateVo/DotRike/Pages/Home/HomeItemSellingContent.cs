/*
 * Displays one row of the selling confirmation list: the item's display name, and its selling
 * price formatted by ToSeparateString with a trailing G. OnStart runs from StartInternal after the
 * base setup. It fills both texts if a model is present and refills them on each data context
 * change. When a Name or Price property change is reported, it updates only that one text.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using WelneLio;
using WelneLio.UI.Controls;
using GeneratedCommon;

namespace BrateVo.DotRike.Pages.Home
{
    [DataContextType(typeof(HomeItemSellingContentModel))]
    public class HomeItemSellingContent: CommonView, IDataContextType
    {
        [SerializeField]
        Text _nameText;
        [SerializeField]
        Text _priceText;

	    Type IDataContextType.DataContextType
        {
		    get { return typeof(HomeItemSellingContentModel); }
	    }

        public HomeItemSellingContentModel ViewModel
        {
            get { return (HomeItemSellingContentModel)this.DataContext; }
        }

        void OnStart()
        {
            this.DataContextChanged.Subscribe(dc =>
            {
                if (this.ViewModel == null) { return; }
                this.SetName(this.ViewModel?.Name);
                this.SetPrice(this.ViewModel == null ? default(int) : this.ViewModel.Price);
            });
            // Unlike the full rebind above, each property name refreshes only its own text
            // element.
            this.SourcePropertyChangedEvent.Subscribe(value =>
            {
                switch (value.EventArgs.PropertyName)
                {
                    case "Name":
                        this.SetName(this.ViewModel?.Name);
                        break;
                    case "Price":
                        this.SetPrice(this.ViewModel == null ? default(int) : this.ViewModel.Price);
                        break;
                    default:
                        break;
                }
            });
            if (this.ViewModel != null)
            {
                this.SetName(this.ViewModel?.Name);
                this.SetPrice(this.ViewModel == null ? default(int) : this.ViewModel.Price);
            }
        }

        protected override void StartInternal()
        {
            base.StartInternal();
            this.OnStart();
        }

        void SetName(string value)
        {
            this._nameText.text = value;
        }

        void SetPrice(int value)
        {
            // The price text is ToSeparateString of the value followed by a literal G.
            this._priceText.text = $"{value.ToSeparateString()}G";
        }
    }
}
