/*
 * One row of the memories menu: a button with a label, an optional platform icon and an optional
 * progress readout. Each bound value has its own setter. These run on a data-context change, on
 * the matching property notice, and once at start if a model is already present. Clicking the
 * inner button publishes this view through _Click.
 */
using System;
using WelneLio;
using WelneLio.Common;
using WelneLio.UI.Controls;
using BrateVo.DotRike.UI;
using UnityEngine;
using UnityEngine.UI;
using UniRx;
using TermDefinition = BrateVo.DotRike.TermDefinition;

namespace BrateVo.DotRike.Pages
{
	[DataContextType (typeof(MemoriesContentModel))]
	public class MemoriesContent : CommonView, IDataContextType
	{
		[SerializeField]
		private CommonButton _contentButton;
		[SerializeField]
		private Text _labelText;
		[SerializeField]
		private Image _iconImage;
		[SerializeField]
		private Sprite[] _iconSprites;
		[SerializeField]
		private GameObject _progressGroup;
		[SerializeField]
		private Text _progressText;
		Type IDataContextType.DataContextType { get { return typeof(MemoriesContentModel); } }
		public MemoriesContentModel ViewModel { get { return (MemoriesContentModel)(DataContext); } }

		private void OnStart ()
		{
			DataContextChanged.Subscribe (dc => {
				if (ViewModel == null) {
					return;
				}

				this.SetLabel (this.ViewModel
				== null ? null : this.ViewModel.Label);
				this.SetMemoriesDialogResult (this.ViewModel
				== null ? MemoriesDialogResult.Cancel : this.ViewModel.MemoriesDialogResult);
				this.SetProgress (this.ViewModel
				== null ? null : this.ViewModel.Progress);
			});
			this.SourcePropertyChangedEvent.Subscribe (value => {
				switch (value.EventArgs.PropertyName) {
					case "Label":
						this.SetLabel (this.ViewModel
						== null ? null : this.ViewModel.Label);
						break;	
					case "MemoriesDialogResult":
						this.SetMemoriesDialogResult (this.ViewModel
						== null ? MemoriesDialogResult.Cancel : this.ViewModel.MemoriesDialogResult);
						break;	
					case "Progress":
						this.SetProgress (this.ViewModel
						== null ? null : this.ViewModel.Progress);
						break;	
				}
			});
			if (ViewModel != null) {
				this.SetLabel (this.ViewModel
				== null ? null : this.ViewModel.Label);
				this.SetMemoriesDialogResult (this.ViewModel
				== null ? MemoriesDialogResult.Cancel : this.ViewModel.MemoriesDialogResult);
				this.SetProgress (this.ViewModel
				== null ? null : this.ViewModel.Progress);
			}
		}

		protected override void StartInternal ()
		{
			base.StartInternal ();
			this.OnStart ();
			// The click forwarding is made once per start and kept in Disposables, independent of
			// which model is bound.
			Disposables.Add (_contentButton.Click.Subscribe 
				(() => this._Click.OnNext(this)));
		}

		private void SetLabel (string value)
		{
			_labelText.text = value;
		}

		private void SetProgress (Fraction<int> value)
		{
			// A null progress hides the whole progress group. Rows without a gallery count, such
			// as Ranking in MemoriesDialog, pass null.
			if (value != null) {
				_progressText.text = value.Format ();
				_progressGroup.SetActive (true);
			} else {
				_progressGroup.SetActive (false);
			}
		}

		private void SetMemoriesDialogResult (MemoriesDialogResult value)
		{
			if (Application.platform == RuntimePlatform.Android) {
				// On Android the enum name, for example "Ranking" for
				// MemoriesDialogResult.Ranking, is passed to SetSprite with _iconSprites. On every
				// other platform the icon object is deactivated instead.
				_iconImage.SetSprite (_iconSprites,	value.ToString(), false);
			} else {
				_iconImage.gameObject.SetActive(false);
			}
		}
	}
}
