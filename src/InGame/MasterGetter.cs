/*
 * Serves dungeon code with queries over a MasterRepository. It looks masters up by id, picks
 * random item masters and gathers the enemy, item and trap tables for floors. A floor table is
 * found in two steps: the floor master supplies a setting id, taken from an override field when
 * one is set and from SettingId otherwise, and then the entries with that setting id and a
 * positive probability are returned. An unknown floor is passed to LogW and yields an empty array,
 * or a default master for settings. Random item picks share one RandomChooser built from the
 * repository's items when this object is constructed.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using WelneLio.Randoms;
using BrateVo.DotRike;

namespace InGame
{
    public class MasterGetter
    {
        private readonly BrateVo.DotRike.MasterRepository _repository;

        /// <summary>
        /// These properties read the repository on each access, and the queries below filter them
        /// with LINQ.
        /// </summary>
        private IEnumerable<FloorMaster> FloorMasters { get { return _repository.Floors; } }
        private IEnumerable<FloorSettingMaster> FloorSettingMasters { get { return _repository.FloorSettings; } }
        private IEnumerable<FloorEnemyMaster> FloorEnemyMasters { get { return _repository.FloorEnemys; } }
        private IEnumerable<FloorItemMaster> FloorItemMasters { get { return _repository.FloorItems; } }
        private IEnumerable<FloorTrapMaster> FloorTrapMasters { get { return _repository.FloorTraps; } }
        private IEnumerable<EnemyMaster> EnemyMasters { get { return _repository.Enemys; } }
        private IEnumerable<ItemMaster> ItemMasters { get { return _repository.Items; } }
        private IEnumerable<TrapMaster> TrapMasters { get { return _repository.Traps; } }
        public IEnumerable<HelpMaster> HelpMasters { get { return _repository.Helps; } }
        public IEnumerable<TipsMaster> TipsMasters { get { return _repository.Tipss; } }
        private IEnumerable<EnemyDropItemMaster> EnemyDropItemMasters { get { return _repository.EnemyDropItems; } }
        public GameSettingMasterDungeon DungeonSettingMaster { get { return _repository.DungeonSettingMaster; } }
        public PlayerExpTable PlayerExpTable { get; private set; }

        private readonly Logger _logger;

        /// <summary>
        /// Built once in the constructor and shared by all three random item methods.
        /// </summary>
        private readonly RandomChooser<ItemMaster> _itemMasterRandomChooser;

        public MasterGetter(MasterRepository repository, Logger logger)
        {
            _repository = repository;
            this._logger = logger;
            _itemMasterRandomChooser = new RandomChooser<ItemMaster>(repository.Items);

            // Built from the repository's PlayerExps when this object is constructed.
            PlayerExpTable = new PlayerExpTable(_repository.PlayerExps, logger);
        }

        public ItemMaster RandomItemMaster(RandomBase random)
        {
            return _itemMasterRandomChooser.Choose(random);
        }

        public ItemMaster RandomItemMaster(Predicate<ItemMaster> pred, RandomBase random)
        {
            return _itemMasterRandomChooser.Choose(pred, random);
        }

        public ItemMaster RandomChooseItemMasterForMimic(RandomBase random)
        {
            // Excludes weapons and defence items; an item of any other category may be chosen.
            return _itemMasterRandomChooser.Choose((e) => !(e.Type == ItemCategoryType.WEAPON || e.Type == ItemCategoryType.DEFENCE), random);
        }

        public EnemyMaster[] FilterEnemyMaster(Predicate<EnemyMaster> pred)
        {
            // Returns a new array, which is empty when nothing matches.
            return EnemyMasters.Where(e => pred(e)).ToArray();
        }

        private FloorMaster FindFloorMaster(int floorId)
        {
            return _repository.GetFloor(floorId);
        }

        public EnemyMaster FindEnemyMaster(int masterId)
        {
            return _repository.GetEnemy(masterId);
        }

        public EnemyMaster FindEnemyMaster(Predicate<EnemyMaster> pred)
        {
            // Returns null when no enemy matches.
            return EnemyMasters.FirstOrDefault(e => pred(e));
        }

        public ItemMaster FindItemMaster(int masterId)
        {
            return _repository.GetItem(masterId);
        }

        public ItemMaster FindGoldItemMaster()
        {
            // Returns the first GOLD item in repository order, or null if there is none.
            return ItemMasters.FirstOrDefault(e => e.Type == ItemCategoryType.GOLD);
        }

        public TrapMaster FindTrapMaster(int masterId)
        {
            return _repository.GetTrap(masterId);
        }

        public TipsMaster FindTipsMaster(int masterId)
        {
            return _repository.GetTips(masterId);
        }

        public HelpMaster FindHelpMaster(int? masterId)
        {
            // A null id returns null without a repository lookup.
            return masterId.HasValue
                ? _repository.GetHelp(masterId.Value)
                : null;
        }

        private void LogW(string message)
        {
        }

        private void LogNotFoundFloorMaster(int floorId)
        {
            LogW(string.Format("FloorMaster が見つかりません: floorId: {0}", floorId));
        }

        /// <summary>
        /// If the floor or its setting is not found, this returns a new default from
        /// DefaultMasterCreator instead of null.
        /// </summary>
        public FloorSettingMaster GetFloorSettingMasterOrDefault(int floorId)
        {
            FloorMaster floorMaster = _repository.GetFloor(floorId);
            if (floorMaster == null)
            {
                LogNotFoundFloorMaster(floorId);
                return DefaultMasterCreator.CreateFloorSettingMaster();
            }
            FloorSettingMaster floorSettingMaster = _repository.GetFloorSetting(floorMaster.SettingId);
            if (floorSettingMaster == null)
            {
                LogW(string.Format("FloorSettingMaster が見つかりません: floorMaster.SettingId: {0}", floorMaster.SettingId));
                return DefaultMasterCreator.CreateFloorSettingMaster();
            }
            return floorSettingMaster;
        }

        public FloorEnemyMaster[] CollectFloorEnemyMasters(IEnumerable<int> floorIds)
        {
            // The set removes duplicates, so two floors that share setting 5 add it once and each
            // matching entry appears once.
            HashSet<int> settingIdSet = new HashSet<int>();
            foreach (int floorId in floorIds)
            {
                FloorMaster floorMaster = FindFloorMaster(floorId);
                if (floorMaster == null)
                {
                    LogNotFoundFloorMaster(floorId);
                    continue;
                }

                // A set FloorEnemySettingId replaces SettingId; with no override and a SettingId
                // of 7, the entries for setting 7 are collected.
                settingIdSet.Add(floorMaster.FloorEnemySettingId ?? floorMaster.SettingId);
            }

            // Entries with zero or negative probability are dropped.
            return FloorEnemyMasters
                .Where(e => e.Probability > 0)
                .Where(e => settingIdSet.Contains(e.SettingId))
                .ToArray();
        }

        /// <summary>
        /// Single-floor form of the overload above.
        /// </summary>
        public FloorEnemyMaster[] CollectFloorEnemyMasters(int floorId)
        {
            return CollectFloorEnemyMasters(new[] { floorId });
        }

        public FloorItemMaster[] CollectFloorItemMasters(int floorId, bool isExcludeDungeonEscapeItem)
        {
            FloorMaster floorMaster = FindFloorMaster(floorId);
            if (floorMaster == null)
            {
                LogNotFoundFloorMaster(floorId);
                // An unknown floor gives an empty array, not null.
                return Stubs.Empty<FloorItemMaster>();
            }

            // Same override rule as for enemies, using FloorItemSettingId.
            int settingId = floorMaster.FloorItemSettingId ?? floorMaster.SettingId;
            var items = FloorItemMasters
                .Where(e => e.SettingId == settingId)
                .Where(e => e.Probability > 0);

            // Escape-skill items are removed only when the flag is set.
            return isExcludeDungeonEscapeItem
                ? items.Where(e => !e.ItemMaster.HasDungeonEscapeSkill).ToArray()
                : items.ToArray();
        }

        public FloorTrapMaster[] CollectFloorTrapMasters(int floorId)
        {
            FloorMaster floorMaster = FindFloorMaster(floorId);
            if (floorMaster == null)
            {
                LogNotFoundFloorMaster(floorId);
                return Stubs.Empty<FloorTrapMaster>();
            }
            // FloorTrapSettingId replaces SettingId when set.
            int settingId = floorMaster.FloorTrapSettingId ?? floorMaster.SettingId;
            return FloorTrapMasters
                .Where(e => e.SettingId == settingId)
                .Where(e => e.Probability > 0)
                .ToArray();
        }

        public EnemyDropItemMaster[] CollectEnemyDropItemMasters(int enemyId)
        {
            // Collects the drop entries for this enemy that have a positive probability, or an
            // empty array if there are none.
            return EnemyDropItemMasters
                .Where(e => e.EnemyId == enemyId)
                .Where(e => e.Probability > 0)
                .ToArray();
        }
    }
}
