/*
 * One replay segment: a starting snapshot plus two parallel lists, action records and item-sorted
 * flags, which Append keeps the same length. Join concatenates two segments under the first one's
 * snapshot. ToReplayData packs the records into a flat int array with a version number, and From
 * unpacks that data back into a segment.
 */
using System.Collections.Generic;
using BrateVo.DotRike;

namespace InGame
{
	/// <summary>
	/// リプレイの一区間：開始時点の中断データ（スナップショット）と、そこから後のプレイヤー行動の記録。
	/// </summary>
	public class ReplayBuffer
	{
		/// <summary>
		/// This version is written into every saved history; From does not read or check it.
		/// </summary>
		public const int HistoryVersion = 18;

		private readonly List<PlayerActRecord> _records;
		/// <summary>
		/// Entry i says whether the inventory was sorted before action i, so it must stay
		/// index-aligned with _records.
		/// </summary>
		private readonly List<bool> _itemSorted;

		public ReplayBuffer(DungeonInterruptionData snapshot)
			: this(snapshot, new List<PlayerActRecord>(), new List<bool>())
		{
		}

		/// <summary>
		/// Keeps the given lists as they are without copying, so each caller passes lists that no
		/// other buffer holds.
		/// </summary>
		private ReplayBuffer(DungeonInterruptionData snapshot, List<PlayerActRecord> records, List<bool> itemSorted)
		{
			Snapshot = snapshot;
			_records = records;
			_itemSorted = itemSorted;
		}

		/// <summary>区間の開始時点の状態</summary>
		public DungeonInterruptionData Snapshot { get; private set; }

		/// <summary>記録された行動の数（= 経過したプレイヤーのターン数）</summary>
		public int Count { get { return _records.Count; } }

		public IReadOnlyList<PlayerActRecord> Records { get { return _records; } }

		public PlayerActRecord GetRecord(int index)
		{
			return _records[index];
		}

		/// <summary>index 番目の行動の前に持ち物が並べ替えられたか</summary>
		public bool IsItemSorted(int index)
		{
			return _itemSorted[index];
		}

		public void Append(PlayerActRecord record, bool itemSorted)
		{
			_records.Add(record);
			_itemSorted.Add(itemSorted);
		}

		public ReplayBuffer Clone()
		{
			// The lists are copied but the Snapshot object is shared with the original.
			return new ReplayBuffer(Snapshot, new List<PlayerActRecord>(_records), new List<bool>(_itemSorted));
		}

		/// <summary>
		/// first のスナップショットから始め、first の行動に続けて second の行動を並べた区間を作ります。
		/// second は first の記録の終わった時点から始まっている必要があります。
		/// </summary>
		public static ReplayBuffer Join(ReplayBuffer first, ReplayBuffer second)
		{
			if (first == null)
				return second == null ? null : second.Clone();
			if (second == null)
				return first.Clone();

			var records = new List<PlayerActRecord>(first._records);
			records.AddRange(second._records);
			var sorted = new List<bool>(first._itemSorted);
			sorted.AddRange(second._itemSorted);
			// The result replays from first's snapshot; second's snapshot is dropped. For example,
			// 3 actions joined with 2 gives 5 actions.
			return new ReplayBuffer(first.Snapshot, records, sorted);
		}

		public DungeonReplayData ToReplayData()
		{
			// Four ints per record, so 3 records need 12 ints.
			var acts = new int[_records.Count * PlayerActRecord.RecordLength];
			for (var i = 0; i < _records.Count; i++)
			{
				_records[i].WriteTo(acts, i * PlayerActRecord.RecordLength);
			}

			var history = new DungeonReplayHistoryData(HistoryVersion, acts, _itemSorted.ToArray());
			return new DungeonReplayData(Snapshot, history);
		}

		/// <summary>保存されたリプレイデータから区間を作ります。data が null なら null を返します。</summary>
		public static ReplayBuffer From(DungeonReplayData data)
		{
			if (data == null)
				return null;

			var records = new List<PlayerActRecord>();
			var sorted = new List<bool>();
			var history = data.HistoryData;
			if (history != null && history.ActHistoryData != null)
			{
				var acts = history.ActHistoryData;
				// Integer division drops any trailing partial record.
				var count = acts.Length / PlayerActRecord.RecordLength;
				for (var i = 0; i < count; i++)
				{
					records.Add(PlayerActRecord.ReadFrom(acts, i * PlayerActRecord.RecordLength));
					var flags = history.ItemSortedData;
					// A missing or short flag array reads as false for the affected actions.
					sorted.Add(flags != null && i < flags.Length && flags[i]);
				}
			}

			return new ReplayBuffer(data.InterruptionData, records, sorted);
		}
	}
}
