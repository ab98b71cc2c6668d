/*
 * Wraps one floor's Map and Minimap. Terrain queries pass straight to Map, movement checks combine
 * wall, water and diagonal-corner rules, and minimap calls pass to Minimap. Room membership can be
 * widened to a room's outer entrance cells, and the same-room and in-range checks build on that.
 */
using System.Collections.Generic;
using System.Linq;
using BrateVo.DotRike;

namespace InGame
{
	/// <summary>
	/// 1 フロア分の地形 (Map) とミニマップ。移動・攻撃の可否、部屋の判定を行う。
	/// </summary>
	public class Floor
	{
		public Floor(Map map, Minimap minimap)
		{
			Map = map;
			Minimap = minimap;
		}

		public Map Map { get; private set; }

		public Minimap Minimap { get; private set; }

		public int Rows
		{
			get { return Map.Rows; }
		}

		public int Cols
		{
			get { return Map.Cols; }
		}

		public Room[] Rooms
		{
			get { return Map.Rooms; }
		}

		public Loc StairsLoc
		{
			get { return Map.StairsLoc; }
		}

		public bool InMap(Loc loc)
		{
			return Map.InMap(loc);
		}

		public bool IsWallCell(Loc loc)
		{
			return Map.IsWallCell(loc);
		}

		public bool IsWaterCell(Loc loc)
		{
			return Map.IsWaterCell(loc);
		}

		public bool IsPassageCell(Loc loc)
		{
			return Map.IsPassageCell(loc);
		}

		/// <summary>部屋のセル (床か水) か。</summary>
		public bool IsRoomCell(Loc loc)
		{
			return Map.FindRoom(loc) != null;
		}

		/// <summary>部屋の中にいるか (通路でない)。</summary>
		public bool InRoom(Loc loc)
		{
			return Map.FindRoom(loc) != null;
		}

		/// <summary>loc を含む部屋 (通路なら null)。</summary>
		public Room FindRoom(Loc loc)
		{
			return Map.FindRoom(loc);
		}

		/// <summary>loc を含む部屋。部屋の外側の入口 (通路側の '+') ならその部屋。</summary>
		public Room FindRoomIncludingOuterEntrance(Loc loc)
		{
			// A cell inside a room wins first. Otherwise only passage cells are tested against
			// each room's outer entrances, and the first match in Rooms order is returned.
			var room = Map.FindRoom(loc);
			if (room != null) {
				return room;
			}
			if (!IsPassageCell(loc)) {
				return null;
			}
			for (var i = 0; i < Rooms.Length; i++) {
				if (Rooms[i].IsOuterEntrance(loc)) {
					return Rooms[i];
				}
			}
			return null;
		}

		public bool IsSameRoom(Loc a, Loc b)
		{
			return Map.IsSameRoom(a, b);
		}

		/// <summary>入口の外側のセルも部屋に含めて、同じ部屋にいるか。</summary>
		public bool IsSameRoomIncludeingOuterEntrance(Loc a, Loc b)
		{
			var room = FindRoomIncludingOuterEntrance(a);
			if (room == null) {
				return false;
			}
			// Only a's room is looked up, so b counts when it lies inside that room or on one of
			// its outer entrances.
			return room.IsInside(b) || room.IsOuterEntrance(b);
		}

		/// <summary>
		/// a (プレイヤー) と b (2x2 なら左上) が入口の外側を含めて同じ部屋にいて、チェビシェフ距離が range 以内か。
		/// range が 0 以下なら距離を問わない。
		/// </summary>
		public bool IsSameRoomInRange(Loc a, Loc b, bool isQuad, int range)
		{
			// For a 2x2 body each of the four cells is tried, and one cell passing both the room
			// and range tests is enough. Example: a at (0,0), range 2, cell (2,1) has Chebyshev
			// distance 2 and passes.
			var locs = isQuad ? b.Quad() : new[] { b };
			foreach (var loc in locs) {
				if (!IsSameRoomIncludeingOuterEntrance(a, loc)) {
					continue;
				}
				if (range <= 0 || a.ChebyshevDistance(loc) <= range) {
					return true;
				}
			}
			return false;
		}

		bool IsPassable(Loc loc, bool canEnterWater)
		{
			if (Map.IsWallCell(loc)) {
				return false;
			}
			// Walls always block, and water blocks unless canEnterWater is set.
			return canEnterWater || !Map.IsWaterCell(loc);
		}

		/// <summary>斜めの移動・攻撃で、角の壁をすり抜けないか。</summary>
		bool IsCornerOpen(Loc from, Dir dir)
		{
			if (!dir.IsDiagonal()) {
				return true;
			}
			// Example: from (5,5) with a delta of (-1,+1), cells (4,5) and (5,6) are checked, and
			// a wall in either one blocks the diagonal.
			var delta = dir.Delta();
			return !Map.IsWallCell(new Loc(from.Row + delta.Row, from.Col)) && !Map.IsWallCell(new Loc(from.Row, from.Col + delta.Col));
		}

