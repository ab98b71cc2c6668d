// Stand-in for UniRx (namespace UniRx): ReactiveCollection, a list that tells its subscribers about additions and
// count changes, over System.Reactive. Not UniRx's code; only what the project calls.
using System;
using System.Collections.ObjectModel;
using System.Reactive.Linq;
using System.Reactive.Subjects;

namespace UniRx
{
	public struct CollectionAddEvent<T>
	{
		public CollectionAddEvent(int index, T value)
		{
			Index = index;
			Value = value;
		}

		public int Index { get; }
		public T Value { get; }

	}

	public class ReactiveCollection<T> : Collection<T>
	{
		readonly Subject<CollectionAddEvent<T>> _add = new Subject<CollectionAddEvent<T>>();
		readonly Subject<int> _count = new Subject<int>();

		public ReactiveCollection()
		{
		}

		/// <summary>Each item added, with its index.</summary>
		public IObservable<CollectionAddEvent<T>> ObserveAdd() => _add.AsObservable();

		/// <summary>The count after each change; with <paramref name="notifyCurrentCount"/>, the current count first on subscribing.</summary>
		public IObservable<int> ObserveCountChanged(bool notifyCurrentCount = false) =>
			notifyCurrentCount ? Observable.Defer(() => _count.StartWith(Count)) : _count.AsObservable();

		/// <summary>Adds each item in turn (each addition is told).</summary>
		public void AddRange(System.Collections.Generic.IEnumerable<T> items)
		{
			foreach (var item in items)
				Add(item);
		}

		protected override void InsertItem(int index, T item)
		{
			base.InsertItem(index, item);
			_add.OnNext(new CollectionAddEvent<T>(index, item));
			_count.OnNext(Count);
		}

		protected override void RemoveItem(int index)
		{
			base.RemoveItem(index);
			_count.OnNext(Count);
		}

		protected override void ClearItems()
		{
			var before = Count;
			base.ClearItems();
			if (before > 0)
				_count.OnNext(0);
		}
	}
}
