/*
 * Picks tile numbers for dungeon walls, water and minimap cells by matching a nine-value neighbor
 * array from the caller against ordered pattern tables. An entry matches when each of its nine
 * values equals the caller's value at the same index, with x (-1) matching anything. The first
 * match in list order wins, so entry order settles overlaps. GetWallMapChipNo and
 * GetWaterMapChipNo return plain numbers with fallbacks, while GetMiniMapFloorChipNo returns a
 * number with a rotation, or null.
 */
using System.Collections.Generic;

namespace InGame {
    public static class MapChipUtils {
        /// <summary>
        /// Wildcard value in patterns; a position holding it is not compared.
        /// </summary>
        private const int x = -1;

        /// <summary>
        /// One table row: the tile number returned on a match, and its nine-value pattern.
        /// </summary>
        private struct MapChip {
            public int no;
            public int[] neighbors;
            public MapChip(int no, int[] neighbors) { this.no = no; this.neighbors = neighbors; }
        }

        /// <summary>
        /// Minimap result made of a chip number and a rotation; the tables use 0, 90, 180 and 270.
        /// </summary>
        public struct MiniMapId {
            public MiniMapId(int no, float rot) { this.no = no; this.rot = rot; }
            public int no { get; private set; }
            public float rot { get; private set; }
        }

        /// <summary>
        /// Minimap table row that holds the result id and the pattern that selects it.
        /// </summary>
        public struct MiniMapChip {
            public MiniMapChip(int no, float rot, int[] neighbors) { id = new MiniMapId(no, rot); this.neighbors = neighbors; }
            public MiniMapId id { get; private set; }
            public int[]     neighbors { get; private set; }
        }
        #region ダンジョン
        //------------------------------------------
        // 地形マップチップ
        //------------------------------------------

        private static List<MapChip> _walls = new List<MapChip>() {
            new MapChip(24, new[]{ 1,1,1, 1,1,1, 1,1,0 }),// 00
            new MapChip(25, new[]{ 1,1,1, 1,1,1, x,0,x }),// 01
            new MapChip(26, new[]{ 1,1,1, 1,1,1, 0,1,1 }),// 02
            new MapChip(36, new[]{ 1,1,x, 1,1,0, 1,1,x }),// 10
            new MapChip(38, new[]{ x,1,1, 0,1,1, x,1,1 }),// 12
            new MapChip(48, new[]{ 1,1,0, 1,1,1, 1,1,1 }),// 20
            new MapChip(49, new[]{ x,0,x, 1,1,1, 1,1,1 }),// 21
            new MapChip(50, new[]{ 0,1,1, 1,1,1, 1,1,1 }),// 22
            new MapChip(61, new[]{ x,0,0, 1,1,0, 1,1,x }),// 傾 普通
            new MapChip(60, new[]{ 0,0,x, 0,1,1, x,1,1 }),
            new MapChip(73, new[]{ 1,1,x, 1,1,0, x,0,0 }),
            new MapChip(72, new[]{ x,1,1, 0,1,1, 0,0,x }),
        };

        /// <summary>
        /// Returns the first wall pattern that matches. When none matches, the resolver's
        /// GetWallMapChipIdSurroundByWalls is used; an all-ones neighbor array ends there, for
        /// example, because every wall entry requires a 0 somewhere.
        /// </summary>
        public static int GetWallMapChipNo(int[] neighbors, int mapChipId, VariationMapChipResolver variationMapChipResolver) {
            for (int i = 0; i < _walls.Count; ++i) {
                var wall = _walls[i];
                bool match = true;
                for (int j = 0; j < wall.neighbors.Length; ++j) {
                    if (wall.neighbors[j] == x) continue;
                    if (wall.neighbors[j] != neighbors[j]) {
                        match = false;
                        break;
                    }
                }

                if (match) {
                    // Only the entry numbered 25 is redirected to the resolver; every other match
                    // returns its table number unchanged.
                    if( wall.no == 25 ){
                        return variationMapChipResolver.GetFrontWallMapChipId();
                    }
                    return wall.no;
                }
            }

            return variationMapChipResolver.GetWallMapChipIdSurroundByWalls();
        }

        //------------------------------------------
        // 水マップチップ
        //------------------------------------------

