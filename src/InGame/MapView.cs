/*
 * Builds the sprite objects for one dungeon floor from a character grid, and passes lighting and
 * stairs requests on to helper objects. The constructor runs Setup, which makes two passes over
 * the grid. The first pass picks a chip number for each cell: wall and water cells use a 3x3
 * neighbour mask, other cells use a variation resolver, and on the water map it also patches cells
 * above stick chips and marks cells that need an extra background. The second pass creates one
 * object per cell from those numbers. The stairs cell is skipped in both passes and instead gets
 * two stacked objects, which are handed to a StairsView that then controls their visibility.
 */
using BrateVo.DotRike;
using UnityEngine;
using WelneLio.Randoms;
using System;

namespace InGame
{
    public class MapView : IDisposable
    {
        /// <summary>
        /// Chip set ids, compared with Map.MapChipId to choose the water-map and torch-map
        /// behaviour.
        /// </summary>
        private const int HumanVillageMapChipId = 0;
        private const int SdmMapChipId = 2;
        private const int WaterCaveMapChipId = 6;

        /// <summary>
        /// Chip numbers are indexes into the sprite array loaded for the map's chip set.
        /// </summary>
        private const int StickChipNo = 84;
        private const int StickStandChipNo = 14;
        private const int CaveChipNo = 25;
        private const int CaveLeftChipNo = 72;
        private const int CaveRightChipNo = 73;
        private const int StairsChipNo = 96;
        private const int BottomStairsChipNo = 98;
        private const int BaseChipNo = 0;

        private Map _map;
        private MapSpotlight _spotlight;
        private StairsView _stairsView;

        
        public MapView(Map map, bool isBottomFloor, RandomBase temporaryRandom)
        {
            _map = map;
            Setup(isBottomFloor,temporaryRandom);
            _spotlight = new MapSpotlight(map.Rows, map.Cols, map.Rooms);
        }

        public bool IsStairsVisible
        {
            get { return _stairsView.IsVisible; }
        }

        public void Dispose()
        {
            _stairsView.Dispose();
        }

        /// <summary>
        /// Returns a row-major 3x3 mask around a wall cell, with 1 wherever IsWallCell is true.
        /// Index 4 is the cell itself, 3 is its left neighbour and 5 its right, so a wall flanked
        /// by walls on both sides has 1 at indexes 3 and 5.
        /// </summary>
        private int[] CollectWallNeighbors(int row, int col)
        {
            Assert.IsTrue(_map.MapData[row, col] == '#');

            var results = new int[9];
            int at = 0;
            for (int dr = -1; dr <= 1; dr++)
            {
                for (int dc = -1; dc <= 1; dc++)
                {
                    results[at++] = _map.IsWallCell(row + dr, col + dc) ? 1 : 0;
                }
            }
            return results;
        }

        /// <summary>
        /// Uses the same row-major 3x3 layout as the wall mask, but tests IsWaterCell around a '~'
        /// cell.
        /// </summary>
        private int[] CollectWaterNeighbors(int row, int col)
        {
            Assert.IsTrue(_map.MapData[row, col] == '~');

            var results = new int[9];
            int at = 0;
            for (int dr = -1; dr <= 1; dr++)
            {
                for (int dc = -1; dc <= 1; dc++)
                {
                    results[at++] = _map.IsWaterCell(row + dr, col + dc) ? 1 : 0;
                }
            }
            return results;
        }

        /// <summary>
        /// '#' and '~' cells use their neighbour masks. Every other character takes a floor chip
        /// from the variation resolver, which was built with the temporary random source.
        /// </summary>
        private int GetMapChipNo(int row, int col, VariationMapChipResolver variationMapChipResolver)
        {
            switch (_map.MapData[row, col])
            {
                case '#': return GetWallMapChipNo(row, col, variationMapChipResolver);
                case '~': return GetWaterMapChipNo(row, col);
                default: return variationMapChipResolver.GetFloorMapChipId();
            }
        }

        private int GetWallMapChipNo(int row, int col, VariationMapChipResolver variationMapChipResolver)
        {
            var neighbors = CollectWallNeighbors(row, col);
            return MapChipUtils.GetWallMapChipNo(neighbors, _map.MapChipId, variationMapChipResolver);
        }

