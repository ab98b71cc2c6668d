// Stand-in for UniRx (namespace UniRx): ReactiveProperty, a value that tells its subscribers when it changes, over
// System.Reactive. Not UniRx's code; only what the project calls.
using System;
using System.Collections.Generic;
using System.Reactive.Disposables;
using System.Reactive.Subjects;

namespace UniRx
{
	/// <summary>A value whose changes are pushed to subscribers; each new subscriber gets the current value first.</summary>
	public class ReactiveProperty<T> : IObservable<T>, IDisposable
	{
		readonly Subject<T> _changes = new Subject<T>();
		T _value;
		bool _disposed;

		public ReactiveProperty()
		{
		}

		public ReactiveProperty(T initialValue) => _value = initialValue;

		public T Value
		{
			get => _value;
			set
			{
				if (EqualityComparer<T>.Default.Equals(_value, value))
					return;
				_value = value;
				if (!_disposed)
					_changes.OnNext(value);
			}
		}

		public IDisposable Subscribe(IObserver<T> observer)
		{
			if (_disposed)
			{
				observer.OnCompleted();
				return Disposable.Empty;
			}
			var subscription = _changes.Subscribe(observer);
			observer.OnNext(_value);
			return subscription;
		}

		/// <summary>This property as a plain observable (hides its identity).</summary>
		public IObservable<T> AsObservable() => System.Reactive.Linq.Observable.AsObservable(this);

		public void Dispose()
		{
			if (_disposed)
				return;
			_disposed = true;
			_changes.OnCompleted();
			_changes.Dispose();
		}
	}
}
