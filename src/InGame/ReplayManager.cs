/*
 * Records and plays back dungeon replays. Each snapshot starts a new Primary segment, and Record
 * appends actions to it. Secondary holds either the previous floor's segment or the current
 * floor's first segment. A current buffer joins Secondary and Primary only when they are from
 * different floors and Primary alone is short of ReplayTurns. Playback reads a separate buffer
 * that only the second constructor sets, moving forward one record at a time.
 */
using BrateVo.DotRike;
using BrateVo.DotRike.Game.Storages;
using GeneratedCommon.Serialization.Json;

namespace InGame
{
	/// <summary>
	/// ダンジョンのリプレイの記録と再生を管理します。
	/// 記録：フロア開始など（SnapshotType）の時点で中断データのスナップショットを取り、そこから後のプレイヤー行動を
	/// Primary に積みます。スナップショットを取り直すと前の区間は Secondary になります。結果のリプレイは
	/// 最後の ReplayTurns ターンが入るように、Primary が短ければ前の階の区間 (Secondary) と繋いで作ります。ボスを倒した時点の
	/// リプレイは BossDeath に残し、クリア時のリプレイに使います。
	/// 再生：ReplayStartData の状態から始め、NextRecord で行動を順に取り出します。
	/// </summary>
	public class ReplayManager
	{
		/// <summary>
		/// Used by Copy to deep-copy snapshots by writing them to JSON and reading them back.
		/// </summary>
		private static readonly JsonSerializerFactory Serializer = new JsonSerializerFactory();

		private ReplayBuffer _primary;
		private ReplayBuffer _secondary;
		private ReplayBuffer _bossDeath;

		/// <summary>
		/// The same instance as _primary when the second constructor runs; null otherwise, so in
		/// that case the playback members report no data.
		/// </summary>
		private readonly ReplayBuffer _playback;
		/// <summary>
		/// Index of the next record to play; only NextRecord advances it.
		/// </summary>
		private int _playbackPosition;

		/// <summary>新しく始めるダンジョン：記録します。</summary>
		public ReplayManager()
		{
			ReplayTurns = 0;
			IsRecording = true;
		}

		/// <summary>結果から再開したとき、または記録済みのリプレイを再生するとき：記録しません。</summary>
		public ReplayManager(int replayTurns, ReplayBuffer primary, bool isEveryplayStartRecording = false)
		{
			ReplayTurns = replayTurns;
			_primary = primary;
			_playback = primary;
			IsEveryplayStartRecording = isEveryplayStartRecording;
			IsRecording = false;
		}

		/// <summary>中断データから続けるとき：保存されていた区間に続けて記録します。</summary>
		public ReplayManager(int replayTurns, ReplayBuffer primary, ReplayBuffer secondary, ReplayBuffer bossDeath, bool isRecording)
		{
			ReplayTurns = replayTurns;
			_primary = primary;
			_secondary = secondary;
			_bossDeath = bossDeath;
			IsRecording = isRecording;
		}

		/// <summary>結果のリプレイに残すターン数（GameSettingMasterDungeon.FloorReplayTurns）。0 なら制限しません。</summary>
		public int ReplayTurns { get; private set; }

		/// <summary>プレイヤーの行動を記録しているか（再生中と結果から再開したときは false）</summary>
		public bool IsRecording { get; private set; }

		public bool IsEveryplayStartRecording { get; private set; }

		/// <summary>このターンに持ち物が並べ替えられたか。次の行動の記録とともに保存され、戻されます。</summary>
		public bool ItemSorted { get; set; }

		public ReplayBuffer Primary { get { return _primary; } }

		public ReplayBuffer Secondary { get { return _secondary; } }

		public ReplayBuffer BossDeath { get { return _bossDeath; } }

		/// <summary>
		/// 今の状態のスナップショットを取り、新しい区間の記録を始めます。
		/// FloorMoved（階を移った）：前の区間は Secondary に残ります。移ったのは記録した行動の結果なので、続けて再生できます。
		/// FloorEventOccured（行動によらずに状態が変わった：中断からの再開、やり直し、デバッグの書き換えなど）：
		/// 前の区間からは続けて再生できません。Secondary にはこの階の最初の区間（階の初めの状態）を残します。
		/// </summary>
		public void TakeSnapshot(SnapshotType type, DungeonInterruptionData data)
		{
			if (!IsRecording)
				return;

			// The snapshot is copied so that later changes to data do not alter the stored state.
			var snapshot = Copy(data);
			// FloorMoved always pushes the old Primary into Secondary. Other snapshots push it
			// only when Secondary is not already on Primary's floor. For example: entering floor 3
			// makes Secondary the floor 2 segment. A first event on floor 3 makes Secondary floor
			// 3's start. A second event keeps that Secondary and throws away the Primary it
			// replaces.
			if (type == SnapshotType.FloorMoved || !IsSameFloor(_secondary, _primary))
			{
				_secondary = _primary;
			}
			_primary = new ReplayBuffer(snapshot);
		}

		/// <summary>この階の初めの状態の写し（やり直しに使います）。なければ null。</summary>
		public DungeonInterruptionData FloorStartSnapshot
		{
			get
			{
				// A same-floor Secondary holds this floor's first segment; otherwise Primary's
				// snapshot is used. Either way a copy is returned, so callers may change it.
				if (IsSameFloor(_secondary, _primary))
					return Copy(_secondary.Snapshot);
				return _primary == null ? null : Copy(_primary.Snapshot);
			}
		}