        private int GetWaterMapChipNo(int row, int col)
        {
            var neighbors = CollectWaterNeighbors(row, col);
            return MapChipUtils.GetWaterMapChipNo(neighbors);
        }

        /// <summary>
        /// If the requested chip set is missing or empty, set 0 is loaded instead; the result of
        /// that fallback is not checked.
        /// </summary>
        private Sprite[] SafeGetMapChipSet(int mapChipId)
        {
            Func<int, Sprite[]> loadMapChipSetSprites = (id) => AssetBundleAssetLoader.LoadAll<Sprite>(BundlePath.GetMapChipSet(id));

            var sprites = loadMapChipSetSprites(mapChipId);
            
            if (sprites == null || sprites.Length == 0)
            {
                return loadMapChipSetSprites(0);
            }
            
            return sprites;
        }

        private void Setup(bool isBottomFloor, RandomBase temporaryRandom)
        {
            int rows = _map.Rows;
            int cols = _map.Cols;

            // Chip numbers for the whole grid are computed before any object is created, because
            // the water-map rules write into neighbouring cells. The stairs entry stays 0 and is
            // never read.
            var mapChipNos = new int[rows, cols];
            var waterSideMark = new bool[rows, cols];

            var sprites = SafeGetMapChipSet(_map.MapChipId);
            var mapChipPrefab = AssetBundleAssetLoader.Load<GameObject>(BundlePath.GetMapChipPrefab());
            var torchPrefab = AssetBundleAssetLoader.Load<GameObject>(BundlePath.GetMapChipTorchPrefab());
            var waterRemainsBgPrefab = AssetBundleAssetLoader.Load<GameObject>(BundlePath.GetMapChipRemainsBgPrefab());
            var scale = Utils.GetMapChipScale();
            Loc stairsLoc = _map.StairsLoc;
            GameObject mapLayer = LayerManager.GetLayer("Map Layer");

            VariationMapChipResolver variationMapChipResolver = new VariationMapChipResolver((DungeonMapChipType)_map.MapChipId, temporaryRandom);

            bool isWaterMap = (WaterCaveMapChipId == _map.MapChipId);
            for (int row = 0; row < rows; ++row)
            {
                for (int col = 0; col < cols; ++col)
                {
                    if (stairsLoc.Row == row && stairsLoc.Col == col)
                    {
                        continue;
                    }
                    int mapChipNo = GetMapChipNo(row, col, variationMapChipResolver);
                    mapChipNos[row, col] = mapChipNo;
                    if (isWaterMap)
                    {
                        // ステッキ置き場
                        if (StickChipNo == mapChipNo && row > 0)
                        {
                            mapChipNos[row - 1, col] = StickStandChipNo;
                        }

                        // 洞窟の出っ張り(左)
                        switch (mapChipNo)
                        {
                            // Cave and stick chips mark themselves and both horizontal neighbours.
                            // CaveLeft marks itself and the cell to its right, and CaveRight marks
                            // itself and the cell to its left. Every neighbour write stays within
                            // the grid edges.
                            case CaveChipNo:
                            case StickChipNo:
                                {
                                    waterSideMark[row, col] = true;
                                    if (col > 0)
                                        waterSideMark[row, col - 1] = true;
                                    if (col < cols - 1)
                                        waterSideMark[row, col + 1] = true;
                                    break;
                                }
                            case CaveLeftChipNo:
                                {
                                    waterSideMark[row, col] = true;
                                    if (col < cols - 1)
                                        waterSideMark[row, col + 1] = true;
                                    break;
                                }
                            case CaveRightChipNo:
                                {
                                    waterSideMark[row, col] = true;
                                    if (col > 0)
                                        waterSideMark[row, col - 1] = true;
                                    break;
                                }
                        }
                    }
                }
            }

            // A null sprite leaves whatever sprite the prefab already carries, which the torch and
            // background objects depend on.
            Action<GameObject, Loc, Sprite> setupMapChip = (anObject, aLoc, aSprite) =>
            {
                if (aSprite != null)
                {
                    anObject.GetComponent<SpriteRenderer>().sprite = aSprite;
                }
                anObject.transform.SetParent(mapLayer.transform);
                anObject.transform.position = aLoc.ToPosition();
                anObject.transform.localScale = scale;
            };

            Func<GameObject, Loc, Sprite, GameObject> setupNewMapChip = (aPrefab, aLoc, aSprite) =>
            {
                var mapChip = GameObject.Instantiate(aPrefab);
                setupMapChip(mapChip, aLoc, aSprite);
                return mapChip;
            };

            for (int row = 0; row < rows; ++row)
            {
                for (int col = 0; col < cols; ++col)
                {
                    if (stairsLoc.Row == row && stairsLoc.Col == col)
                    {
                        continue;
                    }

                    int idx = mapChipNos[row, col];
                    // The torch ids differ from the water-map id, so the torch swap and the
                    // water-map rules never apply to the same floor.
                    if (idx == StickChipNo && IsTorchMap(_map.MapChipId))
                    {
                        var torch = GameObject.Instantiate(torchPrefab);
                        var animator = torch.GetComponent<Animator>();
                        // The override controller copies the torch prefab's controller and
                        // replaces its first clip with one chosen by the map chip id, so each
                        // torch map plays its own animation.
                        var animatorOverrideController = new AnimatorOverrideController();
                        animatorOverrideController.runtimeAnimatorController = animator.runtimeAnimatorController;
                        var animClip = (AnimationClip)GameObject.Instantiate(AssetBundleAssetLoader.Load<UnityEngine.Object>(BundlePath.GetTorchAnimationClip(_map.MapChipId)));
                        var clips = animatorOverrideController.clips;
                        clips[0].overrideClip = animClip;
                        animatorOverrideController.clips = clips;
                        animator.runtimeAnimatorController = animatorOverrideController;
                        setupMapChip(torch, new Loc(row, col), null);
                    }
                    else
                    {
                        setupNewMapChip(mapChipPrefab, new Loc(row, col), sprites[idx]);
                    }

                    // A marked cell gets a second object, the background, at the same position as
                    // its chip.
                    if (isWaterMap && waterSideMark[row, col])
                    {
                        setupNewMapChip(waterRemainsBgPrefab, new Loc(row, col), null);                        
                    }
                }
            }

            // Both stairs objects sit on the stairs cell. The upper one shows the bottom-floor or
            // normal stairs sprite, the lower one shows the base chip, and StairsView starts with
            // the lower one hidden.
            var stairsUpper = setupNewMapChip(mapChipPrefab, stairsLoc, sprites[isBottomFloor ? BottomStairsChipNo : StairsChipNo]);
            var stairsLower = setupNewMapChip(mapChipPrefab, stairsLoc, sprites[BaseChipNo]);
            _stairsView = new StairsView(stairsLoc, isBottomFloor, stairsUpper, stairsLower);
        }

