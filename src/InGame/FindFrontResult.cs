/*
 * Immutable result of a forward search: what was hit, the stopping cell, the cell before it, any
 * character hit and the search direction. FallLoc picks the landing cell for thrown items from
 * those values.
 */
using BrateVo.DotRike;

namespace InGame
{
	/// <summary>
	/// 前方探索 (MainSystem.FindFront*) の結果。
	/// 何にも当たらなければ Type は Nothing (= PosInFrontType.Destination = TargetFind.None) で DestinationLoc が到達点、
	/// キャラクターや壁に当たれば DestinationLoc がそのセル、PrevDestinationLoc がその手前のセル。
	/// </summary>
	public class FindFrontResult
	{
		/// <summary>Type の別名 (TargetFind.None = 何も見つからない)。</summary>
		public static class TargetFind
		{
			public const FindFrontResultType None = FindFrontResultType.Nothing;

			public const FindFrontResultType Character = FindFrontResultType.Character;

			public const FindFrontResultType Wall = FindFrontResultType.Wall;
		}

		public FindFrontResult(FindFrontResultType type, Loc destinationLoc, Loc prevDestinationLoc, CharacterBase target)
			: this(type, destinationLoc, prevDestinationLoc, target, prevDestinationLoc == destinationLoc ? Dir.Down : prevDestinationLoc.Toward(destinationLoc))
		{
		}

		public FindFrontResult(FindFrontResultType type, Loc destinationLoc, Loc prevDestinationLoc, CharacterBase target, Dir dir)
		{
			Type = type;
			DestinationLoc = destinationLoc;
			PrevDestinationLoc = prevDestinationLoc;
			Target = target;
			Dir = dir;
		}

		public FindFrontResultType Type { get; private set; }

		/// <summary>到達点 (当たったキャラクターや壁のセル、何もなければ最後のセル)。</summary>
		public Loc DestinationLoc { get; private set; }

		/// <summary>DestinationLoc の一つ手前のセル。</summary>
		public Loc PrevDestinationLoc { get; private set; }

		/// <summary>当たったキャラクター (なければ null)。</summary>
		public CharacterBase Target { get; private set; }

		/// <summary>探索した向き。</summary>
		public Dir Dir { get; private set; }

		public bool IsWallCollided
		{
			get { return Type == FindFrontResultType.Wall; }
		}

		/// <summary>投げたアイテムが落ちるセル: 壁に当たれば手前、それ以外は到達点。</summary>
		public Loc FallLoc
		{
			// Example: a throw that hits a wall at (3,6) after passing (3,5) lands at (3,5), while
			// hitting a character or nothing lands on DestinationLoc.
			get { return Type == FindFrontResultType.Wall ? PrevDestinationLoc : DestinationLoc; }
		}
	}
}
