/*
 * Describes changes to a collection or a single value as Add, Remove, Update or Reset records, and
 * applies them. The inventory keeps a list matched by Identity, and the single-value holder keeps
 * one item. Each applies a change to its state and then publishes the change. ItemUpdated maps
 * every published change to the state as it stands after that change.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Linq;
using System.Reactive.Subjects;

namespace WelneLio.Inventories
{
	public enum InventoryItemChangedType { Add, Remove, Update, Reset }

	/// <summary>インベントリや値への 1 つの変更です。</summary>
	public interface IInventoryItemChangedArg
	{
		InventoryItemChangedType Type { get; }
	}

	public interface IInventoryItemChangedArg<T> : IInventoryItemChangedArg
	{
		/// <summary>追加・削除・更新された要素 (Reset では null)。</summary>
		T Item { get; }

		/// <summary>Reset 後の要素。</summary>
		IEnumerable<T> Items { get; }
	}

	/// <summary>変更を作ります。</summary>
	public static class InventoryItemChangedArg
	{
		public static IInventoryItemChangedArg<T> Add<T>(T item) => new Arg<T>(InventoryItemChangedType.Add, item, null);
		public static IInventoryItemChangedArg<T> Remove<T>(T item) => new Arg<T>(InventoryItemChangedType.Remove, item, null);
		public static IInventoryItemChangedArg<T> Update<T>(T item) => new Arg<T>(InventoryItemChangedType.Update, item, null);
		/// <summary>全体を items (null は空) に置き換えます。</summary>
		public static IInventoryItemChangedArg<T> Reset<T>(IEnumerable<T> items) => new Arg<T>(InventoryItemChangedType.Reset, default, (items ?? Enumerable.Empty<T>()).ToArray());

		sealed class Arg<T> : IInventoryItemChangedArg<T>
		{
			public Arg(InventoryItemChangedType type, T item, T[] items)
			{
				Type = type;
				Item = item;
				Items = items;
			}

			public InventoryItemChangedType Type { get; }
			public T Item { get; }
			public IEnumerable<T> Items { get; }
		}
	}

	/// <summary>変更を通知する、識別子で引ける要素の集まりです。</summary>
	public interface INotifyItemChangedInventory<T> : IInventory<T>
	{
		IObservable<IInventoryItemChangedArg<T>> Changed { get; }

		/// <summary>変更後の要素 (Reset では新しい並び全体) を流します。</summary>
		IObservable<IEnumerable<T>> ItemUpdated();
	}

	/// <summary>変更を通知する 1 つの値です。</summary>
	public interface INotifyItemChangedItem<T>
	{
		T Item { get; }

		IObservable<IInventoryItemChangedArg<T>> Changed { get; }

		/// <summary>変更後の値を流します。</summary>
		IObservable<T> ItemUpdated();
	}

	/// <summary>変更を受け付ける <see cref="INotifyItemChangedInventory{T}"/> です。要素は登録順に並びます。</summary>
	public class NotifyItemChangedInventory<T> : INotifyItemChangedInventory<T> where T : IIdentifiable
	{
		readonly List<T> _items = new List<T>();
		readonly Subject<IInventoryItemChangedArg<T>> _changed = new Subject<IInventoryItemChangedArg<T>>();

		/// <summary>
		/// This returns a copy, so a list received through ItemUpdated stays unchanged by later
		/// changes.
		/// </summary>
		public IEnumerable<T> Items => _items.ToArray();

		/// <summary>
		/// With duplicate ids the earliest added item is returned; an unknown id returns default.
		/// </summary>
		public T GetItem(Identity id) => _items.FirstOrDefault(x => x.Id == id);

		public IObservable<IInventoryItemChangedArg<T>> Changed => _changed;

		public IObservable<IEnumerable<T>> ItemUpdated() => _changed.Select(_ => Items);

		/// <summary>
		/// 変更を適用して通知します。Add は末尾に加え、Remove と Update は同じ識別子の要素を取り除く・置き換えます
		/// (無ければ何もしません)。
		/// </summary>
		public void Apply(IInventoryItemChangedArg<T> change)
		{
			switch (change.Type)
			{
				case InventoryItemChangedType.Add:
					// Add does not check for an existing id, so duplicate ids can occur.
					_items.Add(change.Item);
					break;
				case InventoryItemChangedType.Remove:
					// This removes every item with that id, and the change is still published when
					// none matched.
					_items.RemoveAll(x => x.Id == change.Item.Id);
					break;
				case InventoryItemChangedType.Update:
					var index = _items.FindIndex(x => x.Id == change.Item.Id);
					if (index < 0)
						return;
					_items[index] = change.Item;
					break;
				case InventoryItemChangedType.Reset:
					_items.Clear();
					// This relies on Items being non-null, which InventoryItemChangedArg.Reset
					// ensures by turning null into an empty array.
					_items.AddRange(change.Items);
					break;
			}
			_changed.OnNext(change);
		}
	}

	/// <summary>変更を受け付ける <see cref="INotifyItemChangedItem{T}"/> です。</summary>
	public class NotifyItemChangedItem<T> : INotifyItemChangedItem<T>
	{
		readonly Subject<IInventoryItemChangedArg<T>> _changed = new Subject<IInventoryItemChangedArg<T>>();

		public T Item { get; private set; }

		public IObservable<IInventoryItemChangedArg<T>> Changed => _changed;

		public IObservable<T> ItemUpdated() => _changed.Select(_ => Item);

		/// <summary>変更を適用して通知します。Remove は既定値に戻し、Reset は最後の要素にします。</summary>
		public void Apply(IInventoryItemChangedArg<T> change)
		{
			switch (change.Type)
			{
				case InventoryItemChangedType.Remove:
					Item = default;
					break;
				case InventoryItemChangedType.Reset:
					// Reset keeps the last of the given items, or default when there are none.
					Item = change.Items.LastOrDefault();
					break;
				default:
					// Add and Update both replace the value with the change's item.
					Item = change.Item;
					break;
			}
			_changed.OnNext(change);
		}
	}
}