		/// <summary>プレイヤーの行動 1 回を記録します。Discard は記録しません。</summary>
		public void Record(PlayerActRecord record)
		{
			if (!IsRecording || record == null || record.IsDiscard)
				return;
			// Nothing is recorded before the first TakeSnapshot.
			if (_primary == null)
				return;

			_primary.Append(record, ItemSorted);
			// Cleared so the flag applies to this one recorded action only.
			ItemSorted = false;

			// Primary だけで必要なターン数に届いたら、前の階の区間はもう要りません。
			if (ReplayTurns > 0 && CanJoin(_secondary, _primary) && _primary.Count >= ReplayTurns)
			{
				// This happens only when Secondary is from another floor, so a same-floor
				// Secondary (the floor start) survives. For example, with ReplayTurns 100, it
				// happens when Primary reaches 100 actions.
				_secondary = null;
			}
		}

		/// <summary>ボスを倒した時点までのリプレイを残します（TurnEndedEvent.SaveBossDeathReplayData）。</summary>
		public void SaveBossDeathReplayData()
		{
			if (!IsRecording)
				return;

			// Join and Clone build new lists, so actions recorded after this call do not extend
			// the saved buffer.
			_bossDeath = CreateCurrentBuffer();
		}

		public void SaveForInterruption(DungeonReplayInterruptionStorage storage)
		{
			// Each segment is saved, null or not, along with ReplayTurns; this runs even when not
			// recording.
			var data = new DungeonReplayInterruptionData(
				ReplayTurns,
				_primary == null ? null : _primary.ToReplayData(),
				_secondary == null ? null : _secondary.ToReplayData(),
				_bossDeath == null ? null : _bossDeath.ToReplayData());
			storage.Save(data);
		}

		/// <summary>結果として残すリプレイデータを作ります。クリアで、ボスを倒した時点のリプレイがあればそれを使います。</summary>
		public DungeonReplayData CreateReplayData(DungeonResultType resultType)
		{
			ReplayBuffer buffer = null;
			if (resultType == DungeonResultType.GameClear && _bossDeath != null)
			{
				buffer = _bossDeath;
			}
			else
			{
				buffer = CreateCurrentBuffer();
			}

			return buffer == null ? null : buffer.ToReplayData();
		}

		private ReplayBuffer CreateCurrentBuffer()
		{
			if (_primary == null)
				return _secondary == null ? null : _secondary.Clone();

			// Segments are joined only across floors and only when Primary is short, or when there
			// is no limit. For example: ReplayTurns 100, Secondary with 80 actions on floor 2 and
			// Primary with 30 on floor 3 give 110 actions from floor 2's snapshot.
			if (CanJoin(_secondary, _primary) && (ReplayTurns <= 0 || _primary.Count < ReplayTurns))
				return ReplayBuffer.Join(_secondary, _primary);

			// A clone, so later Record calls do not change the returned buffer.
			return _primary.Clone();
		}

		/// <summary>前の区間から続けて再生できるか：前の区間が前の階のもの（記録した行動で階を移った）</summary>
		private static bool CanJoin(ReplayBuffer previous, ReplayBuffer current)
		{
			// Different floor numbers mean Secondary ended where a recorded action moved the
			// player to Primary's floor.
			return previous != null && previous.Snapshot != null && current != null && current.Snapshot != null
				&& previous.Snapshot.FloorNumber != current.Snapshot.FloorNumber;
		}

		private static bool IsSameFloor(ReplayBuffer previous, ReplayBuffer current)
		{
			return previous != null && previous.Snapshot != null && current != null && current.Snapshot != null
				&& previous.Snapshot.FloorNumber == current.Snapshot.FloorNumber;
		}

		// ---- 再生 ----

		/// <summary>再生を始める時点の状態</summary>
		public DungeonInterruptionData ReplayStartData { get { return _playback == null ? null : _playback.Snapshot; } }

		/// <summary>再生する行動の総数</summary>
		public int ReplayRecordCount { get { return _playback == null ? 0 : _playback.Count; } }

		/// <summary>最後の ReplayTurns ターンより前の、演出なしで進めてよい行動の数</summary>
		public int ReplaySkipCount
		{
			get
			{
				if (ReplayTurns <= 0)
					return 0;
				// For example, 110 records with ReplayTurns 100 give 10 actions to skip.
				var skip = ReplayRecordCount - ReplayTurns;
				return skip < 0 ? 0 : skip;
			}
		}

		/// <summary>演出なしで進めてよいところを再生中か</summary>
		public bool IsReplaySkipping { get { return _playbackPosition < ReplaySkipCount; } }

		public bool HasNextRecord { get { return _playback != null && _playbackPosition < _playback.Count; } }

		/// <summary>次に再生する行動（進めません）。なければ null。</summary>
		public PlayerActRecord PeekRecord()
		{
			// Reads the record at the current position without advancing it.
			return HasNextRecord ? _playback.GetRecord(_playbackPosition) : null;
		}

		/// <summary>次に再生する行動の前に持ち物を並べ替えるか</summary>
		public bool PeekItemSorted()
		{
			return HasNextRecord && _playback.IsItemSorted(_playbackPosition);
		}

		/// <summary>次の行動を取り出して進めます。なければ null。</summary>
		public PlayerActRecord NextRecord()
		{
			if (!HasNextRecord)
				return null;
			var record = _playback.GetRecord(_playbackPosition);
			_playbackPosition++;
			return record;
		}

		private static DungeonInterruptionData Copy(DungeonInterruptionData data)
		{
			if (data == null)
				return null;
			// 後で書き換わる配列を共有しないよう、保存と同じ形で写します。
			return Serializer.DeserializeFromString<DungeonInterruptionData>(Serializer.SerializeToString(data));
		}
	}
}
