/*
 * Turns a character grid into a MapData holding the grid, its rooms and a stairs location. Build
 * and BuildFixed both pass the grid through ValidateMapData and find rooms with CollectRooms as
 * 4-connected '.' regions. They then settle the water cells and re-slice each room from the final
 * grid through CreateRoomWithWater, because rooms are collected before water is applied. MakeWater
 * grows random ponds but undoes any cell that makes IsSplitRoom report the room's floor as no
 * longer 8-connected. Afterwards ReplaceWaterCellByRoomCellOnShortestPath clears water from one
 * shortest route between a room's inner entrances. When no stairs location is given, PlaceStairs
 * picks one from the finished rooms.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BrateVo.DotRike;
using WelneLio.Randoms;

namespace InGame {
    /// <summary>
    /// 仕様: doc/ダンジョンとミニマップ.md 等を参照
    /// </summary>
    public static class MapBuilder {
        /// <summary>
        /// waterRate is a percentage of dry floor cells and is clamped to 0..100 inside MakeWater.
        /// A given stairsLoc is used as it is and is also kept dry by MakeWater, while null lets
        /// PlaceStairs choose among the finished rooms.
        /// </summary>
        public static MapData Build(char[,] mapDataWithoutWater, Loc? stairsLoc, int waterRate, RandomBase random) {
            var mapData = ValidateMapData(mapDataWithoutWater.Copy());
            var rooms = CollectRooms(mapData);
            // MakeWater has to run after CollectRooms because it needs the dry room list and
            // writes '~' into the same grid.
            mapData = MakeWater(mapData, rooms, waterRate, stairsLoc, random);

            // The room slices taken in CollectRooms show the dry grid, so each room is rebuilt
            // from the watered grid while keeping its id, position and entrances.
            var roomsWithWater = rooms.Select(room => CreateRoomWithWater(mapData, room)).ToArray();
            return new MapData(mapData, roomsWithWater, stairsLoc ?? PlaceStairs(roomsWithWater, random));
        }

        /// <summary>
        /// Takes water as already drawn in the grid instead of generating it. Water is first turned
        /// into '.' so that CollectRooms sees water cells as room floor, which lets a room keep its
        /// full shape and stay one region even where water crosses it. The '~' cells are then
        /// copied back from the input before the rooms are re-sliced.
        /// </summary>
        public static MapData BuildFixed(char[,] mapDataWithWater, Loc? stairsLoc, RandomBase random) {
            var mapDataWithoutWater = mapDataWithWater.Copy();
            var rows = mapDataWithoutWater.GetLength(0);
            var cols = mapDataWithoutWater.GetLength(1);
            for (int row = 0; row < rows; ++row) {
                for (int col = 0; col < cols; ++col) {
                    if (mapDataWithoutWater[row, col] == '~') {
                        mapDataWithoutWater[row, col] = '.';
                    }
                }
            }
            // Unknown characters become '#' here, after water has been replaced, so room
            // collection only meets '+', '.' and '#'.
            var mapData = ValidateMapData(mapDataWithoutWater);
            var rooms = CollectRooms(mapData);
            // Restores water into the validated grid from the input; only '~' positions are
            // written, so every other cell keeps its validated value.
            for (int row = 0; row < rows; ++row) {
                for (int col = 0; col < cols; ++col) {
                    if (mapDataWithWater[row, col] == '~') {
                        mapData[row, col] = '~';
                    }
                }
            }
            var roomsWithWater = rooms.Select(room => CreateRoomWithWater(mapData, room)).ToArray();
            return new MapData(mapData, roomsWithWater, stairsLoc ?? PlaceStairs(roomsWithWater, random));
        }

        /// <summary>
        /// Delegates to Build with a water rate of 0, so MakeWater returns at once and adds no
        /// water. Any '~' in the input passes ValidateMapData unchanged, but because it is not '.'
        /// CollectRooms does not gather it into a room.
        /// </summary>
        public static MapData BuildFixedFromDebugFloor(char[,] mapDataWithWater, Loc? stairsLoc, RandomBase random) {
            return Build(mapDataWithWater, stairsLoc, 0, random);
        }

        private static Room CreateRoomWithWater(char[,] mapData, Room noWaterRoom) {
            var room = noWaterRoom;
            // Copies the room's rectangle, given by its Row, Col, Height and Width, out of the
            // final grid.
            var newMapData = mapData.PartialCopy(room.Row, room.Col, room.Height, room.Width);
            return new Room(room.Id, room.Row, room.Col, newMapData, room.InnerEntrances, room.OuterEntrances);
        }

        /// <summary>
        /// Makes up to 100 attempts, each choosing a random room and a cell from its
        /// RandomRoomCellLoc, and rejects cells for which IsInnerEntrance is true. If every attempt
        /// fails, it calls Assert.Fail and falls back to Loc.Zero.
        /// </summary>
        private static Loc PlaceStairs(Room[] rooms, RandomBase random) {
            for (int i = 0; i < 100; ++i) {
                var room = rooms.Choose(random);
                var loc = room.RandomRoomCellLoc(random);
                if (room.IsInnerEntrance(loc)) continue;
                return loc;
            }

            Assert.Fail("階段を配置できませんでした(空きスペースが見つかりません)");
            return Loc.Zero;
        }

        /// <summary>
        /// Rewrites the grid in place and returns the same array. '+', '.', '~' and '#' are kept
        /// and every other character becomes '#', so later passes only meet these four.
        /// </summary>
        private static char[,] ValidateMapData(char[,] mapData) {
            var rows = mapData.GetLength(0);
            var cols = mapData.GetLength(1);
            for (int row = 0 ; row < rows; ++row) {
                for (int col = 0; col < cols; ++col) {
                    switch (mapData[row, col]) {
                        case '+': break;
                        case '.': break;
                        case '~': break;
                        case '#': break;
                        default: mapData[row, col] = '#'; break;
                    }
                }
            }

            return mapData;
        }

        /// <summary>
        /// Returns a bounds test that is true outside rows 0..rows-1 and columns 0..cols-1; with 10
        /// rows, for example, row -1 and row 10 are both out of map.
        /// </summary>
        private static Func<Loc, bool> CreateOutOfMapFunc(int rows, int cols) {
            Func<Loc, bool> outOfMap = (location) => {
                int row = location.Row, col = location.Col;
                return !(0 <= row && row < rows && 0 <= col && col < cols);
            };
            return outOfMap;
        }

        /// <summary>
        /// Scans the grid row by row. From each unvisited '.' it runs a 4-neighbor breadth-first
        /// search over '.' cells to gather one room and tracks that room's bounding box. Room ids
        /// follow discovery order starting at 0. The room's map slice is the whole bounding
        /// rectangle, so it can include cells outside the region.
        /// </summary>
        private static Room[] CollectRooms(char[,] mapData) {
            var rows = mapData.GetLength(0);
            var cols = mapData.GetLength(1);

            // 範囲外なら true
            var isOutOfMap = CreateOutOfMapFunc(rows, cols);

            var rooms = new List<Room>();

            // Marks visited '.' cells across all searches, so each floor cell ends up in exactly
            // one room; '+' cells are never marked.
            var searched = new bool[rows, cols];
            // Only up, down, left and right are used, so diagonal contact alone does not join two
            // regions into one room.
            var deltas = new[] { new[] { -1, 0 }, new[] { 1, 0 }, new[] { 0, -1}, new[] { 0,1 }};

            for (int row = 0; row < rows; ++row) {
                for (int col = 0; col < cols; ++col) {
                    if (searched[row, col]) continue;
                    if (mapData[row, col] != '.') continue;

                    Assert.IsTrue(mapData[row, col] == '.');

                    int minRow = row, maxRow = row, minCol = col, maxCol = col;
                    var doors = new List<Loc>();
                    var froms = new List<Loc>();
                    var queue = new Queue<Loc>();

                    queue.Enqueue(new Loc(row, col));
                    while (queue.Count > 0) {
                        var cur = queue.Dequeue();
                        if (isOutOfMap(cur)) continue;
                        if (searched[cur.Row, cur.Col]) continue;

                        searched[cur.Row, cur.Col] = true;
                        minRow = Math.Min(minRow, cur.Row);
                        maxRow = Math.Max(maxRow, cur.Row);
                        minCol = Math.Min(minCol, cur.Col);
                        maxCol = Math.Max(maxCol, cur.Col);

                        foreach (var delta in deltas) {
                            var row2 = cur.Row + delta[0];
                            var col2 = cur.Col + delta[1];
                            if (isOutOfMap(new Loc(row2, col2))) continue;
                            if (searched[row2, col2]) continue;

                            var c = mapData[row2, col2];
                            switch (c) {
                                case '.': queue.Enqueue(new Loc(row2, col2)); break;
                                // A '+' next to the region is recorded together with the floor
                                // cell it was reached from, which keeps doors and froms
                                // index-aligned. Because '+' is never marked searched, a '+'
                                // touching two floor cells of one room is listed twice.
                                case '+':
                                    doors.Add(new Loc(row2, col2));
                                    froms.Add(cur);
                                    break;
                            }
                        }
                    }

                    var id = rooms.Count;
                    var roomRows = maxRow - minRow + 1;
                    var roomCols = maxCol - minCol + 1;
                    var roomMapData = mapData.PartialCopy(minRow, minCol, roomRows, roomCols);
                    // froms becomes the room's inner entrances and doors its outer entrances, in
                    // the same argument order that CreateRoomWithWater uses.
                    var room = new Room(id, minRow, minCol, roomMapData, froms.ToArray(), doors.ToArray());

                    rooms.Add(room);
                }
            }

            // A grid with no '.' at all fails this assertion.
            Assert.IsTrue(rooms.Count > 0);
            return rooms.ToArray();
        }

        /// <summary>
        /// Returns the first room in array order whose IsInside accepts loc; otherwise it asserts
        /// and returns null.
        /// </summary>
        private static Room FindRoom(Loc loc, Room[] rooms) {
            for (int i = 0; i < rooms.Length; ++i) {
                if (rooms[i].IsInside(loc)) return rooms[i];
            }

            Assert.Fail("loc が部屋に属していません: {0}", loc);
            return null;
        }

        /// <summary>
        /// 部屋が分割されたかを判定する
        /// </summary>
        private static bool IsSplitRoom(Room room, char[,] mapData, bool[,] used) {
            // room のどこかに '.' を見つけ出発地点とする
            var loc = Loc.Zero;
            // The start is the first '.' found when scanning the room's rectangle from the top row
            // down, left to right. The assertion after the loop needs the room to still have at
            // least one dry cell.
            for (int row = room.Row; row <= room.EndRow; ++row) {
                bool found = false;
                for (int col = room.Col; col <= room.EndCol; ++col) {
                    if (mapData[row, col] == '.') {
                        loc = new Loc(row, col);
                        found = true;
                        break;
                    }
                }
                if (found) break;
            }
            Assert.IsFalse(loc == Loc.Zero);

            var rows = mapData.GetLength(0);
            var cols = mapData.GetLength(1);
            // used is a buffer owned by the caller and sized to the full map; it is cleared on
            // every call, so MakeWater can reuse one array for all its checks.
            Array.Clear(used, 0, used.Length);
            var queue = new Queue<Loc>();
            queue.Enqueue(loc);
            // The flood fill covers '.' in all eight directions and across the whole map, not just
            // the room rectangle. Floor cells that touch only diagonally count as connected, so
            // two diagonal water cells such as (0,1) and (1,0) do not separate floor at (0,0) from
            // floor at (1,1).
            while (queue.Count > 0) {
                var cur = queue.Dequeue();
                if (cur.Row < 0 || cur.Row >= rows || cur.Col < 0 || cur.Col >= cols) continue;
                if (mapData[cur.Row, cur.Col] != '.') continue;
                if (used[cur.Row, cur.Col]) continue;
                used[cur.Row, cur.Col] = true;
                for (int dr = -1; dr <= 1; ++dr) {
                    for (int dc = -1; dc <= 1; ++dc) {
                        if (Math.Abs(dr) + Math.Abs(dc) > 0) {
                            queue.Enqueue(cur + new Loc(dr, dc));
                        }
                    }
                }
            }

            // 調べられていないところがあったら分割されていることが確定
            bool split = false;
            for (int row = room.Row; row <= room.EndRow; ++row) {
                for (int col = room.Col; col <= room.EndCol; ++col) {
                    if (mapData[row, col] == '.' && !used[row, col]) {
                        split = true;
                        break;
                    }
                }
                if (split) break;
            }
            return split;
        }

        /// <summary>
        /// 部屋の外周を返します
        /// </summary>
        private static Loc[] CollectWaterCandidateLocs(Room[] rooms, char[,] mapData) {
            // Builds a weighted candidate list by repeating cells. Each corner of a room's
            // rectangle is added six times, each other border cell three times and each inner cell
            // once. A 3 by 3 room therefore gives 24 corner entries, 12 border entries and 1
            // center entry before filtering, so after shuffling, edge cells are much more likely
            // to be drawn.
            var perimeter = new List<Loc>();
            foreach (var room in rooms) {
                // 周辺4マスは水深0の高さ
                for (int i = 0; i < 6; ++i) {
                    foreach ( int row in new[] { room.Row, room.EndRow}) {
                        foreach (int col in new[] { room.Col, room.EndCol }) {
                            perimeter.Add(new Loc(row, col));
                        }
                    }
                }

                // 周辺部は水深1以下の高さ
                for (int i = 0; i < 3; ++i) {
                    for (int row = room.Row + 1; row < room.EndRow; ++row) {
                        perimeter.Add(new Loc(row, room.Col));
                        perimeter.Add(new Loc(row, room.EndCol));
                    }

                    for (int col = room.Col + 1; col < room.EndCol; ++col) {
                        perimeter.Add(new Loc(room.Row, col));
                        perimeter.Add(new Loc(room.EndRow, col));
                    }
                }

                // 中心部
                for (int row = room.Row + 1; row < room.EndRow; ++row) {
                    for (int col = room.Col + 1; col < room.EndCol; ++col) {
                        perimeter.Add(new Loc(row, col));
                    }
                }
            }

            // 床以外は除く、マップの範囲外も自動的に除かれている
            // 重複する場合は考慮しない
            return perimeter.Where(e => mapData[e.Row, e.Col] == '.').ToArray();
        }

        /// <summary>
        /// Counts the cells equal to the given character across the whole grid.
        /// </summary>
        private static int CountCell(char[,] mapData, char cell) {
            var rows = mapData.GetLength(0);
            var cols = mapData.GetLength(1);

            int result = 0;
            for (int row = 0; row < rows; ++row) {
                for (int col = 0; col < cols; ++col) {
                    if (mapData[row, col] == cell) {
                        ++result;
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Tries at most three random pond indices. A pond with fewer than three cells is returned
        /// at once, while a larger pond is passed over whenever random.Next(4) is below 3, which
        /// favours small ponds. Null after three pass-overs makes the caller start a new pond.
        /// </summary>
        private static int? ChoiceWaterhole(List<List<Loc>> waterholes, RandomBase random) {
            for (int i = 0; i < 3; ++i) {
                var index = random.Next(waterholes.Count);
                if (waterholes[index].Count >= 3 && random.Next(4) < 3) continue;
                return index;
            }

            return null;
        }

        private static char[,] MakeWater(char[,] mapData, Room[] rooms, int waterRate, Loc? stairsLoc, RandomBase random) {
            // Rates outside 0..100 are clamped, and a rate of 0 returns the grid unchanged, with
            // no ponds and no path clearing.
            waterRate = Utils.Clamp(waterRate, 0, 100);
            if (waterRate <= 0) return mapData;

            // Candidates are shuffled once and then consumed with Pop.
            var candidates = CollectWaterCandidateLocs(rooms, mapData).InplaceShuffle(random).ToList();
            var rows = mapData.GetLength(0);
            var cols = mapData.GetLength(1);

            // Scratch buffer for IsSplitRoom, allocated once here and cleared inside each call.
            var isSearched = new bool[rows, cols];
            var numOfFloor = CountCell(mapData, '.');
            // Counts dry floor before any water is placed. For example, 250 '.' cells at rate 10
            // give (int)(2500 / 100.0) = 25, and 1 cell at rate 50 truncates to 0.
            var target = (int)(numOfFloor * waterRate / 100.0);

            var waterholes = new List<List<Loc>>(); // 池

            // 後は、条件を満たせば総あたり
            // でないと、どうしてもそこには到達できないマスというのが出てしまう
            for (int waterPoints = 0; waterPoints < target; ++waterPoints) {
                if (candidates.Count == 0) break; // 浸水率をあげすぎると到達できない

                // waterholeIndex equal to waterholes.Count means this trial starts a new pond.
                for (int trial = 0; trial < 3; ++trial) { // 条件を緩めながらここを通る
                    var waterholeIndex = waterholes.Count; // 新しい池
                    if (waterholes.Count > 0) {
                        // When ponds exist, a random.Next(3) result below 2 tries to grow one of
                        // them; a null from ChoiceWaterhole keeps the choice as a new pond.
                        if (random.Next(3) < 2) {
                            var index = ChoiceWaterhole(waterholes, random);
                            if (index.HasValue) waterholeIndex = index.Value;
                        }
                    }

                    var newLoc = Loc.Zero;
                    if (waterholeIndex == waterholes.Count) {
                        // 新規
                        if (candidates.Count == 0) break;
                        // The outer empty check runs once per pass, so the break just above stops
                        // trials when the list ran out during an earlier trial of the same pass.
                        newLoc = candidates.Pop();
                    } else {
                        // Growth picks a random cell of the pond, then a random dry cell among its
                        // NeighborsCross. With no dry neighbor, this trial is spent and the next
                        // one may choose differently.
                        var choice = waterholes[waterholeIndex].Choose(random);
                        var neightbors = choice.NeighborsCross().Where(e => mapData[e.Row, e.Col] == '.');
                        if (neightbors.Any()) {
                            newLoc = neightbors.ToList().Choose(random);
                        } else {
                            continue;
                        }
                    }

                    // Repeated candidates and cells that already became water fail this check.
                    if (mapData[newLoc.Row, newLoc.Col] != '.') continue; //// 部屋以外は除く
                    Assert.IsTrue(mapData[newLoc.Row, newLoc.Col] == '.');

                    // The owning room decides both the entrance exclusion and which rectangle
                    // IsSplitRoom checks.
                    var room = FindRoom(newLoc, rooms);
                    if (room.IsInnerEntrance(newLoc)) continue; // 部屋の入口は除く

                    if (stairsLoc.HasValue && newLoc == stairsLoc.Value) continue; // 下り階段のマスは除く

                    // Water is written before the split test because IsSplitRoom reads the grid;
                    // if the room splits, the cell goes back to '.' and the next trial runs.
                    mapData[newLoc.Row, newLoc.Col] = '~';

                    // 部屋の分割が発生したら撤回する
                    // 何度もチェックするのはパフォーマンスが悪い気がするが、そこまで悪くならないはず
                    // 事前の計算と合わせて総当たりするよりいいということで
                    if (IsSplitRoom(room, mapData, isSearched)) {
                        mapData[newLoc.Row, newLoc.Col] = '.'; // 撤回
                    } else {
                        // A pond list is created only once its first cell has been kept, so every
                        // pond holds at least one cell when ChoiceWaterhole or Choose picks from
                        // it.
                        if (waterholeIndex == waterholes.Count) {
                            waterholes.Add(new List<Loc>());
                        }
                        waterholes[waterholeIndex].Add(newLoc);
                        break;
                    }
                }
            }

            // Runs only after all water is placed, since it turns '~' back into '.' along routes
            // between entrances.
            foreach (var room in rooms) {
                // 部屋のショートカットパスのときだけ調整すればいいようにする
                ReplaceWaterCellByRoomCellOnShortestPath(room, mapData, random);
            }

            return mapData;
        }

        /// <summary>
        /// 他の部屋を経由せず、入口間を直接移動できるとき、部屋を除く
        /// </summary>
        private static void ReplaceWaterCellByRoomCellOnShortestPath(Room room, char[,] mapData, RandomBase random) {
            // A room with zero or one inner entrance has no pair of entrances to connect.
            if (room.InnerEntrances.Length <= 1) return;

            var rows = mapData.GetLength(0);
            var cols = mapData.GetLength(1);
            // Holds each cell's BFS distance from the current origin, where the origin itself
            // counts as 1.
            var distTable = new int[rows, cols];

            Func<Loc, bool> outOfMap = CreateOutOfMapFunc(rows, cols);

            // Eight directions, so both the search and TrackBack allow diagonal steps.
            var deltas = new[] {
                new Loc(-1, 0),
                new Loc(-1, 1),
                new Loc(0, 1),
                new Loc(1, 1),
                new Loc(1, 0),
                new Loc(1, -1),
                new Loc(0, -1),
                new Loc(-1, -1),
            };

            var innerEntrances = room.InnerEntrances;
            // Every entrance except the last serves once as origin. Each search reaches all the
            // room's entrances, so every pair is covered; with entrances A, B and C, the searches
            // from A and B cover A-B, A-C and B-C.
            for (int i = 0; i < innerEntrances.Length - 1; ++i) {
                // The shuffle below changes the direction order for each origin, which changes
                // which of several equally short paths TrackBack follows and so which water cells
                // are cleared.
                var org = innerEntrances[i];
                // ここでシャッフル
                deltas.Shuffle(random);
                
                // Reset for each origin so that distances from the previous search do not leak
                // into this one.
                distTable.Fill(Int32.MaxValue);
                var queue = new Queue<Step>();

                queue.Enqueue(new Step { loc = org, dist = 1 });
                while (queue.Count > 0) {
                    var src = queue.Dequeue();
                    var loc = src.loc;
                    if (outOfMap(loc)) continue;
                    // Only '#' and '+' block movement, so the search crosses '~' as freely as '.',
                    // and water never lengthens the route it finds.
                    if (mapData[loc.Row, loc.Col] == '#' || mapData[loc.Row, loc.Col] == '+') continue;
                    // Duplicate entries can be queued. Because the queue is FIFO and each step
                    // adds 1, a cell's first dequeue already carries its shortest distance, and
                    // later copies are skipped here.
                    if (src.dist >= distTable[loc.Row, loc.Col]) continue;

                    distTable[loc.Row, loc.Col] = src.dist;
                    // Reaching an entrance clears water along the path that led here; this
                    // includes the origin itself at distance 1, where TrackBack does nothing.
                    if (room.InnerEntrances.Any(e => e == loc)) {
                        TrackBack(src.dist, org, loc, mapData, distTable, deltas);
                    }

                    foreach (var delta in deltas) {
                        var dst = new Loc(loc.Row + delta.Row, loc.Col + delta.Col);
                        queue.Enqueue(new Step { loc = dst, dist = src.dist + 1 });
                    }
                }
            }
        }

        /// <summary>
        /// Walks from dst back to the origin, each time stepping to the first neighbor in the
        /// shuffled delta order whose distance is exactly one less. This follows one shortest path
        /// without stored parents and turns each '~' it steps onto into '.'. For a dist of 4 it
        /// visits cells at distances 3, 2 and 1, the last being the origin, and leaves dst itself
        /// unchanged.
        /// </summary>
        private static void TrackBack(int dist, Loc src, Loc dst, char[,] mapData, int[,] distTable, Loc[] deltas) {
            var rows = mapData.GetLength(0);
            var cols = mapData.GetLength(1);
            var curDist = dist;
            var curPos = dst;
            // 片道なら、距離が分かればトレースバックできる
            while (curDist > 1) {
                var prev = Loc.Zero;
                foreach (var delta in deltas) {
                    var row = curPos.Row + delta.Row;
                    var col = curPos.Col + delta.Col;
                    if (0 <= row && row < rows && 0 <= col && col < cols) {
                        // Unreached cells hold Int32.MaxValue, and adding 1 wraps to a negative
                        // number in C#'s default unchecked arithmetic, so such cells never match a
                        // positive curDist.
                        if (distTable[row, col] + 1 == curDist) {
                            prev = new Loc(row, col);
                            break;
                        }
                    }
                }
                Assert.IsFalse(prev == Loc.Zero);

                curPos = prev;
                --curDist;

                if (mapData[curPos.Row, curPos.Col] == '~') {
                    mapData[curPos.Row, curPos.Col] = '.';
                }
            }
        }

        /// <summary>
        /// Queue entry that pairs a location with its BFS distance from the origin.
        /// </summary>
        private struct Step {
            public Loc loc;
            public int dist;
        }
    }
}
