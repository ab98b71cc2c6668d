/*
 * Tracks a character's status effects. Apply adds a status or refreshes an existing one, and
 * ElapseTurn counts the turns down and removes expired statuses. Every removal goes through
 * Remove, so each one is published to observers. ToInterruptionData and Restore write and read the
 * same int layout.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using BrateVo.DotRike;

namespace InGame
{
	/// <summary>状態異常の追加・解除の通知。</summary>
	public struct StatusChangedEvent
	{
		public StatusChangedEvent(StatusType key, StatusParams value)
		{
			Key = key;
			Value = value;
		}

		public StatusType Key { get; private set; }

		public StatusParams Value { get; private set; }
	}

	/// <summary>
	/// キャラクターの状態異常。状態ごとに値 (<see cref="StatusParams"/>)、残りターン数、経過ターン数を持ち、
	/// 経過したターンで残りが尽きた状態を解除します。追加と解除は購読できます。
	/// </summary>
	public class Status
	{
		/// <summary>持続性の毒の値に割合がないときの、最大 HP に対するダメージの割合 (%)。</summary>
		const int DefaultPersistentPoisonPercent = 5;

		/// <summary>
		/// Entry is a class, so changes made through a dictionary lookup update the stored entry in
		/// place.
		/// </summary>
		class Entry
		{
			public StatusParams Params;
			public int RemainingTurns;
			public int ElapsedTurns;
		}

		// 追加された順 (表示と中断データの順序を決まったものにするため)
		readonly List<StatusType> _order = new List<StatusType>();
		/// <summary>
		/// Holds the same keys as _order: Apply adds to both and Remove removes from both. The list
		/// fixes the order, and the dictionary gives the lookup.
		/// </summary>
		readonly Dictionary<StatusType, Entry> _entries = new Dictionary<StatusType, Entry>();
		/// <summary>
		/// _added fires only when a new type is added, not on a refresh. _removed fires for every
		/// removal, including opposite cancels and expiry.
		/// </summary>
		readonly Subject<StatusChangedEvent> _added = new Subject<StatusChangedEvent>();
		readonly Subject<StatusChangedEvent> _removed = new Subject<StatusChangedEvent>();

		/// <summary>
		/// AsObservable hides the subject, so subscribers cannot push events of their own.
		/// </summary>
		public IObservable<StatusChangedEvent> ObserveAdd()
		{
			return _added.AsObservable();
		}

		public IObservable<StatusChangedEvent> ObserveRemove()
		{
			return _removed.AsObservable();
		}

		/// <summary>状態を加えます (すでにあればターン数と値を新しくします)。倍速と鈍足は打ち消し合います。</summary>
		public bool Apply(StatusType statusType, StatusParams statusParams)
		{
			if (statusParams == null)
			{
				// A null parameter becomes a permanent status, since PermanentTurns counts as
				// permanent.
				statusParams = new StatusParams(StatusParams.PermanentTurns);
			}

			var opposite = GetOpposite(statusType);
			if (opposite.HasValue)
			{
				// DoubleSpeed removes HalfSpeed, and the other way round, before the new status is
				// stored; this publishes a removal event.
				Remove(opposite.Value);
			}

			Entry entry;
			// A refresh resets the counters but keeps the status's place in _order and sends no
			// added event.
			if (_entries.TryGetValue(statusType, out entry))
			{
				entry.Params = statusParams;
				entry.RemainingTurns = statusParams.Turns;
				entry.ElapsedTurns = 0;
				return true;
			}

			_entries.Add(statusType, new Entry { Params = statusParams, RemainingTurns = statusParams.Turns, ElapsedTurns = 0 });
			_order.Add(statusType);
			_added.OnNext(new StatusChangedEvent(statusType, statusParams));
			return true;
		}

		public bool Contains(StatusType statusType)
		{
			return _entries.ContainsKey(statusType);
		}

		public bool Remove(StatusType statusType)
		{
			Entry entry;
			if (!_entries.TryGetValue(statusType, out entry))
			{
				return false;
			}
			_entries.Remove(statusType);
			_order.Remove(statusType);
			_removed.OnNext(new StatusChangedEvent(statusType, entry.Params));
			return true;
		}

		/// <summary>すべての状態を解除します。</summary>
		public void RemoveAll()
		{
			RemoveWhere(e => true);
		}

		/// <summary>exclusions を除くすべての状態を解除します。</summary>
		public void RemoveAll(StatusType[] exclusions)
		{
			RemoveWhere(e => exclusions == null || Array.IndexOf(exclusions, e) < 0);
		}

		/// <summary>すべての状態を解除します (フロアを移るとき)。</summary>
		public void Clear()
		{
			RemoveAll();
		}

		/// <summary>解除されるまで続く状態を解除します。</summary>
		public void ClearPermanentFlags()
		{
			// _entries[e] cannot fail here, because RemoveWhere walks a copy of _order, which
			// holds the same keys as _entries.
			RemoveWhere(e => _entries[e].Params.IsPermanent);
		}

		void RemoveWhere(Predicate<StatusType> pred)
		{
			// A copy is iterated because Remove changes _order during the loop.
			foreach (var statusType in _order.ToArray())
			{
				if (pred(statusType))
				{
					Remove(statusType);
				}
			}
		}

		/// <summary>1 ターン経過させ、残りターン数が尽きた状態を解除します。</summary>
		public void ElapseTurn()
		{
			var expired = new List<StatusType>();
			foreach (var statusType in _order)
			{
				var entry = _entries[statusType];
				// Elapsed turns count for every status, permanent ones included. Remaining turns
				// drop only for timed ones, so a status with Turns 3 is removed on the third call.
				entry.ElapsedTurns++;
				if (entry.Params.IsPermanent)
				{
					continue;
				}
				entry.RemainingTurns--;
				if (entry.RemainingTurns <= 0)
				{
					expired.Add(statusType);
				}
			}
			// Removal waits until after the loop, because Remove changes the _order list being
			// iterated.
			foreach (var statusType in expired)
			{
				Remove(statusType);
			}
		}

		/// <summary>状態になってから経過したターン数。</summary>
		public bool TryGetStatusElapsedTurns(StatusType statusType, out int elapsedTurns)
		{
			Entry entry;
			if (_entries.TryGetValue(statusType, out entry))
			{
				elapsedTurns = entry.ElapsedTurns;
				return true;
			}
			elapsedTurns = 0;
			return false;
		}

		/// <summary>持続性の毒のダメージ。毒の状態でなければ false。</summary>
		public bool PersistentPoision(int maxHp, out int damage)
		{
			Entry entry;
			if (!_entries.TryGetValue(StatusType.PersistentPoison, out entry))
			{
				damage = 0;
				return false;
			}
			// With maxHp 200 and Bonus 0, the 5% default gives 10. With maxHp 10, 50/100 is 0, and
			// Math.Max raises it to 1.
			var percent = entry.Params.Bonus > 0 ? entry.Params.Bonus : DefaultPersistentPoisonPercent;
			damage = Math.Max(1, maxHp * percent / 100);
			return true;
		}

		/// <summary>アイテムの落ちやすさのボーナス (%)。</summary>
		public int ItemDropProbabilityBonus
		{
			get { return GetBonus(StatusType.ItemDropProbabilityBonus); }
		}

		/// <summary>経験値のボーナス (%)。</summary>
		public int ExpBonus
		{
			get { return GetBonus(StatusType.ExpBonus); }
		}

		int GetBonus(StatusType statusType)
		{
			Entry entry;
			return _entries.TryGetValue(statusType, out entry) ? entry.Params.Bonus : 0;
		}

		/// <summary>
		/// 中断データ: 状態ごとに [種類, 残りターン数, 経過ターン数, 値の数, 値…] を並べたもの。
		/// </summary>
		public int[] ToInterruptionData()
		{
			// For example, a status with Values {5, 20}, 3 turns left and 2 elapsed writes [type,
			// 3, 2, 2, 5, 20].
			var data = new List<int>();
			foreach (var statusType in _order)
			{
				var entry = _entries[statusType];
				data.Add((int)statusType);
				data.Add(entry.RemainingTurns);
				data.Add(entry.ElapsedTurns);
				data.Add(entry.Params.Values.Length);
				data.AddRange(entry.Params.Values);
			}
			return data.ToArray();
		}

		/// <summary>中断データから状態を戻します (今の状態は解除します)。</summary>
		public void Restore(int[] data)
		{
			RemoveAll();
			if (data == null)
			{
				return;
			}
			var i = 0;
			// Each record needs a four-int header; a trailing fragment shorter than that is
			// ignored.
			while (i + 4 <= data.Length)
			{
				var statusType = (StatusType)data[i];
				var remaining = data[i + 1];
				var elapsed = data[i + 2];
				// A value count larger than the rest of the data is cut to what remains, and a
				// negative count becomes 0.
				var count = Math.Max(0, Math.Min(data[i + 3], data.Length - (i + 4)));
				var values = new int[count];
				Array.Copy(data, i + 4, values, 0, count);
				i += 4 + count;

				var statusParams = new StatusParams(values);
				// Apply sets RemainingTurns from Values[0] and ElapsedTurns to 0, so the saved
				// counters are written over them afterward. Apply also fires added events and the
				// speed cancel during a restore.
				Apply(statusType, statusParams);
				var entry = _entries[statusType];
				entry.RemainingTurns = remaining;
				entry.ElapsedTurns = elapsed;
			}
		}

		static StatusType? GetOpposite(StatusType statusType)
		{
			switch (statusType)
			{
				case StatusType.DoubleSpeed:
					return StatusType.HalfSpeed;
				case StatusType.HalfSpeed:
					return StatusType.DoubleSpeed;
				default:
					return null;
			}
		}
	}
}
