/*
 * Describes state transitions. A TransitionKey names the next state together with its model. A
 * Transition is a list of items, each wrapping a wait and a function that turns the wait's outcome
 * into a key. Because Transition implements IEnumerable and has Add, it can be written with
 * collection-initializer syntax.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace TaskStateMachine
{
	/// <summary>次の状態 (ページグループの名前) と、そこに渡すモデル。</summary>
	public class TransitionKey
	{
		public TransitionKey(string stateName, object model = null)
		{
			StateName = stateName;
			Model = model;
		}

		public string StateName { get; }

		public object Model { get; }
	}

	/// <summary>ページで待つ出来事と、それぞれが起きたときの次の状態。最初に起きたものが選ばれます。</summary>
	public class Transition : IEnumerable<Transition.TransitionItem>
	{
		readonly List<TransitionItem> _items = new List<TransitionItem>();

		public sealed class TransitionItem
		{
			internal TransitionItem(Func<CancellationToken, Task<TransitionKey>> run) => Run = run;

			internal Func<CancellationToken, Task<TransitionKey>> Run { get; }
		}

		public void Add(TransitionItem item) => _items.Add(item);

		public static TransitionItem Item<T>(Func<CancellationToken, Task<T>> wait, Func<T, TransitionKey> next) =>
			new TransitionItem(async ct => next(await wait(ct)));

		public static TransitionItem Item(Func<CancellationToken, Task> wait, Func<TransitionKey> next) =>
			new TransitionItem(async ct =>
			{
				await wait(ct);
				return next();
			});

		public IEnumerator<TransitionItem> GetEnumerator() => _items.GetEnumerator();

		IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
	}
}