        private static List<MapChip> _waters = new List<MapChip>() {
            new MapChip(3,  new[]{ x,0,x, 0,1,0, x,0,x }),
            new MapChip(6,  new[]{ 0,1,1, 1,1,1, 1,1,0 }),
            new MapChip(7,  new[]{ 1,1,0, 1,1,1, 0,1,0 }),
            new MapChip(8,  new[]{ 0,1,1, 1,1,1, 0,1,0 }),
            new MapChip(15, new[]{ x,0,x, 0,1,0, x,1,x }),
            new MapChip(16, new[]{ x,0,x, 0,1,1, x,0,x }),
            new MapChip(17, new[]{ x,0,x, 1,1,0, x,0,x }),
            new MapChip(18, new[]{ 1,1,0, 1,1,1, 0,1,1 }),
            new MapChip(19, new[]{ 0,1,0, 1,1,1, 1,1,0 }),
            new MapChip(20, new[]{ 0,1,0, 1,1,1, 0,1,1 }),
            new MapChip(27, new[]{ x,1,x, 0,1,0, x,0,x }),
            new MapChip(28, new[]{ x,1,x, 0,1,0, x,1,x }),
            new MapChip(29, new[]{ x,0,x, 1,1,1, x,0,x }),
            new MapChip(30, new[]{ 1,1,1, 1,1,1, 1,1,0 }),
            new MapChip(31, new[]{ 1,1,1, 1,1,1, 0,1,0 }),
            new MapChip(32, new[]{ 1,1,1, 1,1,1, 0,1,1 }),
            new MapChip(39, new[]{ x,0,x, 0,1,1, x,1,0 }),
            new MapChip(40, new[]{ x,0,x, 1,1,1, 0,1,0 }),
            new MapChip(41, new[]{ x,0,x, 1,1,0, 0,1,x }),
            new MapChip(42, new[]{ 1,1,0, 1,1,1, 1,1,0 }),
            new MapChip(44, new[]{ 0,1,1, 1,1,1, 0,1,1 }),
            new MapChip(51, new[]{ x,1,0, 0,1,1, x,1,0 }),
            new MapChip(52, new[]{ 0,1,0, 1,1,1, 0,1,0 }),
            new MapChip(53, new[]{ 0,1,x, 1,1,0, 0,1,x }),
            new MapChip(54, new[]{ 1,1,0, 1,1,1, 1,1,1 }),
            new MapChip(55, new[]{ 0,1,0, 1,1,1, 1,1,1 }),
            new MapChip(56, new[]{ 0,1,1, 1,1,1, 1,1,1 }),
            new MapChip(63, new[]{ x,1,0, 0,1,1, x,0,x }),
            new MapChip(64, new[]{ 0,1,0, 1,1,1, x,0,x }),
            new MapChip(65, new[]{ 0,1,x, 1,1,0, x,0,x }),
            new MapChip(75, new[]{ x,0,x, 0,1,1, x,1,1 }),
            new MapChip(76, new[]{ x,0,x, 1,1,1, 1,1,1 }),
            new MapChip(77, new[]{ x,0,x, 1,1,0, 1,1,x }),
            new MapChip(87, new[]{ x,1,1, 0,1,1, x,1,1 }),
            new MapChip(88, new[]{ 1,1,1, 1,1,1, 1,1,1 }),
            new MapChip(89, new[]{ 1,1,x, 1,1,0, 1,1,x }),
            new MapChip(99, new[]{ x,1,1, 0,1,1, x,0,x }),
            new MapChip(100,new[]{ 1,1,1, 1,1,1, x,0,x }),
            new MapChip(101,new[]{ 1,1,x, 1,1,0, x,0,x }),
            new MapChip(110,new[]{ x,0,x, 1,1,1, 1,1,0 }),
            new MapChip(111,new[]{ x,0,x, 1,1,1, 0,1,1 }),
            new MapChip(112,new[]{ x,1,1, 0,1,1, x,1,0 }),
            new MapChip(113,new[]{ 1,1,x, 1,1,0, 0,1,x }),
            new MapChip(122,new[]{ 1,1,0, 1,1,1, x,0,x }),
            new MapChip(123,new[]{ 0,1,1, 1,1,1, x,0,x }),
            new MapChip(124,new[]{ x,1,0, 0,1,1, x,1,1 }),
            new MapChip(125,new[]{ 0,1,x, 1,1,0, 1,1,x }),
        };

