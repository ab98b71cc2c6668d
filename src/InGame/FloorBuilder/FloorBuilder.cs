/*
 * Builds a dungeon floor for a MainSystem. Floors numbered zero or below go to DebugFloorCreator.
 * Other floors are either read from a fixed-floor master or generated as a seeded random map, then
 * given a player start, an optional enemy house, and weighted random enemies, items and traps. The
 * map layout depends only on the dungeon's generation seed (plus the floor number for random
 * floors), so Restore can rebuild the same layout later and replay saved minimap data onto it.
 * Placement of creatures and objects draws from sys.Random instead. Build and Restore both read
 * _setting, which the constructor fills only when FloorNumber is above zero.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using WelneLio.Randoms;
using BrateVo.DotRike;
using UnityEngine;

namespace InGame.FloorBuilder
{
    public class FloorBuilder
    {
        private Dungeon _dungeon;
        private PopupEnemyManager _popupEnemyManager;
        private MasterGetter _masterGetter;
        private FloorItemCreator _itemCreator;
        private FloorTrapCreator _trapCreator;
        private FloorTipsCreator _tipsCreator;
        /// <summary>
        /// Stays null for floor numbers zero or below; only the tutorial branch of Build runs then,
        /// so every other member that reads it needs a positive floor number.
        /// </summary>
        private FloorSetting _setting;

        public FloorBuilder(Dungeon dungeon, PopupEnemyManager popupEnemyManager, MasterGetter safeMasterGetter, RandomBase random)
        {
            _dungeon = dungeon;
            _popupEnemyManager = popupEnemyManager;
            _masterGetter = safeMasterGetter;
            _itemCreator = new FloorItemCreator(_masterGetter, dungeon);
            _trapCreator = new FloorTrapCreator(_masterGetter);
            _tipsCreator = new FloorTipsCreator(_masterGetter);

            // The floor setting master is looked up only for positive floor numbers, keyed by the
            // dungeon's FloorId.
            if (dungeon.FloorNumber > 0)
            {
                _setting = new FloorSetting(_masterGetter.GetFloorSettingMasterOrDefault(dungeon.FloorId));
            }
        }

        /// <summary>
        /// Rolls the dungeon's curse probability for the item's category in permyriad (parts per
        /// ten thousand, so 2500 means a 25% chance) and curses the item in place when the roll
        /// fires. The return value reports whether it did.
        /// </summary>
        private bool CurseFieldItemWithProbability(FieldItemContentModel fieldItem, RandomBase random)
        {
            if (Utils.IsFirePermyriad(_dungeon.CurseProbability(fieldItem.Item.Type), random))
            {
                fieldItem.Curse();
                return true;
            }
            return false;
        }

        /// <summary>
        /// Floor numbers zero or below bypass _setting entirely and are handed to
        /// DebugFloorCreator; everything else goes through BuildInternal.
        /// </summary>
        public FloorBuildResult Build(MainSystem sys)
        {
            // チュートリアル
            if (_dungeon.FloorNumber <= 0)
            {
                return DebugFloorCreator.CreateFloor(_dungeon.FloorNumber, sys.Player, null, sys);
            }

            return BuildInternal(_dungeon, _popupEnemyManager, sys);
        }

        /// <summary>
        /// Rebuilds only the map and minimap of an already built floor by reusing the same seeds:
        /// FloorGenerationRandomSeed for fixed floors, and that seed plus FloorNumber for random
        /// ones. These formulas must match BuildFixed and BuildInternal, or a restored floor's
        /// layout will differ from the one the saved minimap data was recorded on. Enemies, items
        /// and traps are not recreated here.
        /// </summary>
        public Floor Restore(int[] minimapInterruptionData, MainSystem sys)
        {
            Assert.IsTrue(_dungeon.FloorNumber > 0);

            if (_setting.IsFixedFloor)
            {
                var reader = new FixedFloorReader(_setting.FixedFloorMaster);
                // The fixed player start in Item2 is not needed for a restore, so only the map
                // data is kept.
                var fixedMap = CreateFixedMap(reader, _dungeon.FloorGenerationRandomSeed);
                var mapData = fixedMap.Item1;
                var map = new Map(mapData, _setting.IsSpotlight, _setting.MapChipId, _dungeon.IsBottomFloor);
                var minimap = new Minimap(map, map.MapData, map.IsSpotlight);
                minimap.Restore(map.MapData, minimapInterruptionData);
                return new Floor(map, minimap);
            }
            else
            {
                var map = new Map(CreateRandomMap(_dungeon.FloorGenerationRandomSeed + _dungeon.FloorNumber), _setting.IsSpotlight, _setting.MapChipId, _dungeon.IsBottomFloor);
                var minimap = new Minimap(map, map.MapData, _setting.IsSpotlight);
                minimap.Restore(map.MapData, minimapInterruptionData);
                return new Floor(map, minimap);
            }
        }

        /// <summary>
        /// Picks a start cell by trying up to 200 random rooms and cells. It rejects the stairs
        /// cell and, on floor 1 or the bottom floor when there are several rooms, any cell in the
        /// stairs' room. If every try fails, it scans the rooms in order instead; with no usable
        /// cell it asserts and returns the default Loc.
        /// </summary>
        private Loc RandomPlayerPlaceLoc(int floorNumber, Map map, bool isBottomFloor, RandomBase random)
        {
            var roomCount = map.Rooms.Length;
            for (int _ = 0; _ < 200; _++)
            {
                var room = map.Rooms.Choose(random);
                var loc = room.RandomRoomCellLoc(random);

                if (loc == map.StairsLoc)
                {
                    continue;
                }
                // 部屋が２つ以上あったら初期位置が階段と同じ部屋にならないように
                if ((floorNumber == 1 || isBottomFloor) && roomCount > 1 && map.IsSameRoom(loc, map.StairsLoc))
                {
                    continue;
                }
                
                return loc;
            }

            // The fallback scan keeps only the stairs, wall and water checks and drops the
            // same-room-as-stairs rule, so a floor whose only open cells share the stairs' room
            // still gets a start.
            foreach (var room in map.Rooms)
            {
                foreach (var loc in room.Range(false))
                {
                    if (loc == map.StairsLoc)
                    {
                        continue;
                    }
                    if (map.IsWallCell(loc) || map.IsWaterCell(loc))
                    {
                        continue;
                    }
                    return loc;
                }
            }
            Assert.Fail("プレイヤーを配置できません");
            return default(Loc);
        }

        /// <summary>
        /// Produces the layout from seed alone. A System.Random drives both the room count and
        /// generation, the generated map is trimmed and re-padded with margins of 4, and MapBuilder
        /// adds water using a XorshiftRandom on the same seed. The same seed and setting therefore
        /// give the same MapData, which Restore depends on.
        /// </summary>
        private MapData CreateRandomMap(int seed)
        {
            // Called with the generator's own System.Random before generation, so the room-count
            // draw is part of the seeded sequence.
            Func<System.Random, MapGenerator.RandomMapParams> paramGenerator = (rand) =>
            {
                var scale = new MapGenerator.Size(_setting.FloorColSize, _setting.FloorRowSize);
                var param = new MapGenerator.RandomMapParams()
                {
                    Scale = scale,
                    NumberOfRooms = _setting.RandomFloorRoomCount(rand),
                    DiggingRate = _setting.DiggingRate,
                };
                return param;
            };

            var systemRandom = new System.Random(seed);
            var generator = new MapGenerator.RandomMapGenerator();

            var randomMap = generator.GenerateRandomMap(paramGenerator(systemRandom), systemRandom);

            var horizontalMargin = 4;
            var verticalMargin = 4;
            var trimmedMap = Utils.TrimMargin(randomMap).Item1; // 事前に端は空いているため、トリム
            var resizedMap = Utils.WithMargin(trimmedMap, horizontalMargin, verticalMargin);
            var mapData = MapBuilder.Build(resizedMap, null, _setting.WaterRate, new XorshiftRandom((uint)seed));
            return mapData;
        }

        /// <summary>
        /// Reads the fixed layout and builds MapData with a XorshiftRandom seeded from seed. It
        /// returns the map together with the fixed player start, which is nullable and may be
        /// absent from the data.
        /// </summary>
        private Tuple<MapData, Loc?> CreateFixedMap(FixedFloorReader fixedFloorReader, int seed)
        {
            var data = fixedFloorReader.ReadMapData();

            var random = new XorshiftRandom((uint)seed);
            var mapData = MapBuilder.BuildFixed(data.Map, data.StairsLoc, random);

            return Tuple.Create(mapData, data.PlayerLoc);
        }

        /// <summary>
        /// Samples itemCount item master ids, weighting each candidate master by its Probability.
        /// When rings are identified, the ring filter below runs first; if no masters remain, the
        /// result is empty instead of sampling.
        /// </summary>
        private int[] PickUpItemMasterIds(int itemCount, int floorId, RandomBase random)
        {
            var itemMasters = _masterGetter.CollectFloorItemMasters(floorId, _dungeon.IsExcludeDungeonEscapeItemInFloorPlacement);
            // 識別済み指輪(反射・縮小)はフロアに落ちていると効果判別できてしまうため、一切配置しない
            if (_dungeon.ItemIdentificationFlags.IsIdentified(ItemCategoryType.Ring))
            {
                itemMasters = itemMasters.Where(m =>
                {
                    if (m.ItemMaster.Type == ItemCategoryType.Ring)
                    {
                        switch (m.ItemMaster.SkillId)
                        {
                            case SkillType.PassionShrink:
                            case SkillType.RingOfReflection:
                                return false;
                        }
                    }

                    return true;
                }).ToArray();
            }

            // With no masters there are no weights to sample from, so return before calling the
            // sampler.
            if (itemMasters.Length == 0)
            {
                return Stubs.Empty<int>();
            }

            // The sampled indices point into the filtered array, so the resulting ids never
            // include the excluded rings.
            var indices = Utils.SampleWithProbability(itemCount, itemMasters.Select(e => e.Probability).ToArray(), random);
            return indices.Select(e => itemMasters[e].ItemId).ToArray();
        }

        /// <summary>
        /// Weighted draw of trapCount trap ids from the floor's trap masters, each weighted by its
        /// Probability.
        /// </summary>
        public int[] PickUpTrapMasterIds(int trapCount, int floorId, RandomBase random)
        {
            var floorTrapMasters = _masterGetter.CollectFloorTrapMasters(floorId);
            // フロアにトラップマスタが何も設定されていない場合は空配列を返して終了する
            if (!floorTrapMasters.Any())
            {
                return Stubs.Empty<int>();
            }
            var indices = Utils.SampleWithProbability(trapCount, floorTrapMasters.Select(e => e.Probability).ToArray(), random);
            return indices.Select(e => floorTrapMasters[e].TrapId).ToArray();
        }

        private int[] PickUpEnemyIds(int n, RandomBase random)
        {
            return _popupEnemyManager.PickUpPopupEnemyIds(n, random);
        }

        /// <summary>
        /// Pairs locs[i] with enemyIds[i]; ids beyond locs.Length are never looked at. Ids without
        /// a master are skipped, leaving their location unused. ScaleEnemy ids are not created as
        /// enemies but returned in the second array, which Place passes to PlaceItems as mimic
        /// enemy ids.
        /// </summary>
        private Tuple<Enemy[], int[]> PlaceEnemies(Loc[] locs, int[] enemyIds)
        {
            Assert.IsTrue(locs.Length <= enemyIds.Length);

            var places = new List<Enemy>();
            var scaleEnemyIdsFlatList = new List<int>(); // scaleEnemyIds
            for (var i = 0; i < locs.Length; i++)
            {
                var enemyMaster = _masterGetter.FindEnemyMaster(enemyIds[i]);
                if (enemyMaster == null)
                {
                    continue;
                }

                if (enemyMaster.SkillId == SkillType.ScaleEnemy)
                {
                    scaleEnemyIdsFlatList.Add(enemyIds[i]);
                    continue;
                }
                var enemy = EnemyFactory.Create(enemyMaster, locs[i], _masterGetter.DungeonSettingMaster);
                places.Add(enemy);
            }
            return Tuple.Create(places.ToArray(), scaleEnemyIdsFlatList.ToArray());
        }

        /// <summary>
        /// Walks locs across the three id lists laid end to end. For example, with 3 random items,
        /// 2 prearranged and 1 mimic, indices 0-2 are random items that may be cursed, 3-4 are
        /// prearranged items that are never cursed, and 5 is a mimic shown as a randomly chosen
        /// item master. Ids with no master are skipped, and null creator results are dropped before
        /// returning.
        /// </summary>
        private FieldItemContentModel[] PlaceItems(Loc[] locs, int[] itemIds, int[] prearrangedItemIds, int[] mimicEnemyIds, RandomBase random)
        {
            Assert.IsTrue(locs.Length <= (itemIds.Length + prearrangedItemIds.Length + mimicEnemyIds.Length));

            Func<int, int> GetItemId = (index) =>
            {
                if (index < itemIds.Length)
                {
                    return itemIds[index];
                }
                else if (index < itemIds.Length + prearrangedItemIds.Length)
                {
                    return prearrangedItemIds[index - itemIds.Length];
                }
                else
                {
                    // Each mimic slot draws its disguise master from random, so this consumes a
                    // random value per mimic.
                    return _masterGetter.RandomChooseItemMasterForMimic(random).Id;
                }
            };

            var places = new List<FieldItemContentModel>();
            for (var i = 0; i < locs.Length; i++)
            {
                var id = GetItemId(i);
                var master = _masterGetter.FindItemMaster(id);
                if(master == null)
                {
                    continue;
                }

                // 末尾にはPrearrangedItemMasterIdsやMimicEnemyIdsが連結されているので、
                // インデックスの範囲に応じて、関数を呼び分けてアイテムを生成する。
                if (i < itemIds.Length)
                {
                    var fieldItem = _itemCreator.CreateOrNull(id, locs[i], random);
                    CurseFieldItemWithProbability(fieldItem, random);
                    places.Add(fieldItem);
                }
                else if (i < itemIds.Length + prearrangedItemIds.Length)
                {
                    places.Add(_itemCreator.CreateOrNull(id, locs[i], random));
                }
                else
                {
                    var mimicEnemyId = mimicEnemyIds[i - itemIds.Length - prearrangedItemIds.Length];
                    places.Add(_itemCreator.CreateMimicOrNull(id, mimicEnemyId, locs[i], random));
                }
            }
            return places.CollectNotNull().ToArray();
        }

        private FieldTrap[] PlaceTraps(Loc[] locs, int[] trapIds)
        {
            Assert.IsTrue(locs.Length <= trapIds.Length); // 足らないときはnullで乗せるので足らない時がある

            return trapIds.ZipEx(locs, (id, loc) => _trapCreator.CreateOrNull(id, loc)).CollectNotNull().ToArray();
        }

        /// <summary>
        /// Shared placement step for the normal floor and the enemy house. Enemy ids are the popup
        /// draw followed by the setting's prearranged enemies, and enemy cells are taken in
        /// candidate order, which callers shuffle first. Items then take reshuffled object
        /// candidates other than the stairs. Traps take what remains after the actual item cells,
        /// room-inner entrances and the stairs.
        /// </summary>
        private FloorPlaceInfo Place(int enemyCount, int itemCount, int trapCount, bool isEnemyHouse, Loc[] enemyCandidateLocs, Loc[] objectCandidateLocs, Loc playerLoc, Map map, MainSystem sys)
        {
            var random = sys.Random;
            var enemyIds = PickUpEnemyIds(enemyCount, random).Concat(_setting.PrearrangedEnemyMasterIds()).ToArray();

            // In a house, only the player's cell is excluded. Otherwise room-inner entrances are
            // skipped and, on floor 1, at most one enemy may share the player's room; with three
            // candidates in that room, only the first is kept. Either way, at most enemyIds.Length
            // cells are returned.
            Func<Loc[], Loc[]> TrimEnemyLocs = (xs) =>
            {
                if (isEnemyHouse)
                {
                    return xs.Where(e => e != playerLoc).Take(enemyIds.Length).ToArray();
                }

                var chosenLocs = new List<Loc>();
                var roomEntranceContainsPlayerLoc = 0;
                foreach (var loc in xs)
                {
                    if (loc == playerLoc)
                    {
                        continue;
                    }
                    if (map.IsInnerEntrance(loc))
                    {
                        continue;
                    }
                    // 1Fはプレイヤーと同じ部屋に出る敵を1体までにする
                    if (_dungeon.FloorNumber == 1 && map.IsSameRoom(loc, playerLoc))
                    {
                        if (roomEntranceContainsPlayerLoc > 0)
                        {
                            continue;
                        }
                        roomEntranceContainsPlayerLoc++;
                    }

                    chosenLocs.Add(loc);
                    if (chosenLocs.Count >= enemyIds.Length)
                    {
                        break;
                    }
                }
                return chosenLocs.Take(enemyIds.Length).ToArray();
            };

            var placedEnemies = PlaceEnemies(TrimEnemyLocs(enemyCandidateLocs), enemyIds);
            var enemies = placedEnemies.Item1;
            var scaleEnemyIds = placedEnemies.Item2;

            // Reshuffled after the enemies have taken their cells, so item cells do not follow the
            // enemy order.
            objectCandidateLocs.Shuffle(random);

            var itemIds = PickUpItemMasterIds(itemCount, _dungeon.FloorId, random);
            var prearrangedItems = _setting.PrearrangedItemMasterIds(_dungeon.IsExcludeDungeonEscapeItemInFloorPlacement);
            // One cell per random item, prearranged item and scale enemy, in the order PlaceItems
            // expects for its index ranges.
            var itemPlacedLocs = objectCandidateLocs.Where(e => e != map.StairsLoc).Take(itemIds.Length + prearrangedItems.Length + scaleEnemyIds.Length).ToArray();
            var fieldItems = PlaceItems(itemPlacedLocs, itemIds, prearrangedItems, scaleEnemyIds, random);

            var trapIds = PickUpTrapMasterIds(trapCount, _dungeon.FloorId, random);
            // フィールド上に出したアイテムと、罠の地点が重複しないように、罠の座標は、アイテムの座標を除いたものから選択する
            var itemLocSet = new HashSet<Loc>(fieldItems.Select(e => e.Loc));
            // Built from the items actually placed rather than the planned cells, so a cell whose
            // item was skipped can still receive a trap.
            var trapPlacedLocs = objectCandidateLocs.Where(e => !itemLocSet.Contains(e) && !map.IsInnerEntrance(e) && e != map.StairsLoc).Take(trapIds.Count()).ToArray();
            var fieldTraps = PlaceTraps(trapPlacedLocs, trapIds);

            return new FloorPlaceInfo(enemies, fieldItems, fieldTraps);
        }

        /// <summary>
        /// Rolls EnemyHouseProbability. On success it draws the house enemy count and picks a room
        /// with at least that many cells (excluding the player's room on floor 1). If none
        /// qualifies, it falls back to any room without the player, largest first. It then marks
        /// the room and fills it through Place, returning null when the roll fails or no room
        /// remains.
        /// </summary>
        private EnemyHouseInfo PlaceEnemyHouseIfNeeded(Loc[] candidateLocs,  Loc playerLoc, Map map, MainSystem sys)
        {
            if (!Utils.IsFire(_setting.EnemyHouseProbability, sys.Random))
            {
                return null;
            }

            // Drawn before choosing the room because rooms are filtered by whether they have
            // enough cells for this many enemies.
            var enemyCount = _setting.RandomEnemyHouseEnemyCount(sys.Random);

            Func<Room, int, bool> isFittingRoom = (rm, enemyCnt) =>
            {
                if (_dungeon.FloorNumber == 1 && rm.IsInside(playerLoc))
                {
                    return false;
                }
                return rm.RoomCellLocs.Count >= enemyCnt;
            };

            var candidateRooms = map.Rooms.Where(e => isFittingRoom(e, enemyCount)).ToArray();
            if (candidateRooms.Length == 0)
            {
                // The fallback drops the size requirement but still excludes the player's room on
                // every floor.
                candidateRooms = map.Rooms.OrderByDescending(e => e.RoomCellLocs.Count).Where(e => !e.IsInside(playerLoc)).ToArray();
            }

            if (candidateRooms.Length == 0)
            {
                return null;
            }

            var enemyHouseRoom = candidateRooms.Choose(sys.Random);
            // プレイヤーの部屋が選ばれたら一度だけ選び直す
            if (enemyHouseRoom.IsInside(playerLoc))
            {
                enemyHouseRoom = candidateRooms.Choose(sys.Random);
            }
            enemyHouseRoom.IsEnemyHouse = true;

            var partitionedLocs = candidateLocs.Partition(e => enemyHouseRoom.IsInside(e)); // モンハウの部屋内にある座標だけをモンハウの内部に使い、モンハウの部屋外にある座標は部屋外に配置の座標に使う
            var enemyHouseRoomLocs = partitionedLocs.Item1;
            var otherLocs = partitionedLocs.Item2;

            enemyHouseRoomLocs.Shuffle(sys.Random);
            var itemCount = _setting.RandomEnemyHouseItemCount(sys.Random);
            var trapCount = _setting.RandomEnemyHouseTrapCount(sys.Random);
            // モンハウ内配置と部屋外配置で重複しないように同じものを投げる
            var placeInfo = Place(enemyCount, itemCount, trapCount, true, enemyHouseRoomLocs, enemyHouseRoomLocs, playerLoc, map, sys);

            // OtherLocs holds only candidate cells outside the house room; callers switch to it so
            // their own placement stays out of the house.
            return new EnemyHouseInfo(enemyHouseRoom, placeInfo.PlacedEnemies, placeInfo.PlacedFieldItems, placeInfo.PlacedFieldTraps, otherLocs);
        }

        /// <summary>
        /// Fixed floor path. The map and optional player start come from the floor data, with a
        /// random start when none is given. An enemy house is tried only when the data lists no
        /// enemies. Each category with fixed data has its random count zeroed, leaving the fixed
        /// entries plus whatever prearranged ids Place still adds. Tips come only from the data.
        /// </summary>
        private FloorBuildResult BuildFixed(Dungeon dungeon, FixedFloorMaster fixedFloorMaster, PopupEnemyManager popupEnemyManager, MainSystem sys)
        {
            var reader = new FixedFloorReader(fixedFloorMaster);
            var fixedMap = CreateFixedMap(reader, dungeon.FloorGenerationRandomSeed);
            var mapData = fixedMap.Item1;
            var playerLoc = fixedMap.Item2;

            var map = new Map(mapData, _setting.IsSpotlight, _setting.MapChipId, _dungeon.IsBottomFloor);
            // After this line playerLoc always holds a value, which the later .Value reads rely
            // on.
            playerLoc = playerLoc ?? RandomPlayerPlaceLoc(dungeon.FloorNumber, map, _dungeon.IsBottomFloor, sys.Random);

            var floor = new Floor(map, new Minimap(map, map.MapData, _setting.IsSpotlight));

            var enemies = new List<Enemy>();
            var fieldItems = new List<FieldItemContentModel>();
            var fieldTraps = new List<FieldTrap>();
            var fieldTipsList = new List<FieldTips>();

            var locs = floor.CollectRoomCellLocs();

            // Read before the house roll because the house is attempted only when this is null.
            var enemyData = reader.ReadEnemyDataArray();
            if (enemyData == null)
            {
                var houseInfo = PlaceEnemyHouseIfNeeded(locs, playerLoc.Value, map, sys);
                if (houseInfo != null)
                {
                    enemies.AddRange(houseInfo.PlacedEnemies);
                    fieldItems.AddRange(houseInfo.PlacedFieldItems);
                    fieldTraps.AddRange(houseInfo.PlacedFieldTraps);
                    locs = houseInfo.OtherLocs;
                }
            }

            // All three counts are drawn here regardless, then zeroed below for each category that
            // has fixed data.
            var enemyCount = _setting.RandomEnemyCount(sys.Random);
            var itemCount = _setting.RandomItemCount(sys.Random);
            var trapCount = _setting.RandomTrapCount(sys.Random);

            /*
             * 優先順位
             * 固定モンスター → Place
             * 固定アイテム → Place
             * 固定トラップ
             * 固定Tips
             */

            if (enemyData != null)
            {
                enemyCount = 0;
                foreach (var dto in enemyData)
                {
                    var enemyMaster = _masterGetter.FindEnemyMaster(dto.EnemyId);
                    if (enemyMaster != null)
                    {
                        enemies.Add(EnemyFactory.Create(enemyMaster, dto.Loc, _masterGetter.DungeonSettingMaster));
                    }
                }
            }

            var itemData = reader.ReadItemDataArray();
            if (itemData != null)
            {
                itemCount = 0;
                fieldItems.AddRange(itemData.Select(e => _itemCreator.CreateOrNull(e.ItemId, e.Loc, sys.Random)).CollectNotNull());
            }

            var trapData = reader.ReadTrapDataArray();
            if (trapData != null)
            {
                trapCount = 0;
                fieldTraps.AddRange(trapData.Select(e => _trapCreator.CreateOrNull(e.TrapId, e.Loc)).CollectNotNull());
            }

            var tipsData = reader.ReadTipsDataArray();
            if (tipsData != null)
            {
                fieldTipsList.AddRange(tipsData.Select(e => _tipsCreator.CreateOrNull(e.TipsId, e.Loc)).CollectNotNull());
            }

            // アイテム配置と罠配置では固定配置済みの座標を避ける必要がある
            locs.Shuffle(sys.Random);
            // Enemies still draw from the full shuffled locs, while items and traps use
            // exceptLocs, which omits cells already holding fixed or house items and traps.
            var exceptLocs = Utils.ExceptWith(locs, fieldItems.Select(e => e.Loc), fieldTraps.Select(e => e.Loc)).ToArray();
            exceptLocs.Shuffle(sys.Random);
            var placeInfo = Place(enemyCount, itemCount, trapCount, false, locs, exceptLocs, playerLoc.Value, map, sys);

            enemies.AddRange(placeInfo.PlacedEnemies);
            fieldItems.AddRange(placeInfo.PlacedFieldItems);
            fieldTraps.AddRange(placeInfo.PlacedFieldTraps);

            return new FloorBuildResult(floor, playerLoc.Value, enemies.ToArray(), fieldItems.ToArray(), fieldTraps.ToArray(), fieldTipsList.ToArray());
        }

        /// <summary>
        /// Random floor path. It generates the map from FloorGenerationRandomSeed + FloorNumber
        /// (matching Restore), picks a start, tries an enemy house, then places the rest on the
        /// remaining room cells. Fixed floors branch to BuildFixed instead, and random floors get
        /// no tips.
        /// </summary>
        private FloorBuildResult BuildInternal(Dungeon dungeon, PopupEnemyManager popupEnemyManager, MainSystem sys)
        {
            if (_setting.IsFixedFloor)
            {
                return BuildFixed(dungeon, _setting.FixedFloorMaster, popupEnemyManager, sys);
            }

            var mapData = CreateRandomMap(dungeon.FloorGenerationRandomSeed + dungeon.FloorNumber);
            
            var map = new Map(mapData, _setting.IsSpotlight, _setting.MapChipId, dungeon.IsBottomFloor);
            var playerLoc = RandomPlayerPlaceLoc(dungeon.FloorNumber, map, _dungeon.IsBottomFloor, sys.Random);

            var floor = new Floor(map, new Minimap(map, map.MapData, _setting.IsSpotlight));

            var enemies = new List<Enemy>();
            var fieldItems = new List<FieldItemContentModel>();
            var fieldTraps = new List<FieldTrap>();
            var loc = floor.CollectRoomCellLocs();

            var houseInfo = PlaceEnemyHouseIfNeeded(loc, playerLoc, map, sys);
            if (houseInfo != null)
            {
                enemies.AddRange(houseInfo.PlacedEnemies);
                fieldItems.AddRange(houseInfo.PlacedFieldItems);
                fieldTraps.AddRange(houseInfo.PlacedFieldTraps);
                loc = houseInfo.OtherLocs;
            }

            var enemyCount = _setting.RandomEnemyCount(sys.Random);
            var itemCount = _setting.RandomItemCount(sys.Random);
            var trapCount = _setting.RandomTrapCount(sys.Random);
            loc.Shuffle(sys.Random);

            // Both candidate lists are the same array; Place reshuffles it after enemy placement,
            // so item cells are drawn in a different order from enemy cells.
            var enemyCandidateLocs = loc;
            var objectCandidateLocs = loc;
            var placeInfo = Place(enemyCount, itemCount, trapCount, false, enemyCandidateLocs, objectCandidateLocs, playerLoc, map, sys);

            enemies.AddRange(placeInfo.PlacedEnemies);
            fieldItems.AddRange(placeInfo.PlacedFieldItems);
            fieldTraps.AddRange(placeInfo.PlacedFieldTraps);
            return new FloorBuildResult(floor, playerLoc, enemies.ToArray(), fieldItems.ToArray(), fieldTraps.ToArray(), Enumerable.Empty<FieldTips>().ToArray());
        }
    }
}
