/*
 * Builds fixed, hand-laid floors: each layout method returns a text map plus lists of items, traps
 * and enemies. CreateFloor picks a layout by floor number, turns its text into a padded character
 * grid, and wraps the result as a Floor with a minimap inside a FloorBuildResult. Before choosing
 * a layout, CreateFloor copies the master tables, the random source and the identification flags
 * from the MainSystem into static fields. Every Create helper reads those fields, so the layout
 * methods only work when reached through CreateFloor. Positions written in the layouts are
 * relative to the map text, and the helpers add the margin offset so objects line up with the
 * padded grid.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using BrateVo.DotRike;
using WelneLio.Randoms;
using UnityEngine;

namespace InGame
{
    /// <summary>
    /// All calls share the static fields below, and each CreateFloor call overwrites them before
    /// any layout is built.
    /// </summary>
    public static class DebugFloorCreator
    {
        /// <summary>
        /// Rows of padding that CreateMap adds above and below the map text. It is also the row
        /// part of OffsetLoc, so changing it moves the grid and every placed object together.
        /// </summary>
        private const int MarginRow = 6;
        /// <summary>
        /// Columns of padding that CreateMap adds left and right of the map text. It is also the
        /// column part of OffsetLoc.
        /// </summary>
        private const int MarginCol = 5;

        #region Fixed data

        /// <summary>
        /// Master tables copied from sys.Masters by CreateFloor. The Create helpers search them by
        /// Id, and they stay null until the first CreateFloor call.
        /// </summary>
        private static IEnumerable<ItemMaster> _itemMasters;
        private static IEnumerable<TrapMaster> _trapMasters;
        private static IEnumerable<EnemyMaster> _enemyMasters;
        private static IEnumerable<GalleryMaster> _galleryMasters;
        private static GameSettingMasterDungeon _settingMaster;

        /// <summary>
        /// Random source taken from the MainSystem. It is handed to item creation and to
        /// MapBuilder.
        /// </summary>
        private static RandomBase _random;

        /// <summary>
        /// CreateFloor fills this by OR-ing every ItemIdentificationType value into it. Later calls
        /// OR the same values again, so the result does not change.
        /// </summary>
        private static ItemIdentificationType _dungeonItemIdentificationFlags;

        #endregion Fixed data

        #region Offset

        /// <summary>
        /// Shift from map-text coordinates to grid coordinates, (MarginRow, MarginCol) = (6, 5).
        /// For example, text cell (3, 2) becomes grid cell (9, 7).
        /// </summary>
        private static Loc OffsetLoc()
        {
            return new Loc(MarginRow, MarginCol);
        }

        #endregion Offset

        #region Creator

        /// <summary>
        /// Finds the item master with this Id and builds a field item at loc shifted by the margin.
        /// It returns null for an unknown Id, and the layouts drop those nulls. Pass text-relative
        /// locations here, not MakeLoc results, or the offset is added twice.
        /// </summary>
        private static FieldItemContentModel CreateItem(int masterId, Loc loc)
        {
            var itemMaster = _itemMasters.FirstOrDefault(x => x.Id == masterId);
            if (itemMaster == null) return null;

            var item = DungeonItemFactory.Create(itemMaster, null, _random, _dungeonItemIdentificationFlags);
            var fieldItem = new FieldItemContentModel(item, loc + OffsetLoc());
            return fieldItem;
        }

        /// <summary>
        /// Trap counterpart of CreateItem: it returns null for an unknown Id, otherwise a trap at
        /// loc shifted by the margin.
        /// </summary>
        private static FieldTrap CreateTrap(int masterId, Loc loc)
        {
            var trapMaster = _trapMasters.FirstOrDefault(x => x.Id == masterId);
            if (trapMaster == null) return null;

            var fieldTrap = FieldTrapFactory.Create(trapMaster, loc + OffsetLoc());
            return fieldTrap;
        }

        /// <summary>
        /// Enemy counterpart of CreateItem. The dungeon setting master goes to the factory together
        /// with the shifted location, and an unknown Id gives null.
        /// </summary>
        private static Enemy CreateEnemy(int masterId, Loc loc)
        {
            var enemyMaster = _enemyMasters.FirstOrDefault(x => x.Id == masterId);
            if (enemyMaster == null) return null;

            return EnemyFactory.Create(enemyMaster, loc + OffsetLoc(), _settingMaster);
        }

        /// <summary>
        /// Builds an NPC whose display name is picked from imageId. The first enemy master serves
        /// as its base, so First() throws when the enemy table is empty.
        /// </summary>
        private static Npc CreateNpc(int imageId, Loc loc)
        {
            Func<int, string> GetName = id =>
            {
                // Ids 1 to 3 each get their own name. Id 0 and every other id share the first
                // name, because case 0 and default share one label.
                switch (id)
                {
                    case 0:
                    default:
                        return "妖精(赤)";
                    case 1:
                        return "妖精(青)";
                    case 2:
                        return "妖精の女王";
                    case 3:
                        return "魔女";
                }
            };
            var enemyMaster = _enemyMasters.First();
            return NpcFactory.Create(imageId, GetName(imageId), loc + OffsetLoc(), enemyMaster,
                                      _settingMaster);
        }

        /// <summary>
        /// Grid location for the stairs and the player, which get no further offset anywhere else.
        /// For example, MakeLoc(5, 0) gives (11, 5).
        /// </summary>
        private static Loc MakeLoc(int row, int col)
        {
            return new Loc(row, col) + OffsetLoc();
        }

        /// <summary>
        /// Turns multi-line map text into a character grid padded by the margins on all sides.
        /// Every cell the text does not set is filled with '#'.
        /// </summary>
        private static char[,] CreateMap(string mapData)
        {
            // Trim strips the line breaks that open and close the verbatim map literals, so they
            // do not count as empty rows.
            var rows = mapData.Trim().SplitLines();
            // Worked example: D1_3's text has 9 rows and its longest row has 32 characters. That
            // gives 9 + 12 = 21 rows and 32 + 10 = 42 columns.
            var rowCount = rows.Length + MarginRow * 2;
            // Width follows the longest row, so a shorter row leaves '#' cells at its right end.
            var colCount = rows.Select(s => s.Length).Max() + MarginCol * 2;
            var map = Utils.CreateArray2D(rowCount, colCount, '#');
            for (var i = 0; i < rows.Length; i++)
            {
                var row = i + MarginRow;
                for (var j = 0; j < rows[i].Length; j++)
                {
                    // Spaces leave the '#' fill in place, which lets layouts such as the
                    // expedition map indent rows with spaces.
                    if (rows[i][j] == ' ') continue;
                    // Text cell (i, j) lands at (i + 6, j + 5), the same shift that OffsetLoc
                    // applies to objects.
                    var col = j + MarginCol;
                    map[row, col] = rows[i][j];
                }
            }

            return map;
        }

        #endregion Creator

        #region Create floor

        /// <summary>
        /// Refreshes the static state from sys, restores the player's HP, picks a layout by
        /// floorNumber, then builds the map and returns it together with the layout's spawn lists.
        /// </summary>
        public static FloorBuildResult CreateFloor(int floorNumber, Player player, int? mapChipId, MainSystem sys)
        {
            // These assignments must run before GetFloorData, because every layout method calls
            // Create helpers that read these fields.
            _itemMasters = sys.Masters.Items;
            _trapMasters = sys.Masters.Traps;
            _enemyMasters = sys.Masters.Enemys;
            _galleryMasters = sys.Masters.Gallerys;
            _settingMaster = sys.Masters.DungeonSettingMaster;
            _random = sys.Random;

            // Combines all flag values, so every created item carries every identification type.
            foreach (ItemIdentificationType e in Enum.GetValues(typeof(ItemIdentificationType)))
            {
                _dungeonItemIdentificationFlags |= e;
            }

            // The player's HP is set to MaxHp each time one of these floors is built.
            player.UpdateHp(player.MaxHp);

            // Specific negative codes select the layouts. Any other value, including 0, positive
            // numbers and unlisted negatives such as -6 or -7, falls to D1_3. Only -100 uses
            // mapChipId.
            Func<int, Data> GetFloorData = num =>
            {
                switch (num)
                {
                    case -1: return D1_4();
                    case -2: return D1_5();
                    case -3: return D1_6();
                    case -4: return D1_7();
                    case -5: return D1_M5();
                    case -8: return D1_8();
                    case -9: return D1_9();
                    case -10: return D1_10();
                    case -100: return GetExpeditionFloorData(mapChipId);
                    case -200: return GetOpeningFloorData();
                    case -300: return GetEndingFloorData();
                    default: return D1_3();
                }
            };
            // Layout methods run here, after the static fields above are set.
            var floorData = GetFloorData(floorNumber);

            // The padded grid, the stairs location (already in grid coordinates) and the random
            // source go to MapBuilder.
            var mapData = MapBuilder.BuildFixedFromDebugFloor(CreateMap(floorData.Map), floorData.StairsLoc, _random);
            // Lighting is always on, both for the Map and for the Minimap built from it.
            var hasLighting = true;
            // The layout's MapChipId is passed to Map here.
            var map = new Map(mapData, hasLighting, floorData.MapChipId, true);
            var minimap = new Minimap(map, mapData, hasLighting);

            // Spawn lists are copied into arrays, and no tips are placed on these floors.
            return new FloorBuildResult(new Floor(map, minimap), floorData.PlayerLoc, floorData.Enemies.ToArray(), floorData.FieldItems.ToArray(), floorData.FieldTraps.ToArray(), Enumerable.Empty<FieldTips>().ToArray());
        }

        /// <summary>
        /// Bundle returned by every layout method. It holds the map text, the chip id, and the
        /// stairs and player locations already in grid coordinates. It also holds spawn lists whose
        /// positions the Create helpers have already offset. Setters are private, but the lists
        /// themselves can still be changed.
        /// </summary>
        private class Data
        {
            public Data(string map, int mapChipId, Loc stairsLoc, Loc playerLoc, List<FieldItemContentModel> fieldItems,
                        List<FieldTrap> fieldTraps, List<Enemy> enemies)
            {
                this.Map = map;
                this.MapChipId = mapChipId;
                this.StairsLoc = stairsLoc;
                this.PlayerLoc = playerLoc;
                this.FieldItems = fieldItems;
                this.FieldTraps = fieldTraps;
                this.Enemies = enemies;
            }

            public string Map { get; private set; }
            public int MapChipId { get; private set; }
            public Loc StairsLoc { get; private set; }
            public Loc PlayerLoc { get; private set; }
            public List<FieldItemContentModel> FieldItems { get; private set; }
            public List<FieldTrap> FieldTraps { get; private set; }
            public List<Enemy> Enemies { get; private set; }
        }

        #region 1F

        #region Dungeon

        /// <summary>
        /// Default layout: an open field with a row of traps, a block of items, and two copies of
        /// each enemy id 1 to 18 plus a single id 19. All enemies are put on Attention status.
        /// </summary>
        private static Data D1_3()
        {
            // Grid (11, 5), at the left edge of the sixth text row.
            var stairsLoc = MakeLoc(5, 0);
            var playerLoc = MakeLoc(3, 2);

            // Ids with no master give nulls in this list; the next step removes them.
            var fieldItems = new List<FieldItemContentModel>()
            {
 
                CreateItem(507, new Loc(0, 2)),
                CreateItem(700, new Loc(3, 3)),
                CreateItem(701, new Loc(3, 4)),
                CreateItem(702, new Loc(3, 5)),

                CreateItem(601, new Loc(4, 5)),
                CreateItem(601, new Loc(5, 5)),
                CreateItem(601, new Loc(6, 5)),

                CreateItem(100, new Loc(1, 12)),
                CreateItem(101, new Loc(1, 13)),
                CreateItem(200, new Loc(1, 14)),
                CreateItem(201, new Loc(1, 15)),
                CreateItem(300, new Loc(1, 16)),
                CreateItem(301, new Loc(1, 17)),
                CreateItem(400, new Loc(1, 18)),
                CreateItem(401, new Loc(1, 19)),
                CreateItem(500, new Loc(2, 12)),
                CreateItem(501, new Loc(2, 13)),
                CreateItem(600, new Loc(2, 14)),
                CreateItem(601, new Loc(2, 15)),
                CreateItem(700, new Loc(2, 16)),
                CreateItem(701, new Loc(2, 17)),
                CreateItem(800, new Loc(2, 18)),
                CreateItem(800, new Loc(2, 19)),
                CreateItem(900, new Loc(2, 20)),
                CreateItem(900, new Loc(1, 20)),

                CreateItem(904, new Loc(3, 20)),
                CreateItem(905, new Loc(4, 20)),
 
                CreateItem(514, new Loc(1, 21)),
            };
            // Filtered copy that is passed to Data instead of the raw list.
            var _fieldItems = fieldItems.Where(e => e != null).ToList();

            // Trap ids 100 to 111 sit in text row 0, one per column from 12 to 23.
            var fieldTraps = new List<FieldTrap>()
            {
                CreateTrap(100, new Loc(0, 12)),
                CreateTrap(101, new Loc(0, 13)),
                CreateTrap(102, new Loc(0, 14)),
                CreateTrap(103, new Loc(0, 15)),
                CreateTrap(104, new Loc(0, 16)),
                CreateTrap(105, new Loc(0, 17)),
                CreateTrap(106, new Loc(0, 18)),
                CreateTrap(107, new Loc(0, 19)),
                CreateTrap(108, new Loc(0, 20)),
                CreateTrap(109, new Loc(0, 21)),
                CreateTrap(110, new Loc(0, 22)),
                CreateTrap(111, new Loc(0, 23)),
            };
            var _fieldTraps = fieldTraps.Where(e => e != null).ToList();

            var enemies = new List<Enemy>();
            // Packs enemy ids in pairs: masterId = loop*4 + i + 1, row = loop*2, and columns i*3
            // and i*3+1, with a spare column after each pair. For example, loop 1 and i 1 give id
            // 6 at (2, 3) and (2, 4).
            for (var loop = 0; loop < 5; loop++)
            {
                for (var i = 0; i < 4; i++)
                {
                    var masterId = loop * 4 + i + 1;
                    // In loop 4, i = 2 would give id 19. The break ends that row after ids 17 and
                    // 18, so the grid holds ids 1 to 18.
                    if (masterId > 18) break;
                    var row = loop * 2;
                    var col = i * 3;
                    enemies.Add(CreateEnemy(masterId, new Loc(row, col)));
                    enemies.Add(CreateEnemy(masterId, new Loc(row, col + 1)));
                }
            }

            // Id 19 is placed once at (7, 5), outside the paired grid.
            enemies.Add(CreateEnemy(19, new Loc(7, 5)));
            // Nulls are removed before the status loop, so a missing master id never reaches
            // ApplyStatus.
            enemies = enemies.Where(e => e != null).ToList();
            foreach (var enemy in enemies)
            {
                // Every remaining enemy gets Attention, including id 19.
                enemy.ApplyStatus(StatusType.Attention);
            }

            // Nine rows, each 32 characters wide. The placements above use text coordinates inside
            // this block.
            var map = @"
................................
..........................~~~~~.
.....................~~...~...~.
.....................~~...~...~.
..........................~~~~~.
................................
...............................~
..................~.~~.........~
.................~.~~~.....~~~~~
";
            return new Data(map, 3, stairsLoc, playerLoc, _fieldItems, _fieldTraps, enemies);
        }

        /// <summary>
        /// Small 12 x 10 room. The stairs are at the top, the player is at (5, 5), and enemies 19,
        /// 2 and 17 stand between them. Items are laid out in text rows 6 to 8, below the player.
        /// </summary>
        private static Data D1_4()
        {
            var stairsLoc = MakeLoc(0, 5);
            var playerLoc = MakeLoc(5, 5);

            var fieldItems = new List<FieldItemContentModel>()
            {
                CreateItem(300, new Loc(7, 5)),
 
                CreateItem(501, new Loc(7, 4)),
                CreateItem(503, new Loc(7, 3)),
                CreateItem(503, new Loc(7, 6)),
                CreateItem(509, new Loc(8, 6)),
                CreateItem(700, new Loc(8, 5)),
                CreateItem(703, new Loc(8, 4)),
                CreateItem(704, new Loc(8, 7)),
                CreateItem(607, new Loc(6, 5)),
                CreateItem(607, new Loc(6, 6)),
                CreateItem(607, new Loc(6, 7)),
            };
            var _fieldItems = fieldItems.Where(e => e != null).ToList();

            // This empty trap list is passed on as is, without null filtering.
            var fieldTraps = new List<FieldTrap>()
            {
            };

            var enemies = new List<Enemy>
            {
                CreateEnemy(19, new Loc(1, 5)),
                CreateEnemy(2, new Loc(3, 4)),
                CreateEnemy(17, new Loc(3, 7)),
            };
            enemies = enemies.Where(e => e != null).ToList();

            var map = @"
**........**
*..........*
............
............
..**....**..
..**....**..
............
............
*..........*
**........**
";
            return new Data(map, 3, stairsLoc, playerLoc, _fieldItems, fieldTraps, enemies);
        }

        /// <summary>
        /// A 21 x 13 room with one enemy of id 20 near the stairs and six items just below the
        /// player.
        /// </summary>
        private static Data D1_5()
        {
            var stairsLoc = MakeLoc(0, 5);
            var playerLoc = MakeLoc(6, 5);

            var fieldItems = new List<FieldItemContentModel>()
            {
                CreateItem(501, new Loc(7, 5)),
                CreateItem(501, new Loc(7, 4)),
                CreateItem(501, new Loc(7, 3)),
                CreateItem(503, new Loc(7, 6)),
                CreateItem(700, new Loc(8, 5)),
                CreateItem(701, new Loc(8, 4)),
            };
            var _fieldItems = fieldItems.Where(e => e != null).ToList();

            var fieldTraps = new List<FieldTrap>()
            {
            };

            var enemies = new List<Enemy>();
            enemies.Add(CreateEnemy(20, new Loc(1, 5)));
            enemies = enemies.Where(e => e != null).ToList();

            var map = @"
**.................**
*...................*
.....................
.....................
.....................
.....................
.....................
.....................
.....................
.....................
.....................
*...................*
**.................**
";
            return new Data(map, 3, stairsLoc, playerLoc, _fieldItems, fieldTraps, enemies);
        }

        /// <summary>
        /// Four NPCs with image ids 0 to 3 stand side by side in text row 3, flanked by six
        /// enemies. The NPCs are stored in the enemies list.
        /// </summary>
        private static Data D1_6()
        {
            var stairsLoc = MakeLoc(0, 5);
            var playerLoc = MakeLoc(6, 5);

            var fieldItems = new List<FieldItemContentModel>()
            {

            };
            var _fieldItems = fieldItems.Where(e => e != null).ToList();

            var fieldTraps = new List<FieldTrap>()
            {
            };

            var enemies = new List<Enemy>
            {
                CreateNpc(0, new Loc(3, 5)),
                CreateNpc(1, new Loc(3, 6)),
                CreateNpc(2, new Loc(3, 7)),
                CreateNpc(3, new Loc(3, 4)),

                CreateEnemy(1, new Loc(2, 3)),
                CreateEnemy(2, new Loc(4, 3)),

                CreateEnemy(10, new Loc(2, 8)),
                CreateEnemy(14, new Loc(4, 8)),

                CreateEnemy(8, new Loc(6, 3)),
                CreateEnemy(18, new Loc(6, 8)),
            };
            enemies = enemies.Where(e => e != null).ToList();
            // Npc instances are skipped, so only regular enemies become Passive.
            foreach (var enemy in enemies.Where(e => !(e is Npc)))
            {
                enemy.ApplyStatus(StatusType.Passive);
            }

            var map = @"
**.................**
*...................*
.....................
.....................
.....................
.....................
.....................
.....................
.....................
.....................
.....................
*...................*
**.................**
";
            // Uses map chip 0, unlike the chip 3 used by D1_3 to D1_5.
            return new Data(map, 0, stairsLoc, playerLoc, _fieldItems, fieldTraps, enemies);
        }

        /// <summary>
        /// Open 21 x 13 field with three items, two id-104 traps at (4, 5) and (5, 5), five passive
        /// enemies and one more enemy added afterwards.
        /// </summary>
        private static Data D1_7()
        {
            var stairsLoc = MakeLoc(0, 5);
            var playerLoc = MakeLoc(6, 5);

            var fieldItems = new List<FieldItemContentModel>()
            {
            };
            // Items are appended one by one after the list is built, and this list is passed on
            // without null filtering.
            fieldItems.Add(CreateItem(503, new Loc(4, 7)));
            fieldItems.Add(CreateItem(503, new Loc(5, 8)));
            fieldItems.Add(CreateItem(503, new Loc(5, 4)));

            var fieldTraps = new List<FieldTrap>()
            {
            };
            fieldTraps.Add(CreateTrap(104, new Loc(4, 5)));
            fieldTraps.Add(CreateTrap(104, new Loc(5, 5)));

            var enemies = new List<Enemy>
            {
                CreateEnemy(16, new Loc(4, 6)),
                CreateEnemy(16, new Loc(5, 7)),
                CreateEnemy(16, new Loc(3, 5)),
                CreateEnemy(1, new Loc(3, 6)),
                CreateEnemy(8, new Loc(6, 7)),
            };
            enemies = enemies.Where(e => e != null).ToList();
            foreach (var enemy in enemies.Where(e => !(e is Npc)))
            {
                enemy.ApplyStatus(StatusType.Passive);
            }
            // Added after the Passive loop, so this id-2 enemy keeps whatever status the factory
            // gave it.
            enemies.Add(CreateEnemy(2, new Loc(9, 4)));

            var map = @"
.....................
.....................
.....................
.....................
.....................
.....................
.....................
.....................
.....................
.....................
.....................
.....................
.....................
";
            return new Data(map, 0, stairsLoc, playerLoc, fieldItems, fieldTraps, enemies);
        }

        /// <summary>
        /// Sixteen copies of enemy id 1 in the top-left corner of an open field. The player is at
        /// (6, 14) and one id-105 trap is at (6, 17).
        /// </summary>
        private static Data D1_M5()
        {
            var stairsLoc = MakeLoc(0, 5);
            var playerLoc = MakeLoc(6, 14);

            var fieldItems = new List<FieldItemContentModel>()
            {
                CreateItem(503, new Loc(4, 7)),
                CreateItem(503, new Loc(5, 8)),
                CreateItem(503, new Loc(5, 4)),
            };

            var fieldTraps = new List<FieldTrap>()
            {
                CreateTrap(105, new Loc(6, 17))
            };

            var enemies = new List<Enemy>();
            var count = 0;
            // Fills the grid row by row: all 10 columns of row 0, then columns 0 to 5 of row 1.
            // The inner break at 16 and the outer count < 16 test together stop both loops.
            for (var j = 0; j < 10 && count < 16; j++)
            {
                for (var i = 0; i < 10; i++)
                {
                    enemies.Add(CreateEnemy(01, new Loc(j, i)));
                    count++;
                    if (count == 16)
                    {
                        break;
                    }
                }
            }

            enemies = enemies.Where(e => e != null).ToList();
            foreach (var enemy in enemies.Where(e => !(e is Npc)))
            {
                enemy.ApplyStatus(StatusType.Passive);
            }
            var map = @"
.....................
.....................
.....................
.....................
.....................
.....................
.....................
.....................
.....................
.....................
.....................
.....................
.....................
";
            return new Data(map, 0, stairsLoc, playerLoc, fieldItems, fieldTraps, enemies);
        }

        /// <summary>
        /// Same room and items as D1_4, but with enemies 27 and 2 and the player at (3, 5).
        /// </summary>
        private static Data D1_8()
        {
            var stairsLoc = MakeLoc(0, 5);
            var playerLoc = MakeLoc(3, 5);

            var fieldItems = new List<FieldItemContentModel>
            {
                CreateItem(300, new Loc(7, 5)),

                CreateItem(501, new Loc(7, 4)),
                CreateItem(503, new Loc(7, 3)),
                CreateItem(503, new Loc(7, 6)),
                CreateItem(509, new Loc(8, 6)),
                CreateItem(700, new Loc(8, 5)),
                CreateItem(703, new Loc(8, 4)),
                CreateItem(704, new Loc(8, 7)),
                CreateItem(607, new Loc(6, 5)),
                CreateItem(607, new Loc(6, 6)),
                CreateItem(607, new Loc(6, 7)),
            };
            var _fieldItems = fieldItems.Where(e => e != null).ToList();

            var fieldTraps = new List<FieldTrap>()
            {
            };

            var enemies = new List<Enemy>
            {
                CreateEnemy(27, new Loc(1, 5)),
                CreateEnemy(2, new Loc(3, 4)),
            };
            enemies = enemies.Where(e => e != null).ToList();

            var map = @"
**........**
*..........*
............
............
..**....**..
..**....**..
............
............
*..........*
**........**
";
            return new Data(map, 3, stairsLoc, playerLoc, _fieldItems, fieldTraps, enemies);
        }

        /// <summary>
        /// Same room as D1_4, empty except for enemy 61 at (1, 5). It uses map chip 1.
        /// </summary>
        private static Data D1_9()
        {
            var stairsLoc = MakeLoc(0, 5);
            var playerLoc = MakeLoc(4, 5);

            var fieldItems = new List<FieldItemContentModel>
            {
            };

            var fieldTraps = new List<FieldTrap>
            {
            };

            var enemies = new List<Enemy>
            {
                CreateEnemy(61, new Loc(1, 5)),
            };
            enemies = enemies.Where(e => e != null).ToList();

            var map = @"
**........**
*..........*
............
............
..**....**..
..**....**..
............
............
*..........*
**........**
";
            return new Data(map, 1, stairsLoc, playerLoc, fieldItems, fieldTraps, enemies);
        }

        #endregion Dungeon

        #region Coverage maps

        /// <summary>
        /// Catalogue floor on one 45 x 25 field. It lays out every item master except expedition
        /// tickets, every trap with an Id below 150, and every regular enemy listed in the gallery,
        /// each group in its own grid.
        /// </summary>
        private static Data D1_10()
        {
            var stairsLoc = MakeLoc(0, 0);
            // The player starts at grid (23, 23), below the enemy and trap blocks and left of the
            // item columns.
            var playerLoc = MakeLoc(17, 18);

            // アイテム.
            var fieldItems = new List<FieldItemContentModel>();
            var row = 0;
            // Items are sorted by Id and grouped by hundreds (Id / 100). Each group fills rows
            // starting at text (5, 24), one item per column in Id order.
            foreach (var itemMasters in _itemMasters.Where(e => e.Type != ItemCategoryType.ExpeditionTicket).OrderBy(e => e.Id).GroupBy(e => e.Id / 100))
            {
                var loop = 1;
                // Converts the group key back to hundreds. Groups 500, 600 and 700 are laid three
                // times on consecutive rows; every other group, including keys outside 100 to 900,
                // is laid once. A group laid three times from row r fills rows r to r + 2, and the
                // next group starts at r + 3.
                switch (itemMasters.First().Id / 100 * 100)
                {
                    case 100: case 200: case 300: case 400:
                        loop = 1;
                        break;
                    case 500: case 600: case 700:
                        loop = 3;
                        break;
                    case 800: case 900:
                        loop = 1;
                        break;
                }
                for (var k = 0; k < loop; k++)
                {
                    int col = 0;
                    foreach (var itemMaster in itemMasters)
                    {
                        fieldItems.Add(CreateItem(itemMaster.Id, new Loc(row + 5, col + 24)));
                        col++;
                    }
                    row++;
                }
            }

            // 罠.
            var fieldTraps = new List<FieldTrap>();
            // Traps start at text row 17, column 0.
            var trapRow = 17;
            var trapCol = 0;
            var trapCount = 0;
            foreach (var trapMaster in _trapMasters.Where(e => e.Id < 150).OrderBy(e => e.Id))
            {
                // Three copies of each trap sit side by side, followed by one empty column.
                for (int i = 0; i < 3; i++)
                {
                    var fieldTrap = CreateTrap(trapMaster.Id, new Loc(trapRow, trapCol));
                    // Each copy is marked through OnDiscovered(false), and spike and pit traps
                    // also get PlayOff.
                    fieldTrap.OnDiscovered(false);
                    if (fieldTrap.IsSpike || fieldTrap.IsPit)
                    {
                        fieldTrap.PlayOff();
                    }
                    fieldTraps.Add(fieldTrap);
                    trapCol++;
                }
                trapCol++;
                trapCount++;
                // After every fourth trap the row moves down two and the column resets. Four traps
                // use 16 columns, so the fifth trap starts at (19, 0).
                if (trapCount > 0 && trapCount % 4 == 0)
                {
                    trapRow += 2;
                    trapCol = 0;
                }
            }

            // Gallery entries of type GalleryMasterEnemy decide which enemies appear.
            var galleryEnemies = _galleryMasters.OfType<GalleryMasterEnemy>();
            var enemies = new List<Enemy>();
            var toggle = 1;
            var col2 = 0;
            var count2 = 0;
            // Bosses and quad enemies are excluded. The rest are sorted by Id and kept only if a
            // gallery enemy entry names their Id.
            foreach (var enemyMaster in _enemyMasters.Where(e => !e.IsBoss && !e.IsQuad).OrderBy(e => e.Id))
            {
                if (!galleryEnemies.Any(x => x.EnemyMasterId == enemyMaster.Id))
                {
                    continue;
                }
                // Two copies per enemy plus a gap column, starting on row 1. Eight enemies fill 24
                // columns before the row moves down two, so the ninth enemy starts at (3, 0).
                for (int i = 0; i < 2; i++)
                {
                    enemies.Add(CreateEnemy(enemyMaster.Id, new Loc(toggle, col2)));
                    col2++;
                }
                count2++;
                col2++;
                if (count2 > 0 && count2 % 8 == 0)
                {
                    toggle += 2;
                    col2 = 0;
                }
            }
            // Nulls are removed before Passive is applied to every enemy that is not an Npc.
            enemies = enemies.Where(e => e != null).ToList();
            foreach (var enemy in enemies.Where(e => !(e is Npc)))
            {
                enemy.ApplyStatus(StatusType.Passive);
            }

            var map = @"
.............................................
.............................................
.............................................
.............................................
.............................................
.............................................
.............................................
.............................................
.............................................
.............................................
.............................................
.............................................
.............................................
.............................................
.............................................
.............................................
.............................................
.............................................
.............................................
.............................................
.............................................
.............................................
.............................................
.............................................
.............................................
";
            return new Data(map, 0, stairsLoc, playerLoc, fieldItems, fieldTraps, enemies);
        }

        /// <summary>
        /// Floor with no objects. The map chip comes from the caller, or is 0 when mapChipId is
        /// null.
        /// </summary>
        private static Data GetExpeditionFloorData(int? mapChipId)
        {
            var stairsLoc = MakeLoc(0, 5);
            var playerLoc = MakeLoc(13, 5);

            var fieldItems = new List<FieldItemContentModel>
            {
            };

            var fieldTraps = new List<FieldTrap>
            {
            };

            var enemies = new List<Enemy>
            {
            };

            // Rows indented with spaces keep '#' in those cells, and the grid width follows the
            // longest row.
            var map = @"
.~~~.......
.~~........
........~~~
........~..
.......~~..
...........
    ~+
     +
     +~~~~~~
     +~~~~~~
     +    ~~
     +
   .....
   ~..~~~~~~
   ~~.~.
      ~
      ~
      ~~~~~~
";
            return new Data(map, mapChipId ?? 0, stairsLoc, playerLoc, fieldItems, fieldTraps, enemies);
        }

        /// <summary>
        /// An empty 18 x 15 field with the player at text (10, 9), which is grid (16, 14).
        /// </summary>
        private static Data GetOpeningFloorData()
        {
            var stairsLoc = MakeLoc(0, 0);
            var playerLoc = MakeLoc(10, 9);

            var fieldItems = new List<FieldItemContentModel>
            {
            };

            var fieldTraps = new List<FieldTrap>
            {
            };

            var enemies = new List<Enemy>
            {
            };

            var map = @"
..................
..................
..................
..................
..................
..................
..................
..................
..................
..................
..................
..................
..................
..................
..................
";
            return new Data(map, 0, stairsLoc, playerLoc, fieldItems, fieldTraps, enemies);
        }

        /// <summary>
        /// Fourteen enemies with ids 1 to 14 stand in two rows of seven above the player. Ids 1 to
        /// 7 are on text row 5 and ids 8 to 14 on row 4, both in columns 6 to 12.
        /// </summary>
        private static Data GetEndingFloorData()
        {
            var stairsLoc = MakeLoc(0, 0);
            var playerLoc = MakeLoc(6, 9);

            var fieldItems = new List<FieldItemContentModel>
            {
            };

            var fieldTraps = new List<FieldTrap>
            {
            };

            var enemies = new List<Enemy>
            {
                CreateEnemy(1, new Loc(5, 6)),
                CreateEnemy(2, new Loc(5, 7)),
                CreateEnemy(3, new Loc(5, 8)),
                CreateEnemy(4, new Loc(5, 9)),
                CreateEnemy(5, new Loc(5, 10)),
                CreateEnemy(6, new Loc(5, 11)),
                CreateEnemy(7, new Loc(5, 12)),
                CreateEnemy(8, new Loc(4, 6)),
                CreateEnemy(9, new Loc(4, 7)),
                CreateEnemy(10, new Loc(4, 8)),
                CreateEnemy(11, new Loc(4, 9)),
                CreateEnemy(12, new Loc(4, 10)),
                CreateEnemy(13, new Loc(4, 11)),
                CreateEnemy(14, new Loc(4, 12)),
            };
            // Nulls are removed so that an enemy id with no master does not reach the result.
            enemies = enemies.Where(e => e != null).ToList();

            var map = @"
  ******************************
  ******************************
  ..............................
  ..............................
  ..............................
  ..............................
  ..............................
  ..............................
  ..............................
  ..............................
  ..............................
  ..............................
  ..............................
";
            return new Data(map, 0, stairsLoc, playerLoc, fieldItems, fieldTraps, enemies);
        }

        #endregion Coverage maps

        #endregion 1F

        #endregion Create floor
    }
}