        /// <summary>
        /// Runs the same first-match scan over the water table and falls back to 9 when no pattern
        /// fits. An all-ones array fails every earlier entry, each of which needs a 0 somewhere,
        /// and matches 88, the only all-ones pattern.
        /// </summary>
        public static int GetWaterMapChipNo(int[] neighbors) {
            for (int i = 0; i < _waters.Count; ++i) {
                var wall = _waters[i];
                bool match = true;
                for (int j = 0; j < wall.neighbors.Length; ++j) {
                    if (wall.neighbors[j] == x) continue;
                    if (wall.neighbors[j] != neighbors[j]) {
                        match = false;
                        break;
                    }
                }

                if (match) return wall.no;
            }

            return 9;
        }
        #endregion
        #region ミニマップ
        /// <summary>
        /// Every entry in both minimap tables needs 0 at index 4, so a caller array with any other
        /// value there gets null. The final entry, with 0 at indices 1, 3, 4, 5 and 7, covers the
        /// case where none of those five is set.
        /// </summary>
        private static List<MiniMapChip> _miniMapFloor = new List<MiniMapChip>() {
            //左側
            new MiniMapChip(3, 90f, new[]{1,1,x, 1,0,x, x,0,x }),
            new MiniMapChip(1, 0f,  new[]{x,1,x, 0,0,0, x,0,x }),
            new MiniMapChip(3, 0f,  new[]{x,1,1, 0,0,1, x,0,x }),
            //左から出てる
            new MiniMapChip(1, 90f, new[]{x,0,x, 1,0,0, x,0,x }),
            new MiniMapChip(1, 270f,new[]{x,0,x, 0,0,1, x,0,x }),

            //下側
            new MiniMapChip(3, 180f,new[]{x,0,x, 1,0,x, 1,1,x }),
            new MiniMapChip(1, 180f,new[]{x,0,x, 0,0,0, x,1,x }),
            new MiniMapChip(3, 270f,new[]{x,0,x, 0,0,1, x,1,1 }),
            //下から出てる
            new MiniMapChip(2, 0f,  new[]{x,1,x, 0,0,0, x,1,x }),
            new MiniMapChip(2, 90f, new[]{x,0,x, 1,0,1, x,0,x }),

            //右側
            new MiniMapChip(0, 0f,  new[]{x,1,x, 1,0,1, x,0,x }),
            new MiniMapChip(0, 90f, new[]{x,1,x, 1,0,0, x,1,x }),
            new MiniMapChip(0, 180f,new[]{x,0,x, 1,0,1, x,1,x }),
            new MiniMapChip(0, 270f,new[]{x,1,x, 0,0,1, x,1,x }),

            new MiniMapChip(0, 0f,  new[]{x,0,x, 0,0,0, x,0,x}),
        };

        /// <summary>
        /// Its patterns follow the floor table entry for entry, but each carries its own number and
        /// every rotation is 0; the last five entries all share number 00.
        /// </summary>
        private static List<MiniMapChip> _miniMapWater = new List<MiniMapChip>(){
            new MiniMapChip(1,  0f, new[]{1,1,x, 1,0,x, x,0,x }),
            new MiniMapChip(2,  0f, new[]{x,1,x, 0,0,0, x,0,x }),
            new MiniMapChip(3,  0f, new[]{x,1,1, 0,0,1, x,0,x }),
            new MiniMapChip(4,  0f, new[]{x,0,x, 1,0,0, x,0,x }),
            new MiniMapChip(5,  0f, new[]{x,0,x, 0,0,1, x,0,x }),
            new MiniMapChip(6,  0f, new[]{x,0,x, 1,0,x, 1,1,x }),
            new MiniMapChip(7,  0f, new[]{x,0,x, 0,0,0, x,1,x }),
            new MiniMapChip(8,  0f, new[]{x,0,x, 0,0,1, x,1,1 }),
            new MiniMapChip(9,  0f, new[]{x,1,x, 0,0,0, x,1,x }),
            new MiniMapChip(10, 0f, new[]{x,0,x, 1,0,1, x,0,x }),

            new MiniMapChip(00, 0f, new[]{x,1,x, 1,0,1, x,0,x }),
            new MiniMapChip(00, 0f, new[]{x,1,x, 1,0,0, x,1,x }),
            new MiniMapChip(00, 0f, new[]{x,0,x, 1,0,1, x,1,x }),
            new MiniMapChip(00, 0f, new[]{x,1,x, 0,0,1, x,1,x }),
            new MiniMapChip(00, 0f, new[]{x,0,x, 0,0,0, x,0,x }),
        };

        /// <summary>
        /// Uses the water table when data is '~' and the floor table for any other character, then
        /// returns the id of the first match. For neighbors with 1 only at index 1, the floor table
        /// gives (1, 0) and the water table gives (2, 0).
        /// </summary>
        public static MiniMapId? GetMiniMapFloorChipNo(int[] neighbors, char data) {
            var chips = data == '~' ? _miniMapWater : _miniMapFloor;
            for (int i = 0; i < chips.Count; ++i) {
                var chip = chips[i];
                bool match = true;
                for (int j = 0; j < chip.neighbors.Length; ++j) {
                    if (chip.neighbors[j] == x) continue;
                    if (chip.neighbors[j] != neighbors[j]) {
                        match = false;
                        break;
                    }
                }

                if (match) return chip.id;
            }

            return null;
        }
        #endregion
    }
}
