/*
 * Debug dialog that shows one or two bounded integers with minus and plus buttons and writes every
 * press back to its model. OnStart binds right away and again on each data-context change. It also
 * listens for Value1 and Value2 notifications and refreshes only the matching text. The second row
 * is hidden when the model has no second value, but its buttons are still wired, and presses there
 * leave Value2 unchanged because the model ignores them.
 */
using System;
using BrateVo.DotRike.Dialog;
using BrateVo.DotRike.Pages;
using BrateVo.DotRike.UI;
using TaskNavigation.Navigatables.Dialogs;
using UnityEngine;
using UnityEngine.UI;
using WelneLio;
using WelneLio.UI.Controls;

namespace BrateVo.DotRike.Development
{
	/// <summary>
	/// 範囲のある値を一つか二つ、－/＋ボタン (ゲームパッドでは左右と LB/RB) で変えるデバッグダイアログ。閉じるボタン (A) で閉じます。
	/// </summary>
	[DataContextType(typeof(DebugRangeEditorDialogModel))]
	public class DebugRangeEditorDialog : DialogBase, IDataContextType, IDialogUser, IComposite
	{
		[SerializeField]
		Text _titleText;

		[SerializeField]
		Text _descriptionText;

		[SerializeField]
		Text _label1Text;

		[SerializeField]
		Text _value1Text;

		[SerializeField]
		CommonButton _minus1Button;

		[SerializeField]
		CommonButton _plus1Button;

		[SerializeField]
		GameObject _value2Root;

		[SerializeField]
		Text _label2Text;

		[SerializeField]
		Text _value2Text;

		[SerializeField]
		CommonButton _minus2Button;

		[SerializeField]
		CommonButton _plus2Button;

		[SerializeField]
		CommonButton _okButton;

		Type IDataContextType.DataContextType => typeof(DebugRangeEditorDialogModel);

		public DebugRangeEditorDialogModel ViewModel => (DebugRangeEditorDialogModel)DataContext;

		void OnStart()
		{
			DataContextChanged.Subscribe(dc =>
			{
				if (ViewModel == null) return;
				SetBindingThis(ViewModel);
			});

			SourcePropertyChangedEvent.Subscribe(value =>
			{
				if (ViewModel == null) return;
				// Other property names are ignored, because titles and labels are set only at bind
				// time.
				switch (value.EventArgs.PropertyName)
				{
					case nameof(DebugRangeEditorDialogModel.Value1):
						_value1Text.text = ViewModel.Value1.ToString();
						break;
					case nameof(DebugRangeEditorDialogModel.Value2):
						_value2Text.text = ViewModel.Value2.ToString();
						break;
				}
			});

			if (ViewModel != null)
			{
				SetBindingThis(ViewModel);
			}
		}

		protected override void StartInternal()
		{
			base.StartInternal();

			OnStart();

			ScreenSetting.SetDialogScale(this);
			_okButton.Label = TermDefinition.Common.Close;
			_minus1Button.Label = "-";
			_plus1Button.Label = "+";
			_minus2Button.Label = "-";
			_plus2Button.Label = "+";
		}

		void SetBindingThis(DebugRangeEditorDialogModel value)
		{
			_titleText.text = value.Title;
			_descriptionText.text = value.Description;
			_label1Text.text = value.Label1;
			// The displayed values come from the model, which has already clamped them to range.
			_value1Text.text = value.Value1.ToString();
			_value2Root.SetActive(value.HasValue2);
			_label2Text.text = value.Label2;
			_value2Text.text = value.Value2.ToString();

			var controller = this.GetDataBagValue<GamePadController>();
			if (controller != null)
			{
				// Value1-- reads the value, decrements it and assigns it through the model setter,
				// which clamps. So pressing + at the maximum leaves the value and the text
				// unchanged and fires no callback.
				controller.ClickButtonDown(GamePadController.Button.Left, _minus1Button, DataContextDisposables, () => value.Value1--, false);
				controller.ClickButtonDown(GamePadController.Button.Right, _plus1Button, DataContextDisposables, () => value.Value1++, false);
				controller.ClickButtonDown(GamePadController.Button.LB, _minus2Button, DataContextDisposables, () => value.Value2--, false);
				controller.ClickButtonDown(GamePadController.Button.RB, _plus2Button, DataContextDisposables, () => value.Value2++, false);
				controller.ClickButtonDown(GamePadController.Button.A, _okButton, DataContextDisposables, Close);
			}
			else
			{
				// Each subscription is added to DataContextDisposables so that its lifetime is
				// tied to the current data context.
				DataContextDisposables.Add(_minus1Button.Click.Subscribe(_ => value.Value1--));
				DataContextDisposables.Add(_plus1Button.Click.Subscribe(_ => value.Value1++));
				DataContextDisposables.Add(_minus2Button.Click.Subscribe(_ => value.Value2--));
				DataContextDisposables.Add(_plus2Button.Click.Subscribe(_ => value.Value2++));
				DataContextDisposables.Add(_okButton.Click.Subscribe(_ => Close()));
			}
		}
	}
}
