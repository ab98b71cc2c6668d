/*
 * Base for change-notifying objects. SetProperty compares values with the default equality
 * comparer and stores them and raises PropertyChanged only on a real change. OnPropertyChanged
 * raises the event unconditionally.
 */
using System.Collections.Generic;
using System.ComponentModel;

namespace GeneratedCommon.Data
{
	/// <summary>ビューモデルの基底: プロパティが新しい値になると PropertyChanged を発行します。</summary>
	public abstract class BindableBase : INotifyPropertyChanged
	{
		public event PropertyChangedEventHandler PropertyChanged;

		/// <summary>値が変わったときだけ field に入れて通知します。変わったら true。</summary>
		protected bool SetProperty<T>(ref T field, T value, PropertyChangedEventArgs args)
		{
			// Equal values, including two nulls, return false and raise nothing.
			if (EqualityComparer<T>.Default.Equals(field, value))
				return false;
			field = value;
			PropertyChanged?.Invoke(this, args);
			return true;
		}

		protected bool SetProperty<T>(ref T field, T value, string propertyName) =>
			SetProperty(ref field, value, new PropertyChangedEventArgs(propertyName));

		protected void OnPropertyChanged(string propertyName) =>
			PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
	}
}
