/*
 * Moves the player one tile, or steps in place, as one recorded act. The constructor aims at the
 * tile in the input direction. Under confusion, Run draws a new direction from sys.Random and
 * stays put if that way is blocked or holds an enemy. The logical tile changes before the slide,
 * the room entering and entered callbacks bracket the walk, and the visibility, spot and minimap
 * updates follow arrival.
 */
using System.Collections;
using BrateVo.DotRike;
using BrateVo.DotRike.ResourceModel;
using UnityEngine;

namespace InGame
{
	/// <summary>
	/// プレイヤーの 1 マスの移動、またはその場での足踏み（ターンを送る）。MainSystem が入力やリプレイの記録から作ります。
	/// 混乱しているときは向きを sys.Random で決め直すので、リプレイでは入力の向きから同じ動きになります。
	/// 場所は歩き始めに変わり、見た目はカメラと灯りを合わせながら歩きます。部屋に入ると部屋の灯りとミニマップを開きます。
	/// </summary>
	public class ActPlayerMove : ActPlayerBase
	{
		/// <summary>ダッシュのときの歩く速さの倍率</summary>
		private const float DashSpeedRate = 2.0f;

		private readonly Dir _inputDir;
		private readonly WalkingMode _walkingMode;
		private Dir _dir;
		private Loc _nextLoc;

		/// <summary>dir へ 1 マス歩きます。mode が Stepping ならその場で足踏みします（向きは dir に変わります）。</summary>
		public ActPlayerMove(Player player, Dir dir, WalkingMode walkingMode)
			: base(player)
		{
			_inputDir = dir;
			_walkingMode = walkingMode;
			_dir = dir;
			// Stepping keeps the current tile as the target.
			_nextLoc = walkingMode == WalkingMode.Stepping ? player.Loc : player.Loc.Forward(dir);
		}

		/// <summary>移動先（混乱で向きが変わると Run の中で変わります）</summary>
		public Loc NextLoc { get { return _nextLoc; } }

		public bool IsStepping { get { return _walkingMode == WalkingMode.Stepping; } }

		public WalkingMode WalkingMode { get { return _walkingMode; } }

		protected override IEnumerator Run(MainSystem sys)
		{
			if (IsStepping)
			{
				if (Player.Dir != _dir)
				{
					Player.UpdateDir(_dir);
				}
				Player.PlayStepping(Player.Dir);
				sys.Play(SoundEffects.PlayerStepping);
				yield return new WaitForSeconds(Config.WalkingDuration);
				Player.PlayWalk(Player.Dir);
				yield break;
			}

			if (Player.IsStatus(StatusType.Confusion))
			{
				// 混乱：行く向きはでたらめ。進めなければその向きを向くだけ
				_dir = Dirs.RandomDir(sys.Random);
				_nextLoc = Player.Loc.Forward(_dir);
				// When the random direction is blocked or holds an enemy, NextLoc falls back to
				// the current tile and the player only turns and waits one walk duration.
				if (!sys.Floor.CanAdvance(Player.Loc, _dir, false) || sys.ExistsEnemy(_nextLoc))
				{
					_nextLoc = Player.Loc;
					Player.UpdateDir(_dir);
					Player.PlayWalk(_dir);
					yield return new WaitForSeconds(Config.WalkingDuration);
					yield break;
				}
			}

			var from = Player.Loc;
			var fromRoom = sys.FindRoom(from);
			var toRoom = sys.FindRoom(_nextLoc);
			// True only when walking into a room other than the current one; moving inside a room
			// or into a corridor does not fire the room callbacks.
			var isRoomEntering = toRoom != null && toRoom != fromRoom;

			Player.UpdateDir(_dir);
			Player.PlayWalk(_dir);

			var src = Player.Position;
			// dst is read after UpdateLoc, and the sprite is then put back to src so the loop
			// below can slide it.
			Player.UpdateLoc(_nextLoc);
			var dst = Player.Position;
			Player.Position = src;
			Player.SyncCameraPosition();

			if (isRoomEntering)
			{
				// Called before the slide; OnRoomEntered follows after arrival.
				sys.OnRoomEntering(toRoom, _nextLoc);
			}
			sys.UpdateEnemyVisible();

			// With WalkingDuration 0.4, WalkingMotionSpeed 1 and Dash, the slide lasts 0.4 / 1 / 2
			// = 0.2.
			var duration = Config.WalkingDuration / Player.WalkingMotionSpeed;
			if (_walkingMode == WalkingMode.Dash)
			{
				duration /= DashSpeedRate;
			}

			var z = dst.z;
			var elapsed = 0.0f;
			while (elapsed < duration)
			{
				elapsed += Time.deltaTime;
				// Mathf.Min keeps the ratio at 1 when the last frame overshoots; the destination's
				// z is passed to Utils.Lerp.
				Player.Position = Utils.Lerp(src, dst, Mathf.Min(1.0f, elapsed / duration), z);
				Player.SyncCameraPosition();
				sys.UpdatePassageSpotlightPosition(Player.Position);
				yield return null;
			}

			// Also places the player when the duration is zero and the loop body never runs.
			Player.Position = dst;
			Player.SyncCameraPosition();
			sys.UpdatePassageSpotlightPosition(dst);
			sys.UpdateSpot(_nextLoc);

			if (isRoomEntering)
			{
				sys.OnRoomEntered(toRoom, _nextLoc);
			}

			sys.UpdateEnemyVisible();
			sys.UpdateFieldTrapVisible();
			sys.UpdateMinimap();
		}

		/// <summary>入力の向きを記録します（混乱の向きはリプレイで同じ乱数から決め直されます）。</summary>
		public override PlayerActRecord ToPlayerActRecord()
		{
			return IsStepping
				? new PlayerActRecord(PlayerActType.Stepping, _inputDir)
				: new PlayerActRecord(PlayerActType.Move, _inputDir);
		}
	}
}
