/*
 * A list item for the language selection list, plus its bindable model. The view puts its Toggle
 * into the nearest parent ToggleGroup, shows the language name, and keeps isOn in step with the
 * model's IsSelected. Pointer clicks on the toggle are forwarded as the item's click.
 */
using System;
using WelneLio;
using WelneLio.UI.Controls;
using UnityEngine;
using UnityEngine.UI;
using UniRx.Triggers;

namespace BrateVo.DotRike.Pages {

	[DataContextType(typeof(OptionMenuSelectLanguageContentModel))]
	public class OptionMenuSelectLanguageContent : CommonView, IDataContextType {
		[SerializeField] Toggle _contentToggle;

		System.Type IDataContextType.DataContextType { get { return typeof(OptionMenuSelectLanguageContentModel); } }
		public OptionMenuSelectLanguageContentModel ViewModel { get { return (OptionMenuSelectLanguageContentModel)this.DataContext; } }

		void OnStart() {
			this.DataContextChanged
				.Subscribe(dc => {
					if (this.ViewModel == null) return;
					this.SetBindingThis(this.ViewModel);
					// The toggle is synced to the new model's selection right after binding.
					this.SetIsSelected(this.ViewModel == null ? false : this.ViewModel.IsSelected);
				});
			this.SourcePropertyChangedEvent
				.Subscribe(value => {
					switch (value.EventArgs.PropertyName) {
						case nameof(this.ViewModel.IsSelected):
							// Later IsSelected changes from the model are pushed to the toggle.
							this.SetIsSelected(this.ViewModel == null ? false : this.ViewModel.IsSelected);
							break;
						case nameof(this.ViewModel.LanguageCode):
							break;
						case nameof(this.ViewModel.Label):
							break;
					}
				});
			
			if (this.ViewModel != null) {
				this.SetBindingThis(this.ViewModel);
				this.SetIsSelected(this.ViewModel == null ? false : this.ViewModel.IsSelected);
			}

		}
		protected override void StartInternal() {
			base.StartInternal();
			this.OnStart();

			// A click on the toggle is re-raised through the base class click subject, so the
			// owning list sees it as an item click.
			Disposables.Add(_contentToggle.OnPointerClickAsObservable().Subscribe(() => base._Click.OnNext(this)));
		}

		void SetBindingThis(OptionMenuSelectLanguageContentModel value) {
			// Joining the parent ToggleGroup makes Unity keep at most one language toggle on.
			// Without a group, the toggle stays independent.
			var toggleGroup = this.GetComponentInParent<ToggleGroup>();
			if (toggleGroup != null) {
				_contentToggle.group = toggleGroup;
			}

			// The first Text under the toggle, if any, shows the language name.
			var textComponent = _contentToggle.GetComponentInChildren<Text>();
			if (textComponent != null) textComponent.text = value.Label;
		}

		void SetIsSelected(bool value) { _contentToggle.isOn = value; }
	}
	public class OptionMenuSelectLanguageContentModel : GeneratedCommon.Data.BindableBase {
		public OptionMenuSelectLanguageContentModel(LanguageMaster languageMaster, bool isSelected = false) {
			this.LanguageMaster = languageMaster;
			IsSelected = isSelected;
		}

		/// <summary>
		/// The value is stored in a NotifyRecord struct field so SetProperty can take it by ref,
		/// and it raises the cached IsSelectedProperty args.
		/// </summary>
		public bool IsSelected {
			get { return _value.IsSelected; }
			set { this.SetProperty(ref _value.IsSelected, value, IsSelectedProperty); }
		}
		static readonly System.ComponentModel.PropertyChangedEventArgs IsSelectedProperty = new System.ComponentModel.PropertyChangedEventArgs("IsSelected");

		public LanguageMaster LanguageMaster { get; private set; }

		/// <summary>
		/// Label and LanguageCode are read through LanguageMaster on each access.
		/// </summary>
		public string Label { get { return this.LanguageMaster.Name; } }

		public LanguageCode LanguageCode { get { return this.LanguageMaster.Code; } }

		NotifyRecord _value;
		struct NotifyRecord {
			public bool IsSelected;
		}
	}
}
