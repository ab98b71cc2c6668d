/*
 * Shows one gift reward as a thumbnail and a name, bound to a GiftItemContentModel. OnStart runs
 * from StartInternal after the base start. It subscribes to data-context changes and also pushes
 * the current model at once, so a model assigned before start still reaches both the thumbnail
 * control and the name text.
 */
using System;
using WelneLio;
using WelneLio.UI.Controls;
using BrateVo.DotRike.Common.Thumbnail;
using UnityEngine;
using UnityEngine.UI;

namespace BrateVo.DotRike.Pages.Dungeon
{
	[DataContextType(typeof(GiftItemContentModel))]
	class GiftItemContent : CommonView, IDataContextType
	{
		[SerializeField]
		private ContentControl _thumbnailControl;
		[SerializeField]
		private Text _nameText;
		Type IDataContextType.DataContextType { get { return typeof(GiftItemContentModel); } }
		public GiftItemContentModel ViewModel { get { return (GiftItemContentModel)(DataContext); } }

		private void OnStart ()
		{
			DataContextChanged.Subscribe (dc => {
				if (ViewModel == null) {
					return;
				}

				this.SetThumbnail (this.ViewModel
				== null ? null : this.ViewModel.Thumbnail);
				this.SetDisplayName (this.ViewModel
				== null ? null : this.ViewModel.DisplayName);
			});
			if (ViewModel != null) {
				this.SetThumbnail (this.ViewModel
				== null ? null : this.ViewModel.Thumbnail);
				this.SetDisplayName (this.ViewModel
				== null ? null : this.ViewModel.DisplayName);
			}
		}

		protected override void StartInternal ()
		{
			base.StartInternal ();
			this.OnStart ();
		}

		private void SetDisplayName (string value)
		{
			_nameText.text = value;
		}

		private void SetThumbnail (ItemThumbnailContentModel value)
		{
			// Handing the child model to the nested control as its data context leaves the
			// thumbnail display to that control.
			_thumbnailControl.DataContext = value;
		}
	}
}
