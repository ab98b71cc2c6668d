/*
 * Tracks which floor cells the player has seen in a bool grid, and draws those cells plus markers
 * as colored UI images on a minimap layer. Visit, RevealRoom and RevealAll set cells in the grid.
 * Draw turns newly revealed floor, passage and water cells into chips once and keeps them, while
 * rebuilding every marker on each call. ToInterruptionData and Restore convert the grid to and
 * from packed bits for saved progress. Restore and ForgetAll also destroy the drawn chips, so the
 * next Draw rebuilds them from the grid.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace InGame
{
	/// <summary>
	/// ミニマップ。プレイヤーが見たセル (部屋なら部屋全体と周囲、通路なら周囲 8 セル) を記録し、
	/// ミニマップレイヤーに地形と印 (プレイヤー・敵・アイテム・罠・階段) を並べる。
	/// 記録は中断データ (1 セル 1 ビット) に保存される。
	/// </summary>
	public class Minimap
	{
		/// <summary>ミニマップ 1 セルの大きさ (ミニマップレイヤー上の単位)。</summary>
		public const float CellSize = 6f;

		public static readonly Color FloorColor = new Color(0.3f, 0.45f, 1f, 0.6f);
		public static readonly Color WaterColor = new Color(0.2f, 0.8f, 1f, 0.6f);
		public static readonly Color PlayerColor = new Color(1f, 1f, 0f, 1f);
		public static readonly Color EnemyColor = new Color(1f, 0.2f, 0.2f, 1f);
		public static readonly Color ItemColor = new Color(0.3f, 1f, 1f, 1f);
		public static readonly Color TrapColor = new Color(1f, 0.5f, 1f, 1f);
		public static readonly Color StairsColor = new Color(1f, 1f, 1f, 1f);

		private readonly Map _map;
		private MapData _data;
		private bool[,] _revealed;
		private readonly Dictionary<Loc, GameObject> _cellChips = new Dictionary<Loc, GameObject>();
		private readonly List<GameObject> _markers = new List<GameObject>();
		private GameObject _layer;

		public Minimap(Map map, MapData data, bool isSpotlight)
		{
			_map = map;
			_data = data;
			IsSpotlight = isSpotlight;
			_revealed = new bool[data.Rows, data.Cols];
		}

		public bool IsSpotlight { get; private set; }

		public int Rows
		{
			get { return _data.Rows; }
		}

		public int Cols
		{
			get { return _data.Cols; }
		}

		bool InMap(Loc loc)
		{
			return 0 <= loc.Row && loc.Row < Rows && 0 <= loc.Col && loc.Col < Cols;
		}

		public bool IsRevealed(Loc loc)
		{
			// Out-of-range cells count as not revealed.
			return InMap(loc) && _revealed[loc.Row, loc.Col];
		}

		/// <summary>loc のセルだけを記録する。</summary>
		public void Mark(Loc loc)
		{
			if (InMap(loc)) {
				_revealed[loc.Row, loc.Col] = true;
			}
		}

		/// <summary>プレイヤーが loc にいるときに見えるセルを記録する。</summary>
		public void Visit(Loc loc)
		{
			// A cell outside every room may still be an outer entrance. In that case the first
			// room claiming it is revealed, as if the player stood inside.
			var room = _map.FindRoom(loc);
			if (room == null) {
				foreach (var r in _map.Rooms) {
					if (r.IsOuterEntrance(loc)) {
						room = r;
						break;
					}
				}
			}
			Mark(loc);
			foreach (var n in loc.Neighbors()) {
				Mark(n);
			}
			if (room != null) {
				RevealRoom(room);
			}
		}

		/// <summary>部屋全体とその周囲 (壁と入口) を記録する。</summary>
		public void RevealRoom(Room room)
		{
			foreach (var loc in room.Range(true)) {
				Mark(loc);
			}
		}

		/// <summary>フロア全体を記録する (地図の巻物など)。</summary>
		public void RevealAll()
		{
			for (var r = 0; r < Rows; r++) {
				for (var c = 0; c < Cols; c++) {
					_revealed[r, c] = true;
				}
			}
		}

		/// <summary>記録を全て忘れる。</summary>
		public void ForgetAll()
		{
			System.Array.Clear(_revealed, 0, _revealed.Length);
			Clear();
		}

		public int[] ToInterruptionData()
		{
			// Cells are packed row-major: cell i = row * Cols + col goes to bit i % 32 of int i /
			// 32. A 20x30 floor has 600 cells and needs (600 + 31) / 32 = 19 ints, and cell (1, 2)
			// is bit 0 of int 1.
			var total = Rows * Cols;
			var result = new int[(total + 31) / 32];
			for (var i = 0; i < total; i++) {
				if (_revealed[i / Cols, i % Cols]) {
					// Bit 31 sets the int's sign bit, which Restore reads back the same way.
					result[i / 32] |= 1 << (i % 32);
				}
			}
			return result;
		}

		public void Restore(MapData data, int[] interruptionData)
		{
			_data = data;
			_revealed = new bool[data.Rows, data.Cols];
			// Drawn chips belong to the old grid, so they are destroyed before the new bits are
			// read.
			Clear();
			if (interruptionData == null) {
				return;
			}
			var total = Rows * Cols;
			// Stops at the end of shorter saved data, and cells past that point stay unrevealed.
			// Null data leaves the whole floor unrevealed.
			for (var i = 0; i < total && i / 32 < interruptionData.Length; i++) {
				_revealed[i / Cols, i % Cols] = (interruptionData[i / 32] & (1 << (i % 32))) != 0;
			}
		}

		int[] CollectNeighbors(int row, int col, System.Func<char, bool> pred)
		{
			// Returns nine flags in row-major order starting from the top-left neighbor, with the
			// cell itself at index 4. Cells off the map give 0 rather than counting as walls.
			var results = new int[9];
			var at = 0;
			for (var dr = -1; dr <= 1; dr++) {
				for (var dc = -1; dc <= 1; dc++) {
					var r = row + dr;
					var c = col + dc;
					var inside = 0 <= r && r < Rows && 0 <= c && c < Cols;
					results[at++] = inside && pred(_data[r, c]) ? 1 : 0;
				}
			}
			return results;
		}

		/// <summary>
		/// ミニマップの表示を更新する。記録済みの床・通路・水のセル (まだ並べていないもの) と、渡された位置の印を layer の子に並べる。
		/// </summary>
		public void Draw(GameObject layer, Loc playerLoc, IEnumerable<Loc> enemyLocs, IEnumerable<Loc> itemLocs, IEnumerable<Loc> trapLocs, bool isStairsVisible)
		{
			ClearMarkers();
			if (layer == null) {
				return;
			}
			// A different layer means the existing chips belong elsewhere, so they are destroyed
			// and all revealed cells are redrawn.
			if (_layer != layer) {
				Clear();
				_layer = layer;
			}

			for (var r = 0; r < Rows; r++) {
				for (var c = 0; c < Cols; c++) {
					// Cells that already have a chip are skipped, so each Draw only adds newly
					// revealed cells.
					if (!_revealed[r, c] || _cellChips.ContainsKey(new Loc(r, c))) {
						continue;
					}
					var ch = _data[r, c];
					if (ch != MapChar.Room && ch != MapChar.Passage && ch != MapChar.Water) {
						continue;
					}
					// 周囲の壁 (床以外) から縁の形を決める
					var neighbors = CollectNeighbors(r, c, e => e == MapChar.Wall || e == MapChar.None);
					var id = MapChipUtils.GetMiniMapFloorChipNo(neighbors, ch);
					// If MapChipUtils returns no chip number, a plain floor name is used and no
					// rotation is applied.
					var name = id.HasValue ? string.Format("minimap_{0}_{1}", ch == MapChar.Water ? "water" : "floor", id.Value.no) : "minimap_floor";
					var chip = CreateChip(layer, name, new Loc(r, c), ch == MapChar.Water ? WaterColor : FloorColor);
					if (id.HasValue) {
						chip.transform.localRotation = Quaternion.Euler(0, 0, id.Value.rot);
					}
					_cellChips[new Loc(r, c)] = chip;
				}
			}

			if (isStairsVisible) {
				_markers.Add(CreateChip(layer, "minimap_stairs", _map.StairsLoc, StairsColor));
			}
			foreach (var loc in trapLocs ?? Enumerable.Empty<Loc>()) {
				_markers.Add(CreateChip(layer, "minimap_trap", loc, TrapColor));
			}
			foreach (var loc in itemLocs ?? Enumerable.Empty<Loc>()) {
				_markers.Add(CreateChip(layer, "minimap_item", loc, ItemColor));
			}
			// Markers are added in the order stairs, traps, items, enemies, then player. Later
			// children render on top in Unity UI, so the player marker is never covered.
			foreach (var loc in enemyLocs ?? Enumerable.Empty<Loc>()) {
				_markers.Add(CreateChip(layer, "minimap_enemy", loc, EnemyColor));
			}
			_markers.Add(CreateChip(layer, "minimap_player", playerLoc, PlayerColor));
		}

		GameObject CreateChip(GameObject layer, string name, Loc loc, Color color)
		{
			var chip = new GameObject(name);
			var rect = chip.AddComponent<RectTransform>();
			chip.transform.SetParent(layer.transform, false);
			rect.sizeDelta = new Vector2(CellSize, CellSize);
			// Rows grow downward, so y is negated; loc (2, 3) lands at (18, -12).
			rect.anchoredPosition = new Vector2(loc.Col * CellSize, -loc.Row * CellSize);
			var image = chip.AddComponent<Image>();
			image.color = color;
			return chip;
		}

		void ClearMarkers()
		{
			foreach (var marker in _markers) {
				if (marker != null) {
					Object.Destroy(marker);
				}
			}
			_markers.Clear();
		}

		/// <summary>並べた表示を全て消す。</summary>
		public void Clear()
		{
			ClearMarkers();
			foreach (var chip in _cellChips.Values) {
				if (chip != null) {
					Object.Destroy(chip);
				}
			}
			_cellChips.Clear();
		}
	}
}
