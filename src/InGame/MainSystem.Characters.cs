/*
 * Queries and changes the set of enemies on the current floor: lookups by cell or along a line,
 * placement and summoning, random warps, and visibility. Enemies whose IsUseless is set are
 * skipped by the lookups, and RemoveDeadEnemies later removes and disposes them. Line walks stop
 * at walls, and cells outside the floor count as walls through InFloor. Placement and warps end by
 * recomputing visibility through IsVisibleFromPlayer, which reads the player's status, the room
 * layout and _isEnemyRevealed.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using BrateVo.DotRike;
using BrateVo.DotRike.ResourceModel;
using UnityEngine;

namespace InGame
{
	/// <summary>
	/// MainSystem: 敵の検索・配置・ワープ・可視状態
	/// </summary>
	public partial class MainSystem
	{
		/// <summary>フロアに同時にいられる敵の数の上限</summary>
		public const int MaxEnemyCount = 32;

		/// <summary>ワープ先を探す試行回数</summary>
		private const int WarpTrialCount = 200;

		//-------------------------------------------------------------------------
		// 検索

		/// <summary>loc にいる生きた敵 (大型の敵は4マスすべて)。いなければ null</summary>
		public Enemy FindEnemy(Loc loc)
		{
			// Returns the first match in list order. IsOccupy lets a large enemy be found from any
			// of its cells.
			for (int i = 0; i < _enemies.Count; i++)
			{
				var e = _enemies[i];
				if (!e.IsUseless && e.IsOccupy(loc))
				{
					return e;
				}
			}
			return null;
		}

		public bool ExistsEnemy(Loc loc)
		{
			return FindEnemy(loc) != null;
		}

		/// <summary>loc にいるキャラクター (プレイヤーを含む)</summary>
		private CharacterBase FindCharacter(Loc loc)
		{
			if (_player != null && !_player.IsUseless && _player.Loc == loc)
			{
				return _player;
			}
			return FindEnemy(loc);
		}

		private bool InFloor(Loc loc)
		{
			return loc.Row >= 0 && loc.Col >= 0 && loc.Row < _floor.Rows && loc.Col < _floor.Cols;
		}

		private FindFrontResult FindFront(Loc from, Dir dir, int maxStep, Func<Loc, CharacterBase> find)
		{
			var prev = from;
			var cur = from;
			// Each step checks the next cell first. On a wall, the result holds the wall cell and
			// the last cell reached. On a character, it holds that character's cell and the cell
			// before it. When maxStep runs out, it holds the last cell and the one before. A
			// maxStep of 0 returns None with from in both places.
			for (int step = 0; step < maxStep; step++)
			{
				var next = cur.Forward(dir);
				if (!InFloor(next) || _floor.IsWallCell(next))
				{
					// 壁：目的地は壁のマス、その手前が最後に進めたマス
					return new FindFrontResult(FindFrontResult.TargetFind.Wall, next, cur, null, dir);
				}

				prev = cur;
				cur = next;

				var target = find(cur);
				if (target != null)
				{
					return new FindFrontResult(FindFrontResult.TargetFind.Character, cur, prev, target, dir);
				}
			}
			return new FindFrontResult(FindFrontResult.TargetFind.None, cur, prev, null, dir);
		}

		/// <summary>from から dir へ進み、敵・壁・maxStep のどれかで止まる</summary>
		public FindFrontResult FindFrontEnemy(Loc from, Dir dir, int maxStep)
		{
			return FindFront(from, dir, maxStep, l => FindEnemy(l));
		}

		/// <summary>from から dir へ進み、キャラクター (プレイヤーを含む)・壁・maxStep のどれかで止まる</summary>
		public FindFrontResult FindFrontCharacter(Loc from, Dir dir, int maxStep = int.MaxValue)
		{
			// The lambda returns null for from itself, so a character on the start cell is never
			// reported.
			return FindFront(from, dir, maxStep, l => l == from ? null : FindCharacter(l));
		}

		/// <summary>from から dir へ進んで最初にある壁のマス</summary>
		public Loc FindFrontWall(Loc from, Dir dir)
		{
			var cur = from.Forward(dir);
			// Returns the first wall cell, or the first cell outside the floor when no wall stands
			// in between.
			while (InFloor(cur) && !_floor.IsWallCell(cur))
			{
				cur = cur.Forward(dir);
			}
			return cur;
		}

		public Enemy[] CollectNeighborEnemies(Loc loc)
		{
			// Distinct is needed because a large enemy can cover several neighbor cells and would
			// otherwise appear more than once.
			return loc.Neighbors().Select(e => FindEnemy(e)).Where(e => e != null).Distinct().ToArray();
		}

		/// <summary>壁に当たるまでの直線上の敵すべて</summary>
		public Enemy[] CollectFrontEnemyThroughToWall(Loc from, Dir dir)
		{
			var results = new List<Enemy>();
			var cur = from.Forward(dir);
			while (InFloor(cur) && !_floor.IsWallCell(cur))
			{
				var e = FindEnemy(cur);
				// A large enemy can lie on several cells of the line, so each enemy is added only
				// once.
				if (e != null && !results.Contains(e))
				{
					results.Add(e);
				}
				cur = cur.Forward(dir);
			}
			return results.ToArray();
		}

		/// <summary>壁を抜けてフロアの端までの直線上の敵すべて</summary>
		public IEnumerable<Enemy> CollectFrontEnemyThroughToEdge(Loc from, Dir dir)
		{
			var results = new List<Enemy>();
			var cur = from.Forward(dir);
			while (InFloor(cur))
			{
				var e = FindEnemy(cur);
				if (e != null && !results.Contains(e))
				{
					results.Add(e);
				}
				cur = cur.Forward(dir);
			}
			return results;
		}

		/// <summary>部屋の中と、部屋の出入口 (外側) にいる敵</summary>
		public Enemy[] CollectEnemyInRoomIncludingOuterEntrance(Room room)
		{
			return _enemies.Where(e => !e.IsUseless && e.Locs.Any(l => room.IsInside(l) || room.IsOuterEntrance(l))).ToArray();
		}

		public Enemy[] ChooseEnemies(Predicate<Enemy> pred)
		{
			return _enemies.Where(e => !e.IsUseless && pred(e)).ToArray();
		}

		/// <summary>今の敵の位置で引ける検索器</summary>
		public EnemyFinder CreateEnemyFinder()
		{
			return new EnemyFinder(_enemies.Where(e => !e.IsUseless).ToArray());
		}

		/// <summary>敵が画面に映る範囲にいるか (プレイヤーを中心にした表示範囲)</summary>
		public bool InScreen(CharacterBase e)
		{
			// Half the view size in cells, rounded up. For example, a 960-wide view with 48-unit
			// chips allows 10 columns on either side of the player. An enemy counts if any of its
			// occupied cells is inside both bounds.
			var halfCols = (int)Math.Ceiling(Config.ViewWidth / Config.ActualMapChipSize / 2);
			var halfRows = (int)Math.Ceiling(Config.ViewHeight / Config.ActualMapChipSize / 2);
			return e.Locs.Any(l => Math.Abs(l.Col - _player.Loc.Col) <= halfCols && Math.Abs(l.Row - _player.Loc.Row) <= halfRows);
		}

		//-------------------------------------------------------------------------
		// 配置

		/// <summary>キャラクターを置けるマス。allowStairs のときは階段の上も許す (デバッグと分裂)</summary>
		public bool CanPlaceCharacter(Loc loc, bool allowStairs = false)
		{
			// Checks run in this order: bounds, wall, water, stairs, then any character already in
			// the cell.
			if (!InFloor(loc) || _floor.IsWallCell(loc) || _floor.IsWaterCell(loc))
			{
				return false;
			}
			if (!allowStairs && loc == _floor.StairsLoc)
			{
				return false;
			}
			return FindCharacter(loc) == null;
		}

		public int GetPlaceableEnemyRemainCount()
		{
			// Placements with ignoreLimit can push the live count past the limit; Max keeps the
			// result at 0, so 34 live enemies give 0 rather than -2.
			return Math.Max(0, MaxEnemyCount - _enemies.Count(e => !e.IsUseless));
		}

		/// <summary>
		/// 敵を作って置く。ignoreLimit が false なら敵の上限を守る (召喚)。置けなければ null
		/// </summary>
		public Enemy PlaceEnemy(int enemyMasterId, Loc loc, Dir dir, bool ignoreLimit)
		{
			if (!ignoreLimit && GetPlaceableEnemyRemainCount() <= 0)
			{
				return null;
			}
			var master = _masterGetter.FindEnemyMaster(enemyMasterId);
			if (master == null)
			{
				return null;
			}
			var enemy = EnemyFactory.Create(master, loc, DungeonSettingMaster);
			enemy.UpdateDir(dir);
			AddEnemy(enemy);
			return enemy;
		}

		/// <summary>できている敵をフロアに加える (ミミックなど)</summary>
		public void AddEnemy(Enemy enemy)
		{
			// Adding an enemy that is already in the list does nothing, so OnTurnStart runs once
			// per enemy.
			if (_enemies.Contains(enemy))
			{
				return;
			}
			_enemies.Add(enemy);
			enemy.OnTurnStart();
			UpdateEnemyVisibleOne(enemy);
		}

		/// <summary>src を分裂させ、dst に同じ敵を出す</summary>
		public IEnumerator DivideEnemy(Enemy src, int enemyMasterId, Loc dst, bool ignoreLimit)
		{
			// PlaceEnemy returns null at the limit or for an unknown master; then nothing happens
			// and no message is shown.
			var enemy = PlaceEnemy(enemyMasterId, dst, src.Dir, ignoreLimit);
			if (enemy == null)
			{
				yield break;
			}
			// 分裂した敵はこのターンには動かない
			enemy.ConsumeActCount(enemy.ActCount);
			var srcPos = src.Position;
			var dstPos = enemy.Position;
			// The new enemy takes the source's z before the move animation toward its own cell
			// position. The message and the visibility update wait until that animation ends.
			enemy.SetPositionZ(src.PositionZ);
			yield return CAction.Move(enemy, Config.WalkingDuration, dstPos);
			Message(string.Format(TermDefinition.DungeonPage.DivideEnemyMessageFormat, src.Name));
			UpdateEnemyVisibleOne(enemy);
		}

		/// <summary>変身先の敵のマスタID。onlyFloorPopup ならこのフロアに湧く敵から、そうでなければダンジョン全体から選ぶ</summary>
		public int? PickUpEnemyTransformationId(Predicate<EnemyMaster> isExclude, bool onlyFloorPopup = false)
		{
			IEnumerable<int> candidateIds;
			if (onlyFloorPopup)
			{
				candidateIds = _masterGetter.CollectFloorEnemyMasters(_dungeon.FloorId).Select(e => e.EnemyId);
			}
			else
			{
				// Floor numbers run from 1 to FloorCount, and floor 1 is still included when
				// FloorCount is 0 or less.
				var floorIds = Enumerable.Range(1, Math.Max(1, _dungeon.FloorCount)).Select(n => _dungeon.CalcFloorId(n));
				candidateIds = _masterGetter.CollectFloorEnemyMasters(floorIds).Select(e => e.EnemyId);
			}
			// Duplicate IDs, unknown masters, bosses and excluded masters are dropped. Sorting by
			// Id makes the same random draw pick the same master, whatever order the source
			// returns.
			var candidates = candidateIds.Distinct()
				.Select(id => _masterGetter.FindEnemyMaster(id))
				.Where(m => m != null && !m.IsBoss && !isExclude(m))
				.OrderBy(m => m.Id)
				.ToArray();
			if (candidates.Length == 0)
			{
				return null;
			}
			return candidates[Random.Next(candidates.Length)].Id;
		}

		/// <summary>召喚する敵のマスタID。tableValue が 0 ならフロアの湧き表から、そうでなければその敵を count 体</summary>
		public int[] PickUpSummonEnemyIds(int count, int tableValue)
		{
			if (count <= 0)
			{
				return new int[0];
			}
			// Only a positive tableValue repeats one ID; count 3 with tableValue 12 gives {12, 12,
			// 12}. Zero or a negative value uses the floor's popup table.
			if (tableValue > 0)
			{
				return Enumerable.Repeat(tableValue, count).ToArray();
			}
			return _popupEnemyManager.PickUpPopupEnemyIds(count, Random);
		}

		//-------------------------------------------------------------------------
		// ワープ

		private Loc? RandomFreeRoomLoc(CharacterBase target, Func<Loc, bool> extra)
		{
			var rooms = _floor.Rooms;
			if (rooms.Length == 0)
			{
				return null;
			}
			// Up to WarpTrialCount random room cells are tried. The target's current cell and
			// cells rejected by extra are skipped. Null means there are no rooms or nothing fit.
			for (int i = 0; i < WarpTrialCount; i++)
			{
				var room = rooms[Random.Next(rooms.Length)];
				var loc = room.RandomRoomCellLoc(Random);
				if (loc == target.Loc || !extra(loc))
				{
					continue;
				}
				var locs = target.IsQuad ? loc.Quad() : new[] { loc };
				// A large target needs all four cells free. Cells the target already covers count
				// as free, which CanPlaceCharacter would reject.
				if (locs.All(l => InFloor(l) && !_floor.IsWallCell(l) && !_floor.IsWaterCell(l) && (FindCharacter(l) == null || FindCharacter(l) == target)))
				{
					return loc;
				}
			}
			return null;
		}

		/// <summary>target をフロアの部屋のどこかへ飛ばす</summary>
		public IEnumerator Warp(CharacterBase target)
		{
			var loc = RandomFreeRoomLoc(target, l => l != _floor.StairsLoc);
			if (!loc.HasValue)
			{
				yield break;
			}
			yield return WarpTo(target, loc.Value);
		}

		/// <summary>プレイヤーを階段のある部屋へ飛ばす</summary>
		public IEnumerator WarpStairsRoom(Player p)
		{
			var stairsRoom = _floor.FindRoom(_floor.StairsLoc);
			// When the stairs are not inside a room, stairsRoom is null and any room cell other
			// than the stairs is accepted.
			var loc = RandomFreeRoomLoc(p, l => l != _floor.StairsLoc && (stairsRoom == null || stairsRoom.IsInside(l)));
			if (!loc.HasValue)
			{
				yield break;
			}
			yield return WarpTo(p, loc.Value);
		}

		private IEnumerator WarpTo(CharacterBase target, Loc loc)
		{
			this.Play(SoundEffects.EffectWarp);
			// The location changes only after the warp animation, and then the shadow is moved to
			// the new position.
			yield return CAction.Warp(target);
			target.UpdateLoc(loc);
			target.SyncShadowPosition(target.Position);
			if (target == _player)
			{
				// Moving the player changes what can be seen, so the camera, spotlight, room
				// events, enemy visibility, field objects and minimap are refreshed. An enemy warp
				// refreshes only enemy visibility.
				OnPlayerWarped();
			}
			else
			{
				UpdateEnemyVisible();
			}
		}

		private void OnPlayerWarped()
		{
			_player.SyncCameraPosition();
			UpdatePassageSpotlightPosition(_player.Position);
			UpdateSpot(_player.Loc);
			var room = _floor.FindRoom(_player.Loc);
			if (room != null)
			{
				OnRoomEntering(room, _player.Loc);
				OnRoomEntered(room, _player.Loc);
			}
			UpdateEnemyVisible();
			UpdateFieldObjectsDiscovered();
			UpdateMinimap();
		}

		//-------------------------------------------------------------------------
		// 可視状態

		/// <summary>プレイヤーから見えるか (同じ部屋か隣、暗闇なら隣だけ、透明な敵は幽霊の目で)</summary>
		private bool IsVisibleFromPlayer(CharacterBase c)
		{
			// The checks run in order, so blindness overrides revealing. A stealthy enemy stays
			// hidden even next to the player unless the player sees ghosts. With no player, every
			// enemy is visible.
			if (_player == null)
			{
				return true;
			}
			if (_player.IsBlindness)
			{
				return c.Locs.Any(l => l.IsNeighbor(_player.Loc));
			}
			if (_player.IsStatus(StatusType.RevealEnemy) || _isEnemyRevealed)
			{
				return true;
			}
			if (c.IsStatus(StatusType.Stealth) && !_player.IsVisibleGhost)
			{
				return false;
			}
			if (c.Locs.Any(l => l.ChebyshevDistance(_player.Loc) <= 1))
			{
				return true;
			}
			var room = _floor.FindRoomIncludingOuterEntrance(_player.Loc);
			if (room != null)
			{
				return c.Locs.Any(l => _floor.IsSameRoomIncludeingOuterEntrance(_player.Loc, l));
			}
			// Outside any room, enemies beyond the adjacent cells are visible unless the floor is
			// a spotlight floor.
			return !_isSpotlightFloor;
		}

		private void UpdateEnemyVisibleOne(Enemy e)
		{
			if (e.IsUseless)
			{
				return;
			}
			e.Visible = IsVisibleFromPlayer(e);
		}

		/// <summary>灯りと暗闇と透明から敵の見え方を決め直す</summary>
		public void UpdateEnemyVisible()
		{
			for (int i = 0; i < _enemies.Count; i++)
			{
				UpdateEnemyVisibleOne(_enemies[i]);
			}
		}

		public void RevealFloorEnemyAll()
		{
			for (int i = 0; i < _enemies.Count; i++)
			{
				if (!_enemies[i].IsUseless)
				{
					_enemies[i].Visible = true;
				}
			}
			// The flag keeps later UpdateEnemyVisible calls showing every enemy until
			// DisposeFloorObjects clears it.
			_isEnemyRevealed = true;
			UpdateMinimap();
		}

		public void RevealFloorItemAll()
		{
			for (int i = 0; i < _fieldItems.Count; i++)
			{
				_fieldItems[i].OnDiscovered(false);
			}
			UpdateMinimap();
		}

		private bool _isEnemyRevealed;

		/// <summary>敵がクリスタルを落とすか (落とさなかった回数で確率が上がる)</summary>
		public bool DecideEnemyCrystalDrop(int probabilityPercent)
		{
			return _enemyCrystalDropCountdownManager.Decide(probabilityPercent, Random);
		}

		/// <summary>敵がクリスタルを落とすか。落とすなら図鑑に記録する</summary>
		public bool DecideEnemyCrystalDrop(int probabilityPercent, int enemyMasterId)
		{
			var dropped = DecideEnemyCrystalDrop(probabilityPercent);
			if (dropped)
			{
				// The recorder may be null; then nothing is recorded, but the drop result is still
				// returned.
				_achievementRecorder?.RecordEnemyCrystalDropped(enemyMasterId);
			}
			return dropped;
		}

		/// <summary>死んだ敵をリストから外して片付ける (図鑑に倒した数を記録する)</summary>
		private void RemoveDeadEnemies()
		{
			// Iterating backward keeps RemoveAt from shifting entries not yet visited. Each
			// removed enemy is recorded as killed before it is disposed.
			for (int i = _enemies.Count - 1; i >= 0; i--)
			{
				if (_enemies[i].IsUseless)
				{
					_achievementRecorder?.RecordEnemyKilled(_enemies[i].Id);
					_enemies[i].Dispose();
					_enemies.RemoveAt(i);
				}
			}
		}
	}
}