        private bool IsTorchMap(int mapChipId)
        {
            return mapChipId == HumanVillageMapChipId
                || mapChipId == SdmMapChipId;
        }

        public void UpdatePassageSpotlightPosition(Vector3 pos)
        {
            _spotlight.UpdatePassageSpotlightPosition(pos);
        }

        /// <summary>
        /// Blindness takes priority over brightness. Only when neither applies does the spotlight
        /// follow the room containing loc, or the passage if loc is in no room.
        /// </summary>
        public void UpdateSpotlight(Loc loc, bool isBlindness, bool isBright)
        {
            if (isBlindness)
            {
                _spotlight.Blind(loc);
            }
            else if (isBright)
            {
                _spotlight.Bright();
            }
            else
            {
                var room = _map.FindRoom(loc);
                if (room == null)
                {
                    _spotlight.ActivatePassageSpotlight(loc);
                }
                else
                {
                    _spotlight.ActivateRoomSpotlight(room);
                }
            }
        }

        public void RecalcPassageSpotlightScale()
        {
            _spotlight.RecalcPassageSpotlightScale();
        }

        public void ShowStairs()
        {
            _stairsView.Show();
        }

        public void HideStairs()
        {
            _stairsView.Hide();
        }

        public void ShowStairsCrystal()
        {
            _stairsView.ShowCrystal();
        }

        public void HideStairsCrytal()
        {
            _stairsView.HideCrystal();
        }

        public void ShowStairsCrystalPlate()
        {
            _stairsView.ShowCrystalPlate();
        }
    }
}
