/*
 * Shows one row of an item list, a button with a selection toggle, the item name, selling price
 * and thumbnail. The toggle and the model's Selected flag are kept in step both ways. Toggle
 * changes are written to the model, and Selected changes from the model set the toggle. Bindings
 * are applied at start if a model exists, and again on each context change.
 */
using System;
using WelneLio;
using WelneLio.UI.Controls;
using BrateVo.DotRike.Common.Thumbnail;
using BrateVo.DotRike.Pages.Home;
using BrateVo.DotRike.UI;
using UnityEngine;
using UnityEngine.UI;

namespace BrateVo.DotRike.Pages.Home
{
	[DataContextType(typeof(HomeItemSelectionContentModel))]
	public class HomeItemSelectionContent : CommonButton, IDataContextType
	{
		[SerializeField]
		private CommonToggle _toggle;
		
		[SerializeField]
		private ContentControl _thumbnailControl;
		
		[SerializeField]
		private Text _itemNameText;
		
		[SerializeField]
		private Text _sellingPriceText;

		System.Type IDataContextType.DataContextType { get { return typeof(HomeItemSelectionContentModel); } }
		public HomeItemSelectionContentModel ViewModel { get { return (HomeItemSelectionContentModel)DataContext; } }

		private void OnStart()
		{
			DataContextChanged.Subscribe((dc) =>
			{
				// A null context returns early and keeps the old display.
				if (ViewModel == null) return;
				SetBindingThis(ViewModel);
				SetSelected(ViewModel?.Selected ?? false);
			});

			SourcePropertyChangedEvent.Subscribe(value =>
			{
				switch (value.EventArgs.PropertyName)
				{
					// Only Selected drives the view; the other names are ignored.
					case "Selected": SetSelected(ViewModel?.Selected ?? false); break;
					case "ToggleChanged": break;
					case "Item": break;
					case "IsEquipped": break;
					case "ItemId": break;
					case "ItemType": break;
					case "ItemName": break;
				}
			});

			if (ViewModel != null)
			{
				SetBindingThis(ViewModel);
				SetSelected(ViewModel?.Selected ?? false);
			}
		}

		protected override void StartInternal()
		{
			base.StartInternal();
			OnStart();
			_toggle.Sound = ResourceModel.SoundEffects.SystemSelect;
		}

		private void SetBindingThis(HomeItemSelectionContentModel value)
		{
			// Writes each toggle change into the model's Selected. The subscription is added to
			// DataContextDisposables together with this model's bindings.
			DataContextDisposables.Add(_toggle.IsOnChanged.Subscribe(isOn => { value.Selected = isOn; }));

			var item = value.Item;
			
			_itemNameText.text = item.ItemMaster.GetDisplayName(item.Value).ToRichText(item.GetFontColor());
			// Appends G to the separated price string.
			_sellingPriceText.text = string.Format("{0}G", value.SellingPrice.ToSeparateString());

			_thumbnailControl.DataContext = new ItemThumbnailContentModel(value.Item, value.IsEquipped);
		}

		private void SetSelected(bool value)
		{
			_toggle.IsOn = value;
		}

		protected override void OnDisableInternal()
		{
			base.OnDisableInternal();
			// The row comes back with its toggle off until SetSelected or the user turns it on.
			_toggle.IsOn = false;
		}
	}
}
