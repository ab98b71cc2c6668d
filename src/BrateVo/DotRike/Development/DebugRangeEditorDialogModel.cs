/*
 * Holds one required and one optional RangedValue and keeps the edited values inside their Min–Max
 * bounds. The setters clamp and store the value, then call the range's OnChanged only when the
 * stored value actually changes.
 */
using System;
using System.ComponentModel;
using GeneratedCommon.Data;
using InGame;

namespace BrateVo.DotRike.Development
{
	/// <summary>
	/// 範囲のある値を一つか二つ編集するデバッグダイアログのモデル。値が変わるたびに RangedValue の通知先を呼びます。
	/// </summary>
	public class DebugRangeEditorDialogModel : BindableBase
	{
		static readonly PropertyChangedEventArgs Value1Property = new PropertyChangedEventArgs(nameof(Value1));
		static readonly PropertyChangedEventArgs Value2Property = new PropertyChangedEventArgs(nameof(Value2));

		struct NotifyRecord
		{
			public int Value1;
			public int Value2;
		}

		NotifyRecord _value;

		readonly RangedValue _range1;
		readonly RangedValue? _range2;

		public DebugRangeEditorDialogModel(string title, string description, RangedValue value1, RangedValue? value2 = null)
		{
			Title = title;
			Description = description;
			_range1 = value1;
			_range2 = value2;
			// The initial values are clamped but OnChanged is not called, so the callback fires
			// only for edits.
			_value.Value1 = Clamp(value1, value1.Value);
			if (value2.HasValue)
			{
				// Without a second range, Value2 stays 0.
				_value.Value2 = Clamp(value2.Value, value2.Value.Value);
			}
		}

		public string Title { get; private set; }

		public string Description { get; private set; }

		/// <summary>一つ目の値の名前。</summary>
		public string Label1 => _range1.Label;

		public int Min1 => _range1.Min;

		public int Max1 => _range1.Max;

		/// <summary>一つ目の値 (範囲に収めます)。</summary>
		public int Value1
		{
			get { return _value.Value1; }
			set
			{
				// The callback runs only when SetProperty returns true. With a range of 0–10 and a
				// current value of 10, setting 11 clamps to 10, the same value, so nothing is
				// raised.
				if (SetProperty(ref _value.Value1, Clamp(_range1, value), Value1Property))
				{
					_range1.OnChanged?.Invoke(_value.Value1);
				}
			}
		}

		/// <summary>二つ目の値があるか。</summary>
		public bool HasValue2 => _range2.HasValue;

		public string Label2 => _range2.HasValue ? _range2.Value.Label : string.Empty;

		public int Min2 => _range2.HasValue ? _range2.Value.Min : 0;

		public int Max2 => _range2.HasValue ? _range2.Value.Max : 0;

		/// <summary>二つ目の値 (範囲に収めます)。二つ目がなければ変わりません。</summary>
		public int Value2
		{
			get { return _value.Value2; }
			set
			{
				if (!_range2.HasValue)
				{
					return;
				}
				if (SetProperty(ref _value.Value2, Clamp(_range2.Value, value), Value2Property))
				{
					_range2.Value.OnChanged?.Invoke(_value.Value2);
				}
			}
		}

		static int Clamp(RangedValue range, int value)
		{
			// Min wins if Min exceeds Max. For example, a range of 5–3 turns any value into 5.
			return Math.Max(range.Min, Math.Min(range.Max, value));
		}
	}
}
