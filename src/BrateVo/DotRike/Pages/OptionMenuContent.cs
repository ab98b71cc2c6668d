/*
 * An option menu entry that is itself a CommonButton, so its text is the button's own Label. The
 * label follows the model, including later Label notices. IconName is applied on bind and on its
 * notice, and SelectedAction notices change nothing here.
 */
using System;
using WelneLio;
using WelneLio.UI.Controls;
using BrateVo.DotRike.UI;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace BrateVo.DotRike.Pages
{
	[DataContextType(typeof(OptionMenuContentModel))]
	public class OptionMenuContent : CommonButton, IDataContextType
	{
		[SerializeField]
		private Image _iconImage;
		[SerializeField]
		private Sprite[] _iconSprites;
		Type IDataContextType.DataContextType { get { return typeof(OptionMenuContentModel); } }
		public OptionMenuContentModel ViewModel { get { return (OptionMenuContentModel)(DataContext); } }

		private void OnStart ()
		{
			DataContextChanged.Subscribe (dc => {
				if (ViewModel == null) {
					return;
				}

				this.SetLabel (this.ViewModel
				== null ? null : this.ViewModel.Label);
				this.SetIconName (this.ViewModel
				== null ? null : this.ViewModel.IconName);
			});
			this.SourcePropertyChangedEvent.Subscribe (value => {
				switch (value.EventArgs.PropertyName) {
					case "Label":
						this.SetLabel (this.ViewModel
						== null ? null : this.ViewModel.Label);
						break;	
					case "SelectedAction":
						break;	
					case "IconName":
						this.SetIconName (this.ViewModel
						== null ? null : this.ViewModel.IconName);
						break;	
				}
			});
			if (ViewModel != null) {
				this.SetLabel (this.ViewModel
				== null ? null : this.ViewModel.Label);
				this.SetIconName (this.ViewModel
				== null ? null : this.ViewModel.IconName);
			}
		}

		protected override void StartInternal ()
		{
			base.StartInternal ();
			this.OnStart ();
		}

		private void SetLabel (string value)
		{
			Label = value;
		}

		private void SetIconName (string value)
		{
			// The icon shows only on Android with a non-empty name. An empty name, which
			// OptionMenuContentModel supplies by default, or any other platform deactivates the
			// icon object.
			if (!string.IsNullOrEmpty(value) && Application.platform == RuntimePlatform.Android)
                _iconImage.SetSprite (_iconSprites, value, false);
            else
			_iconImage.gameObject.SetActive(false);
		}
	}
}
