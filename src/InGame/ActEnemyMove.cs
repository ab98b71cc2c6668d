/*
 * Moves an enemy one tile; Walk holds the movement steps and is shared with ActEnemyDoubleMove.
 * The logical tile changes at once and the sprite then slides from its old position. Afterwards
 * the enemy turns toward the player's next tile if that tile is adjacent.
 */
using System.Collections;
using BrateVo.DotRike;

namespace InGame
{
	/// <summary>
	/// 敵の 1 マスの移動。場所は始めたときに変わり、見た目は Config.WalkingDuration かけて歩きます。
	/// 移動の行動はプレイヤーの移動と同時に（並んで）実行されます。
	/// </summary>
	public class ActEnemyMove : ActEnemyBase
	{
		private readonly Loc _playerNextLoc;

		public ActEnemyMove(Enemy enemy, Loc nextLoc, Loc playerNextLoc)
			: base(enemy)
		{
			NextLoc = nextLoc;
			_playerNextLoc = playerNextLoc;
			// Reserves the destination on the enemy as soon as the act is created.
			enemy.NextLoc = nextLoc;
		}

		/// <summary>移動先</summary>
		public Loc NextLoc { get; private set; }

		public override bool ShouldSaveInterruptionData
		{
			get { return false; }
		}

		protected override IEnumerator Run(MainSystem sys)
		{
			yield return Walk(Enemy, NextLoc, _playerNextLoc, Config.WalkingDuration, sys);
		}

		/// <summary>enemy を to へ duration かけて歩かせ、着いたら隣のプレイヤーの方を向かせます。</summary>
		internal static IEnumerator Walk(Enemy enemy, Loc to, Loc playerNextLoc, float duration, MainSystem sys)
		{
			var from = enemy.Loc;
			var dir = from.Toward(to);
			var src = enemy.Position;

			enemy.UpdateDir(dir);
			enemy.PlayWalk(dir);

			// dst is read after UpdateLoc, and the sprite is then put back to src so CAction.Move
			// can slide it to dst.
			enemy.UpdateLoc(to);
			var dst = enemy.Position;
			enemy.Position = src;
			sys.UpdateEnemyVisible();

			// A WalkingMotionSpeed of 2 halves the time, so a duration of 0.4 becomes 0.2.
			yield return CAction.Move(enemy, duration / enemy.WalkingMotionSpeed, dst);

			// The player's next tile is used because the player moves at the same time; a quad
			// enemy counts as adjacent if any tile in Locs touches it.
			if (enemy.IsQuad ? IsNeighborQuad(enemy, playerNextLoc) : to.IsNeighbor(playerNextLoc))
			{
				var toward = enemy.Toward(playerNextLoc);
				if (toward != enemy.Dir)
				{
					enemy.UpdateDir(toward);
					enemy.PlayWalk(toward);
				}
			}
		}

		private static bool IsNeighborQuad(Enemy enemy, Loc loc)
		{
			foreach (var l in enemy.Locs)
			{
				if (l.IsNeighbor(loc))
					return true;
			}
			return false;
		}
	}
}