		/// <summary>
		/// from から dir へ 1 歩進めるか。壁と範囲外には進めず、斜めは角の壁を越えられない。
		/// isTurn が true なら水のセルにも進める (水を渡れる敵、攻撃の届く範囲)。
		/// </summary>
		public bool CanAdvance(Loc from, Dir dir, bool isTurn)
		{
			// Center and None have no neighbouring cell to step into.
			if (dir == Dir.Center || dir == Dir.None) {
				return false;
			}
			var to = from.Forward(dir);
			return IsPassable(to, isTurn) && IsCornerOpen(from, dir);
		}

		/// <summary>2x2 の体 (左上が from) が dir へ 1 歩進めるか。</summary>
		public bool CanAdvanceQuad(Loc from, Dir dir, bool canMoveWater)
		{
			if (dir == Dir.Center || dir == Dir.None) {
				return false;
			}
			var to = from.Forward(dir);
			// All four cells of the destination square must be free of walls, and also of water
			// unless canMoveWater is set.
			if (!to.Quad().All(e => IsPassable(e, canMoveWater))) {
				return false;
			}
			if (dir.IsDiagonal()) {
				var delta = dir.Delta();
				// For diagonals, the squares shifted along one axis only must contain no walls;
				// water in them does not block.
				var side1 = new Loc(from.Row + delta.Row, from.Col).Quad();
				var side2 = new Loc(from.Row, from.Col + delta.Col).Quad();
				if (side1.Concat(side2).Any(e => Map.IsWallCell(e))) {
					return false;
				}
			}
			return true;
		}

		/// <summary>from から dir の隣のセルへ直接攻撃できるか (斜めは角の壁に遮られる)。</summary>
		public bool CanDirectAttack(Loc from, Dir dir)
		{
			if (dir == Dir.Center || dir == Dir.None) {
				return false;
			}
			// Only the target being inside the map and the corner rule are checked; the target
			// cell's terrain is not.
			return Map.InMap(from.Forward(dir)) && IsCornerOpen(from, dir);
		}

		/// <summary>上下左右で壁でないセルの数 (通路の分岐数)。</summary>
		public int GetNumberOfPassages(Loc loc)
		{
			// Counts the four orthogonal neighbours that are not walls, so the result ranges from
			// 0 to 4.
			return loc.NeighborsCross().Count(e => !Map.IsWallCell(e));
		}

		/// <summary>全部屋の床セル (水を除く)。</summary>
		public Loc[] CollectRoomCellLocs()
		{
			var result = new List<Loc>();
			foreach (var room in Rooms) {
				result.AddRange(room.RoomCellLocs);
			}
			return result.ToArray();
		}

		/// <summary>モンスターハウスの部屋 (なければ null)。</summary>
		public Room GetEnemyHouseRoom()
		{
			return Rooms.FirstOrDefault(e => e.IsEnemyHouse);
		}

		public int[] GetMinimapInterruptionData()
		{
			return Minimap.ToInterruptionData();
		}

		/// <summary>明かりの限られたフロアか。</summary>
		public bool IsSpotlight
		{
			get { return Map.IsSpotlight; }
		}

		/// <summary>プレイヤーが playerLoc から見ているセルをミニマップに記録する (目つぶし中は足元だけ)。</summary>
		public void UpdateMinimap(Loc playerLoc, bool isPlayerBlind)
		{
			if (isPlayerBlind) {
				Minimap.Mark(playerLoc);
			} else {
				Minimap.Visit(playerLoc);
			}
		}

		/// <summary>部屋全体 (周りの壁と入口を含む) をミニマップに記録する。</summary>
		public void RevealRoom(Room room)
		{
			Minimap.RevealRoom(room);
		}

		/// <summary>フロア全体をミニマップに記録する。</summary>
		public void RevealMinimap()
		{
			Minimap.RevealAll();
		}

		/// <summary>ミニマップの記録を全て忘れる。</summary>
		public void ForgetMinimap()
		{
			Minimap.ForgetAll();
		}

		/// <summary>ミニマップの表示を消す (フロアを離れるとき)。記録は残る。</summary>
		public void ClearMinimapObjects()
		{
			Minimap.Clear();
		}

		/// <summary>
		/// ミニマップの表示 (地形と、プレイヤー・敵・アイテム・罠・記録済みなら階段の印) を作り直す。
		/// 敵・アイテム・罠は呼び出し側が見えるものだけを渡す。
		/// </summary>
		public void RefreshMinimapObjects(Player player, IEnumerable<Enemy> enemies, IEnumerable<Loc> itemLocs, IEnumerable<Loc> trapLocs)
		{
			// A null list and null entries are tolerated. Each enemy contributes only its Loc, one
			// cell per enemy.
			var enemyLocs = (enemies ?? Enumerable.Empty<Enemy>()).Where(e => e != null).Select(e => e.Loc).ToArray();
			// The stairs mark appears only once the stairs cell is revealed on the minimap, and
			// LayerManager creates the minimap layer on first use.
			Minimap.Draw(LayerManager.GetLayer(LayerName.Minimap), player.Loc, enemyLocs, itemLocs, trapLocs, Minimap.IsRevealed(StairsLoc));
		}
	}
}
