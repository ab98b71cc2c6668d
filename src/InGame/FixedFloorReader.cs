/*
 * Turns the comma-separated tile layers of a FixedFloorMaster into a char grid plus enemy, item,
 * trap and tips placements, all within the constructor. Each layer goes through Parse into an int
 * grid. The map layer is then converted to '#', '.', '+' and '~' cells, trimmed and re-padded. The
 * same offset is added to every placement so all coordinates refer to the padded grid. Validate
 * then drops placements that conflict with walls or with each other, and the Read methods only
 * return what the constructor stored.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BrateVo.DotRike;
using UnityEngine;

namespace InGame
{
    public class FixedFloorReader
    {
        /// <summary>
        /// Result of the map layer: the cell grid and the optional player and stairs locations,
        /// which stay null when the layer has no such tile.
        /// </summary>
        public class FixedMapData
        {
            public char[,] Map { get; private set; }
            public Loc? PlayerLoc{ get; private set; }
            public Loc? StairsLoc{ get; private set; }
            public FixedMapData(char[,] map, Loc? playerLoc, Loc? stairsLoc)
            {
                Map = map;
                PlayerLoc = playerLoc;
                StairsLoc = stairsLoc;
            }
        }
        public class FixedEnemyData
        {
            public int EnemyId { get; private set; }
            public Loc Loc { get; private set; }
            public FixedEnemyData(int enemyId, Loc loc)
            {
                EnemyId = enemyId;
                Loc = loc;
            }
        }
        public class FixedItemData
        {
            public int ItemId { get; private set; }
            public Loc Loc { get; private set; }
            public FixedItemData(int itemId, Loc loc)
            {
                ItemId = itemId;
                Loc = loc;
            }
        }
        public class FixedTrapData
        {
            public int TrapId { get; private set; }
            public Loc Loc { get; private set; }
            public FixedTrapData(int trapId, Loc loc)
            {
                TrapId = trapId;
                Loc = loc;
            }
        }
        
        public class FixedTipsData
        {
            public int TipsId { get; private set; }
            public Loc Loc { get; private set; }
            public FixedTipsData(int tipsId, Loc loc)
            {
                TipsId = tipsId;
                Loc = loc;
            }
        }
        
        /// <summary>
        /// Marks a cell that is empty or did not parse as an integer; CollectPositiveOrZero skips
        /// it because it is negative.
        /// </summary>
        private const int NoneValue = -1;
        /// <summary>
        /// Tile id of the player start cell; ToMapChar turns it into floor '.'.
        /// </summary>
        private const int TiledPlayerCellValue = 120;
        
        private FixedMapData _fixedMapData;
        /// <summary>
        /// Each of these arrays stays null when the matching master layer is null, and the Read
        /// methods then return that null.
        /// </summary>
        private FixedEnemyData[] _fixedEnemyDataArray;
        private FixedItemData[] _fixedItemDataArray;
        private FixedTrapData[] _fixedTrapDataArray;
        private FixedTipsData[] _fixedTipsDataArray;

        public FixedFloorReader(FixedFloorMaster fixedFloorMaster)
        {
            // parse
            var mapLayer = ParseMapLayer(fixedFloorMaster.MapData);
            // TrimMargin gives the trimmed grid as Item1 and, as Item2, a location that is
            // subtracted when building the offset below.
            var trimResult = Utils.TrimMargin(mapLayer.Map);
            var baseMargin = 9;
            var verticalMargin = 4;
            var enclosedMap = Utils.WithMargin(trimResult.Item1, baseMargin, verticalMargin);
            // Adding this offset moves a location from the untrimmed grid into the padded one;
            // PlayerLoc and StairsLoc are nullable, so a missing location stays null after the
            // addition.
            var marginOffset = new Loc(baseMargin, verticalMargin) - trimResult.Item2;
            _fixedMapData = new FixedMapData(enclosedMap, mapLayer.PlayerLoc + marginOffset, mapLayer.StairsLoc + marginOffset);
            
            var enemyList = ParseEnemyLayer(fixedFloorMaster.EnemyData);
            if (enemyList != null)
            {
                // Layer coordinates get the same offset as the map so placements line up with
                // enclosedMap.
                _fixedEnemyDataArray = enemyList.Select(e => new FixedEnemyData(e.EnemyId, e.Loc + marginOffset)).ToArray();
            }
            var itemList = ParseItemLayer(fixedFloorMaster.ItemData);
            if (itemList != null)
            {
                _fixedItemDataArray = itemList.Select(e => new FixedItemData(e.ItemId, e.Loc + marginOffset)).ToArray();
            }
            var trapList = ParseTrapLayer(fixedFloorMaster.TrapData);
            if (trapList != null)
            {
                _fixedTrapDataArray = trapList.Select(e => new FixedTrapData(e.TrapId, e.Loc + marginOffset)).ToArray();
            }
            var tipsList = ParseTipsLayer(fixedFloorMaster.TipsData);
            if (tipsList != null)
            {
                _fixedTipsDataArray = tipsList.Select (e => new FixedTipsData (e.TipsId, e.Loc + marginOffset)).ToArray ();
            }

            // Runs only after every array is shifted, because its checks index the padded map.
            Validate();
        }
        /*
         * enemy, item, trap は条件に合わないものを削除する
         */
        private void Validate()
        {
            // 壁の上に乗ってるものは削除
            if( _fixedEnemyDataArray != null)
            {
                // Enemies may stand on any non-wall cell, including '~', while items and traps
                // below need '.' or '+'. Each location indexes the map directly, so placements
                // must lie inside it.
                _fixedEnemyDataArray = _fixedEnemyDataArray.Where(e => {
                    var loc = e.Loc;
                    return _fixedMapData.Map[loc.Row, loc.Col] != '#';
                }).ToArray();
            }
            if( _fixedItemDataArray != null)
            {
                _fixedItemDataArray = _fixedItemDataArray.Where(e => {
                    var loc = e.Loc;
                    var c = _fixedMapData.Map[loc.Row, loc.Col];
                    return c == '.' || c == '+';
                }).ToArray();
            }
            if( _fixedTrapDataArray != null)
            {
                _fixedTrapDataArray = _fixedTrapDataArray.Where(e => {
                    var loc = e.Loc;
                    var c = _fixedMapData.Map[loc.Row, loc.Col];
                    return c == '.' || c == '+';
                }).ToArray();
            }

            // アイテムと罠が同じ座標なら罠を削除     
            if( _fixedItemDataArray != null && _fixedTrapDataArray != null)
            {
                // When an item and a trap share a cell, the trap is removed and the item kept.
                var itemLocs = new HashSet<Loc>(_fixedItemDataArray.Select(e => e.Loc));
                _fixedTrapDataArray = _fixedTrapDataArray.Where(e => !itemLocs.Contains(e.Loc)).ToArray();
            }
            
            // プレイヤーと敵が同じ座標なら敵を削除
            if( _fixedMapData.PlayerLoc != null && _fixedEnemyDataArray != null)
            {
                var playerLoc = _fixedMapData.PlayerLoc.Value;
                // Both sides are in padded-grid coordinates, since the player location was shifted
                // in the constructor.
                _fixedEnemyDataArray = _fixedEnemyDataArray.Where( e => e.Loc != playerLoc).ToArray();
            }
        }
        /// <summary>
        /// Tile ids 96 to 98 are the stairs tiles; ToMapChar turns the same ids into floor.
        /// </summary>
        private bool IsStairs(int tileId)
        {
            switch( tileId)
            {
            case 96:
            case 97:
            case 98:
                return true;
            }
            return false;
        }
        /// <summary>
        /// Any cell text that int.TryParse rejects becomes the default, -1 unless a caller passes
        /// another value.
        /// </summary>
        private int ParseInt(string s, int defaultValue = NoneValue)
        {
            int v;
            if (int.TryParse(s, out v))
            {
                return v;
            }
            return defaultValue;
        }
        private int[,] Parse(string data)
        {
            // The whole text is trimmed first so blank leading or trailing lines do not become
            // rows.
            var lines = data.Trim().SplitLines();        
            var dataList = new List<int[]>();
            var maxColumns = 0;
            for (var i = 0; i < lines.Length; ++i)
            {
                dataList.Add(lines[i].Split(',').Select(e => ParseInt(e)).ToArray());
                // The widest row sets the column count; shorter rows are padded below.
                maxColumns = Math.Max(maxColumns, dataList.Last().Length);
            }
            
            var rows = dataList.Count;
            var cols = maxColumns;
            
            var map = Utils.CreateArray2D<int>(rows, cols, -1);
            for (var r = 0; r < rows; ++r)
            {
                for (var c = 0; c < cols; ++c)
                {
                    // Cells past the end of a short row keep the -1 fill passed to CreateArray2D,
                    // so rows "1,2,3" and "4" give a 2x3 grid whose second row reads 4, -1, -1.
                    if (c >= dataList[r].Length)
                    {
                        break;
                    }
                    map[r, c] = dataList[r][c];
                }
            }
            return map;
        }
        private FixedMapData ParseMapLayer(string data)
        {
            var tiles = Parse(data);
            var rows = tiles.GetLength(0);
            var cols = tiles.GetLength(1);
            var map = new char[rows, cols];
            Loc? playerLoc = new Loc?();
            Loc? stairsLoc = new Loc?();
            for (var r = 0; r < rows; ++r)
            {
                for (var c = 0; c < cols; ++c)
                {
                    // Stairs are checked before the player, and the scan goes row by row, so with
                    // several stairs or player tiles the last one found is kept.
                    if (IsStairs(tiles[r, c]))
                    {
                        stairsLoc = new Loc(r, c);
                    }
                    else if (tiles[r, c] == TiledPlayerCellValue)
                    {
                        playerLoc = new Loc(r, c);
                    }
                    map[r, c] = ToMapChar(tiles[r, c]);
                }
            }
            // Passage marking runs on the finished char grid, so player and stairs cells, being
            // '.', can also become '+'.
            map = ParsePassage(map);
            return new FixedMapData( map, playerLoc, stairsLoc);
        }
        /// <summary>
        /// Rewrites floor cells into passage cells '+' in two passes over the same array, which it
        /// changes in place and returns.
        /// </summary>
        private char[,] ParsePassage(char[,] g)
        {
            var rows = g.GetLength(0);
            var cols = g.GetLength(1);
            // Cells outside the grid read as wall, so a floor cell on the edge counts as bounded
            // by wall on that side.
            Func<Loc, char> getCell = (loc) =>
            {
                return (0 <= loc.Row && loc.Row < rows && 0 <= loc.Col && loc.Col < cols) ? g[loc.Row, loc.Col] : '#';
            };
            // A floor cell counts as a corridor when walls sit on both sides along one axis, for
            // example '#' above and below.
            Func<Loc, bool> isWallEnclosed = (loc) =>
            {
                if (g[loc.Row, loc.Col] != '.')
                {
                    return false;
                }
                if (getCell(new Loc(loc.Row - 1, loc.Col)) == '#' && getCell(new Loc(loc.Row + 1, loc.Col)) == '#')
                {
                    return true;
                }
                if (getCell(new Loc(loc.Row, loc.Col - 1)) == '#' && getCell(new Loc(loc.Row, loc.Col + 1)) == '#')
                {
                    return true;
                }
                return false;
            };
            Func<Loc, int> neighborPassageCount = (loc) =>
            {
                var count = 0;
                if (getCell(new Loc(loc.Row - 1, loc.Col)) == '+')
                {
                    ++count;
                }
                if (getCell(new Loc(loc.Row + 1, loc.Col)) == '+')
                {
                    ++count;
                }
                if (getCell(new Loc(loc.Row, loc.Col - 1)) == '+')
                {
                    ++count;
                }
                if (getCell(new Loc(loc.Row, loc.Col + 1)) == '+')
                {
                    ++count;
                }
                return count;
            };
            
            // wall enclosed passageはくずし
            for (var r = 0; r < rows; ++r)
            {
                for (var c = 0; c < cols; ++c)
                {
                    // First pass: every wall-enclosed '.' becomes '+'. The test only looks for
                    // '#', so cells changed earlier in this pass do not affect later ones.
                    if (isWallEnclosed(new Loc(r, c)))
                    {
                        g[r, c] = '+';
                    }
                }
            }
            
            // 2以上のpassageに隣接する地面はpassageに変える
            for (var r = 0; r < rows; ++r)
            {
                for (var c = 0; c < cols; ++c)
                {
                    var loc = new Loc(r, c);
                    // Second pass changes cells in place in row order, so a cell just turned into
                    // '+' counts for the cells after it; a '.' with '+' above and '+' to its
                    // right, as at a corridor bend, becomes '+'.
                    if (getCell(loc) == '.')
                    {
                        if (neighborPassageCount(loc) >= 2)
                        {
                            g[r, c] = '+';
                        }
                    }
                }
            }
            return g;
        }
        /// <summary>
        /// Lazily yields each cell with a value of 0 or more together with its location, row by
        /// row; -1 cells and other negative values are skipped.
        /// </summary>
        private IEnumerable<Tuple<int, Loc>> CollectPositiveOrZero(string data)
        {
            var g = Parse(data); 
            var rows = g.GetLength(0);
            var cols = g.GetLength(1);
            for (var r = 0; r < rows; ++r)
            {
                for (var c = 0; c < cols; ++c)
                {
                    if (g[r, c] >= 0)
                    {
                        yield return Tuple.Create(g[r, c], new Loc(r, c));
                    }
                }
            }
        }
        private FixedEnemyData[] ParseEnemyLayer(string data)
        {
            if( data == null)
            {
                return null;
            }
            return CollectPositiveOrZero(data).Select(e => {
                var value = e.Item1;
                var loc = e.Item2;
                // An enemy id is the layer value plus one, so value 0 gives id 1.
                var enemyId = (value + 1);
                return new FixedEnemyData(enemyId, loc);    
            }).ToArray();
        }
        private FixedItemData[] ParseItemLayer(string data)
        {
            if (data == null)
            {
                return null;
            }
            return CollectPositiveOrZero(data).Select(e =>
            {
                var value = e.Item1;
                var loc = e.Item2;
                // The value indexes a grid 15 wide: row picks the category and col the entry. For
                // value 79, row is 5 and col 4, so itemId is 500 + 15 + 4 = 519. Values of 195 or
                // more match no case and keep itemId 0.
                var row = value / 15;
                var col = value % 15;
                var itemId = 0;
                switch (row)
                {
                case 0: // ポーション
                    itemId = 100 + col;
                    break;
                case 1: // 巻物
                    itemId = 200 + col;
                    break;
                case 2: // 杖
                    itemId = 300 + col;
                    break;
                case 3: // 指輪
                    itemId = 400 + col;
                    break;
                case 4:
                case 5: // 道具
                    itemId = 500 + (row - 4) * 15 + col;
                    break;
                case 6:
                case 7: // 武器
                    itemId = 600 + (row - 6) * 15 + col;
                    break;
                case 8:
                case 9: // 防具
                    itemId = 700 + (row - 8) * 15 + col;
                    break;
                case 10: // 食料
                    itemId = 800 + col;
                    break;
                case 11:
                case 12: // 矢
                    itemId = 900 + (row - 11) * 15 + col;
                    break;
                }
                return new FixedItemData( itemId, loc);
            }).ToArray();
        }
        private FixedTrapData[] ParseTrapLayer(string data)
        {
            if (data == null)
            {
                return null;
            }
            return CollectPositiveOrZero(data).Select(e => {
                var value = e.Item1;
                var loc = e.Item2;
                // Trap ids start at 100, so value 0 gives 100.
                var trapId = value + 100;
                return new FixedTrapData(trapId, loc);
            }).ToArray();
        }
        private FixedTipsData[] ParseTipsLayer(string data)
        {
            if (data == null)
            {
                return null;
            }

            return CollectPositiveOrZero(data).Select(e =>
            {
                var value = e.Item1;
                var loc = e.Item2;
                // Tips ids are the value plus one, the same rule as enemy ids.
                var tipsId = value + 1;
                return new FixedTipsData(tipsId, loc);
            }).ToArray();
        }
        /// <summary>
        /// Maps a tile id to a cell: '#' for -1 and the listed wall ids, '.' for floor, stairs and
        /// player tiles, and '~' for any other id, a cell that Validate allows for enemies but not
        /// for items or traps.
        /// </summary>
        private char ToMapChar(int tileChipId)
        {
            switch( tileChipId)
            {
                case -1: // void
                    return '#';
                case 0:
                case 1:
                case 2:
                    return '.';
                case 12:
                case 13:
                case 14:
                    return '#';
                case 24:
                case 25:
                case 26:
                case 48:
                case 49:
                case 50:
                case 84:
                case 85:
                case 86:
                case 36:
                case 38:
                case 60:
                case 61:
                case 72:
                case 73:
                    return '#';
                case 96:
                case 97:
                case 98: // stairs
                    return '.';
                case 108:
                case 109:
                    return '#';
                case 120: // player
                    return '.';
                default:
                    return '~';
            }
        }
        /// <summary>
        /// Returns the stored object itself, so callers share its grid rather than a copy.
        /// </summary>
        public FixedMapData ReadMapData()
        {
            return _fixedMapData;
        }
        /// <summary>
        /// Null when the master had no enemy data; the other array readers behave the same.
        /// </summary>
        public FixedEnemyData[] ReadEnemyDataArray()
        {
            return _fixedEnemyDataArray;
        }
        public FixedItemData[] ReadItemDataArray()
        {
            return _fixedItemDataArray;
        }
        public FixedTrapData[] ReadTrapDataArray()
        {
            return _fixedTrapDataArray;
        }
        public FixedTipsData[] ReadTipsDataArray()
        {
            return _fixedTipsDataArray;
        }
    }
}
