/*
 * Displays an item thumbnail with overlay icons for the equipped, unidentified and cursed states,
 * driven by an ItemThumbnailContentModel data context. The icon image is set whenever a model is
 * bound. Each overlay is shown or hidden from its own flag, both when a model is bound and when
 * that flag's change notification arrives. A model already present when Start runs is bound
 * straight away.
 */
using System;
using WelneLio;
using WelneLio.UI.Controls;
using BrateVo.DotRike.UI;
using UnityEngine;
using UnityEngine.UI;

namespace BrateVo.DotRike.Common.Thumbnail
{
	[DataContextType (typeof(ItemThumbnailContentModel))]
	public class ItemThumbnailContent : CommonTangibleView, IDataContextType
	{
		[SerializeField]
		protected Image _thumbnailImage;

		[SerializeField]
		protected Image _equipedIconImage;

		[SerializeField]
		protected Image _unidentifiedIconImage;

		[SerializeField]
		protected Image _cursedIconImage;

		Type IDataContextType.DataContextType { get { return typeof(ItemThumbnailContentModel); } }

		public ItemThumbnailContentModel ViewModel { get { return (ItemThumbnailContentModel) DataContext; } }

		protected override void StartInternal ()
		{
			base.StartInternal ();

			OnStart ();
		}

		void OnStart()
		{
			DataContextChanged.Subscribe (dc => {
				if (ViewModel == null)
					return;

				SetBindingThis(ViewModel);
				SetIsEquipped(ViewModel == null ? false : ViewModel.IsEquipped);
				SetIsCursed(ViewModel == null ? false : ViewModel.IsCursed);
				SetIsUnidentified (ViewModel == null ? false : ViewModel.IsUnidentified);
			});

			SourcePropertyChangedEvent.Subscribe (value => {
				// Item type or image changes do not redraw the icon here; the icon is set only
				// when a model is bound.
				switch (value.EventArgs.PropertyName) {
				case "ItemType":
				case "ImageId":
					break;
				case "IsEquipped":
					// With no model bound, the flag falls back to false and the overlay is hidden.
					SetIsEquipped(ViewModel == null ? false : ViewModel.IsEquipped);
					break;
				case "IsCursed":
					SetIsCursed(ViewModel == null ? false : ViewModel.IsCursed);
					break;
				case "IsUnidentified":
					SetIsUnidentified (ViewModel == null ? false : ViewModel.IsUnidentified);
					break;
				}
			});

			if (ViewModel != null) {
				SetBindingThis(ViewModel);
				SetIsEquipped(ViewModel == null ? false : ViewModel.IsEquipped);
				SetIsCursed(ViewModel == null ? false : ViewModel.IsCursed);
				SetIsUnidentified (ViewModel == null ? false : ViewModel.IsUnidentified);
			}
		}

		void SetBindingThis(ItemThumbnailContentModel value)
		{
			_thumbnailImage.SetItemIcon(value.ItemType, value.ImageId);
		}

		void SetIsEquipped(bool value)
		{
			_equipedIconImage.gameObject.SetActive (value);
		}

		void SetIsUnidentified(bool value)
		{
			_unidentifiedIconImage.gameObject.SetActive (value);
		}

		void SetIsCursed(bool value)
		{
			_cursedIconImage.gameObject.SetActive (value);
		}
	}
}
