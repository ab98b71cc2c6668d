/*
 * Holds one recorded player action, stored in a flat int array as four slots in a fixed order:
 * type, direction, item, target item. WriteTo and ReadFrom must use the same slot order, or saved
 * histories read back wrongly. The shared Discard value marks actions that the recorder skips.
 */
using BrateVo.DotRike;

namespace InGame
{
	/// <summary>
	/// リプレイ用に記録するプレイヤーの行動 1 回分（種類、向き、使ったアイテム、対象アイテム）。
	/// DungeonReplayHistoryData.ActHistoryData には 1 件 RecordLength 個の int で並べます。
	/// </summary>
	public class PlayerActRecord
	{
		/// <summary>ActHistoryData で 1 件が占める int の数</summary>
		public const int RecordLength = 4;

		/// <summary>記録しない行動（システムメッセージ、エンディングなど、入力から生まれない行動）</summary>
		public static readonly PlayerActRecord Discard = new PlayerActRecord(PlayerActType.Discard, Dir.S);

		public PlayerActRecord(PlayerActType type, Dir dir)
			: this(type, dir, 0, 0)
		{
		}

		public PlayerActRecord(PlayerActType type, Dir dir, int itemId)
			: this(type, dir, itemId, 0)
		{
		}

		/// <summary>
		/// The shorter constructors pass 0 for any item id they are not given.
		/// </summary>
		public PlayerActRecord(PlayerActType type, Dir dir, int itemId, int targetItemId)
		{
			Type = type;
			Dir = dir;
			ItemId = itemId;
			TargetItemId = targetItemId;
		}

		public PlayerActType Type { get; private set; }

		public Dir Dir { get; private set; }

		public int ItemId { get; private set; }

		public int TargetItemId { get; private set; }

		public bool IsDiscard { get { return Type == PlayerActType.Discard; } }

		public void WriteTo(int[] data, int offset)
		{
			// The caller must leave RecordLength free ints starting at offset; this slot order
			// must match ReadFrom.
			data[offset] = (int)Type;
			data[offset + 1] = (int)Dir;
			data[offset + 2] = ItemId;
			data[offset + 3] = TargetItemId;
		}

		public static PlayerActRecord ReadFrom(int[] data, int offset)
		{
			// The stored ints are cast straight back to the enum types, with no check that they
			// are defined values.
			return new PlayerActRecord((PlayerActType)data[offset], (Dir)data[offset + 1], data[offset + 2], data[offset + 3]);
		}

		public override string ToString()
		{
			// The direction is printed as its number, not its enum name.
			return string.Format("{0} dir:{1} item:{2} target:{3}", Type, (int)Dir, ItemId, TargetItemId);
		}
	}
}
