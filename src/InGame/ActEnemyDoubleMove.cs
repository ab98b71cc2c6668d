/*
 * Moves a fast enemy two tiles in one act by running ActEnemyMove.Walk twice, each time at half of
 * the given walking duration.
 */
using System.Collections;
using BrateVo.DotRike;

namespace InGame
{
	/// <summary>倍速の敵の 2 マス続けての移動（行動回数を 2 使います）。1 マスを walkingDuration の半分で歩きます。</summary>
	public class ActEnemyDoubleMove : ActEnemyBase
	{
		private readonly Loc _firstLoc;
		private readonly Loc _secondLoc;
		private readonly Loc _playerNextLoc;
		private readonly float _walkingDuration;

		public ActEnemyDoubleMove(Enemy enemy, Loc firstLoc, Loc secondLoc, Loc playerNextLoc, float walkingDuration)
			: base(enemy)
		{
			_firstLoc = firstLoc;
			_secondLoc = secondLoc;
			_playerNextLoc = playerNextLoc;
			_walkingDuration = walkingDuration;
			// The final tile is reserved on the enemy as soon as the act is built, before Run
			// starts.
			enemy.NextLoc = secondLoc;
		}

		/// <summary>最後の移動先</summary>
		public Loc NextLoc { get { return _secondLoc; } }

		public override int ConsumptionActCount
		{
			get { return 2; }
		}

		public override bool ShouldSaveInterruptionData
		{
			get { return false; }
		}

		protected override IEnumerator Run(MainSystem sys)
		{
			// The two halves keep the total equal to one walk: a duration of 0.4 gives two walks
			// of 0.2, and Walk divides each one further by WalkingMotionSpeed.
			var half = _walkingDuration * 0.5f;
			yield return ActEnemyMove.Walk(Enemy, _firstLoc, _playerNextLoc, half, sys);
			yield return ActEnemyMove.Walk(Enemy, _secondLoc, _playerNextLoc, half, sys);
		}
	}
}
