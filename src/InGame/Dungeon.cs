/*
 * Holds the state of one dungeon run on top of its master record. That state covers floor number,
 * dungeon and floor turn counters, time-attack lap times, a game-logic random generator and the
 * flags that decide which item kinds start identified. The constructor starts a fresh run.
 * FromInterruptionData rebuilds a suspended run by calling the constructor and then overwriting
 * turns, floor and laps from saved data. ToInterruptionData saves that same state together with
 * the player, enemies, field objects and achievements passed in. The static DungeonItemFactory is
 * initialized by both creation paths and read back when saving. Floor numbers are 1-based
 * throughout.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using WelneLio.Randoms;
using BrateVo.DotRike;
using UniRx;

namespace InGame {
	/// <summary>
	/// ダンジョン
	/// </summary>
	public class Dungeon {

		DungeonMaster _dungeonMaster;
		ItemIdentificationType _itemIdentificationFlags;
		/// <summary>
		/// Observable so subscribers see floor changes; starts at 0 and the constructor sets it to
		/// 1.
		/// </summary>
		ReactiveProperty<int> _floorNumber = new ReactiveProperty<int>(0);

		public Dungeon(DungeonMaster dungeonMaster, CharacterMaster characterMaster, IEnumerable<ItemMaster> itemMasters, AliasMaster aliasMaster, int initialItemIdCounter, int floorGenerationRandomSeed, byte[] gameLogicRandomState, ActionLimitInfo[] actionLimitInfos, GuardianEvent[] guardianEvents, bool isStartFromCheckpoint) {
			_dungeonMaster = dungeonMaster;
			// Needs _dungeonMaster, assigned on the line above, because the flags come only from
			// the master.
			_itemIdentificationFlags = GetItemIdentificationFlags();

			// ゲーム固有のランダムのすべての状態を外部から復元できるように、システムの乱数とは別に、Randomを初期化します。
			InitialItemIdCounter = initialItemIdCounter;
			CharacterMaster = characterMaster;
			Random = new XorshiftRandom();
			// With saved state, LoadState restores the generator so a resumed run continues the
			// same sequence.
			if (gameLogicRandomState != null) {
				Random.LoadState(gameLogicRandomState);
			}

			// Aliases use their own generator seeded from the floor generation seed, so the
			// game-logic generator's draws do not affect alias assignment.
			AliasMaker = new AliasMaker(itemMasters, aliasMaster, new XorshiftRandom((uint)floorGenerationRandomSeed));

			_floorNumber.Value = 1;
			// Both turn counters start at 1, not 0.
			ResetDungeonTurnCount();
			ResetFloorTurnCount();

			FloorGenerationRandomSeed = floorGenerationRandomSeed;
			// Sets the static item factory's ID counter and alias source; a resumed run sets it
			// again with the saved counter.
			DungeonItemFactory.Initialize(initialItemIdCounter, AliasMaker);

			SquallEventManager = new SquallEventManager(dungeonMaster.FloorCount, actionLimitInfos);
			GuardianEventManager = new GuardianEventManager(guardianEvents);

			IsStartFromCheckpoint = isStartFromCheckpoint;

			// The lap array exists only in time-attack dungeons, with one slot per floor;
			// elsewhere it stays null, and the lap accessors check IsTimeAttack first.
			if (dungeonMaster.IsTimeAttack) {
				LapRecordsSeconds = new int[dungeonMaster.FloorCount];
			}
		}

		/// <summary>
		/// Looks up masters by the saved IDs; First throws if an ID is absent.
		/// </summary>
		public static Dungeon FromInterruptionData(DungeonInterruptionData data, MasterRepository masters) {
			var dungeonMaster = masters.Dungeons.First(e => e.Id == data.DungeonId);
			var characterMaster = masters.Characters.First(e => e.Id == data.PlayerCharacterMasterId);
			var itemMasters = masters.Items;
			var aliasMaster = masters.Aliass.First();
			var actionLimitInfos = masters.DungeonSettingMaster.ActionLimitInfos;
			var guardianEvents = masters.DungeonSettingMaster.GuardianEvents;
			var d = new Dungeon(dungeonMaster, characterMaster, itemMasters, aliasMaster, data.InitialItemIdCounter, data.FloorGenerationRandomSeed, data.GameLogicRandomState, actionLimitInfos, guardianEvents, data.IsStartFromCheckpoint);
			// These overwrite the values the constructor reset, so they must come after it.
			d.DungeonTurnCount = data.DungeonTurnCount;
			d.FloorTurnCount = data.FloorTurnCount;
			d.SetFloorNumber(data.FloorNumber);

			if (data.LapRecordsSeconds != null) {
				for (var i = 0; i < data.LapRecordsSeconds.Length; i++) {
					// Saved laps are 0-based while SetLapRecordSeconds takes 1-based floor
					// numbers, hence i + 1.
					d.SetLapRecordSeconds(i + 1, data.LapRecordsSeconds[i]);
				}
			}

			// Must follow the constructor, whose own Initialize call used the initial counter;
			// this restores the counter reached when the run was suspended.
			DungeonItemFactory.Initialize(data.ItemIdCounter, d.AliasMaker);

			return d;
		}

		public DungeonInterruptionData ToInterruptionData(Player player,  List<Enemy> enemies, IEnumerable<FieldItemContentModel> fieldItems, List<FieldTrap> fieldTraps, List<FieldTips> fieldTips, Floor floor, ReplayManager replayManager, PlayTimer playTimer, DungeonAchievementRecorder achievementRecorder, EnemyCrystalDropCountdownManager enemyCrystalDropCountdownManager) {
			var enemyHouseRoom = floor.GetEnemyHouseRoom();
			var enemyHouseRoomNo = enemyHouseRoom?.Id;

			// Copies the generator state into a buffer of its own declared length, so restoring it
			// resumes the same sequence.
			var randomState = new byte[Random.StateLength];
			Random.SaveState(randomState);

			// EnemyHouseRoomNo is null and EnemyHouseVisited false when the floor has no enemy
			// house.
			var d = new DungeonInterruptionData() {
				Version = 18,
				DungeonId = _dungeonMaster.Id,
				GameLogicRandomState = randomState,
				FloorGenerationRandomSeed = FloorGenerationRandomSeed,
				DungeonTurnCount = DungeonTurnCount,
				FloorTurnCount = FloorTurnCount,
				FloorNumber = FloorNumber,
				ElapsedTime = (int)playTimer.ElapsedTime.TotalSeconds,
				LapRecordsSeconds = LapRecordsSeconds,
				IsStartFromCheckpoint = IsStartFromCheckpoint,

				EnemyHouseRoomNo = enemyHouseRoomNo,
				EnemyHouseVisited = enemyHouseRoom != null && enemyHouseRoom.IsEntered,
				Minimap = floor.GetMinimapInterruptionData(),

				InitialItemIdCounter = InitialItemIdCounter,
				ItemIdCounter = DungeonItemFactory.GetItemIdCounter(),

				ItemInterruptionDataArray = fieldItems.Select(e =>
					e.ToInterruptionData()
				).ToArray(),

				TrapInterruptionDataArray = fieldTraps.Select(e =>
					e.ToInterruptionData()
				).ToArray(),

				TipsInterruptionDataArray = fieldTips.Select(e =>
					e.ToInterruptionData()
				).ToArray(),

				PlayerCharacterMasterId = CharacterMaster.Id,
				PlayerInterruptionData = player.ToInterruptionData(replayManager),

				EnemyInterruptionDataArray = enemies.Select(e =>
					e.ToInterruptionData()
				).ToArray(),

				EnemyAchievements = achievementRecorder.ToEnemyAchievementInterruptionData (),
				ItemAchievements = achievementRecorder.ToItemAchievementInterruptionData (),

				EnemyCrystalDropCountdownCounter = enemyCrystalDropCountdownManager.Counter,
			};

			return d;
		}

		public void SetLapRecordSeconds(int floorNumber, int seconds) {
			// Ignored outside time attack; floorNumber must be 1 to FloorCount or the array index
			// throws.
			if (IsTimeAttack) {
				LapRecordsSeconds[floorNumber - 1] = seconds;
			}
		}

		/// <summary>
		/// Returns null for floors below 1 and outside time attack. For example, 125 seconds stored
		/// for floor 3 gives 2 minutes 5 seconds. Floors above FloorCount throw.
		/// </summary>
		public TimeSpan? GetLapRecordSeconds(int floorNumber) {
			if (floorNumber < 1) {
				return null;
			}

			if (!IsTimeAttack) {
				return null;
			}
			return new TimeSpan(0, 0, LapRecordsSeconds[floorNumber - 1]);
		}

		public int Id { get { return _dungeonMaster.Id; } }
		public string DungeonName { get { return _dungeonMaster.DungeonName; } }

		public int FloorCount { get { return _dungeonMaster.FloorCount; } }

		public ItemIdentificationType ItemIdentificationFlags { get { return _itemIdentificationFlags; } }

		public bool IsTimeAttack { get { return _dungeonMaster.IsTimeAttack; } }

		public bool IsTutorial { get { return _dungeonMaster.IsTutorial; } }

		public bool IsPuzzle { get { return _dungeonMaster.IsPuzzle; } }

		public bool IsBossRush { get { return _dungeonMaster.IsBossRush; } }

		/// <summary>
		/// Escape items are left out of floor placement in time attack or after a checkpoint start,
		/// but left out of enemy drops only in time attack.
		/// </summary>
		public bool IsExcludeDungeonEscapeItemInFloorPlacement { get { return IsTimeAttack || IsStartFromCheckpoint; } }
		public bool IsExcludeDungeonEscapeItemInEnemyDrop { get { return IsTimeAttack; } }

		public int? EnteredHelpMasterId { get { return _dungeonMaster.DungeonEnteredHelpId; } }
		public int? ClearedHelpMasterId { get { return _dungeonMaster.DungeonClearedHelpId; } }

		public CharacterMaster CharacterMaster { get; private set; }

		/// <summary>
		/// アイテムIDカウンタの初期値
		/// 中断データに保存される
		/// </summary>
		public int InitialItemIdCounter { get; private set; }

		/// <summary>
		/// ゲームロジック用の乱数
		/// </summary>
		public RandomBase Random { get; private set; }

		public AliasMaker AliasMaker { get; private set; }

		public int DungeonTurnCount { get; private set; }

		public int FloorTurnCount { get; private set; }

		public int[] LapRecordsSeconds { get; private set; }

		public IObservable<int> ObserveFloorNumberChanged { get { return System.Reactive.Linq.Observable.AsObservable(_floorNumber); } }
		public int FloorNumber { get { return _floorNumber.Value; } }

		public int FloorGenerationRandomSeed { get; private set; }

		public SquallEventManager SquallEventManager { get; private set; }

		public GuardianEventManager GuardianEventManager { get; private set; }

		public int FirstFloorId { get { return _dungeonMaster.FloorId; } }

		public bool IsStartFromCheckpoint { get; private set; }

		public int FloorId { get { return CalcFloorId(FloorNumber); } }

		/// <summary>
		/// True only on the last floor, since floors run from 1 to FloorCount.
		/// </summary>
		public bool IsBottomFloor { get { return FloorNumber == FloorCount; } }

		public int CalcFloorId(int floorNumber) {
			// Floor IDs run consecutively from the master's first ID; a first ID of 100 and floor
			// 3 give 102.
			return _dungeonMaster.FloorId + floorNumber - 1;
		}

		public void IncreaseTurnCount() {
			// Advances both counters together; only the reset methods let them differ.
			DungeonTurnCount++;
			FloorTurnCount++;
		}

		public void ResetDungeonTurnCount() {
			DungeonTurnCount = 1;
		}

		public void ResetFloorTurnCount() {
			FloorTurnCount = 1;
		}

		public void SetFloorNumber(int floorNumber) {
			// Changes only the floor number and notifies subscribers; turn counters are reset
			// separately.
			_floorNumber.Value = floorNumber;
		}

		public bool IsFixedFloor(MasterGetter masterGetter) {
			var floorSettingMaster = masterGetter.GetFloorSettingMasterOrDefault(FloorId);
			// A floor counts as fixed when its setting master has a FixedFloorId.
			return floorSettingMaster.FixedFloorId.HasValue;
		}

		/// <summary>
		/// Starts with every enum flag set, meaning all kinds identified, then XOR clears the kinds
		/// the master lists as unidentifiable. XOR toggles bits, so this depends on all of them
		/// being set first; e.g. WandOfEmpty clears only Wand. Any type not listed leaves
		/// everything identified.
		/// </summary>
		ItemIdentificationType GetItemIdentificationFlags() {
			var identifiedFlags = ItemIdentificationType.None;
			foreach (ItemIdentificationType e in Enum.GetValues(typeof(ItemIdentificationType))) {
				identifiedFlags |= e;
			}

			switch (_dungeonMaster.UnidentifiableItemType) {
				case DungeonUnidentifiableItemType.None:
					break;
				case DungeonUnidentifiableItemType.WandOfEmpty:
					identifiedFlags ^= ItemIdentificationType.Wand;
					break;
				case DungeonUnidentifiableItemType.PotionAndWandOfEmpty:
					identifiedFlags ^= (ItemIdentificationType.Potion | ItemIdentificationType.Wand);
					break;
				case DungeonUnidentifiableItemType.PotionAccessoryAndWandOfEmpty:
					identifiedFlags ^= (ItemIdentificationType.Potion | ItemIdentificationType.Accessory | ItemIdentificationType.Wand);
					break;
				case DungeonUnidentifiableItemType.PotionWeaponShield:
					identifiedFlags ^= (ItemIdentificationType.Potion | ItemIdentificationType.Shield | ItemIdentificationType.Wand | ItemIdentificationType.Weapon);
					break;
				case DungeonUnidentifiableItemType.PotionWeaponShieldAccessory:
					identifiedFlags ^= (ItemIdentificationType.Potion | ItemIdentificationType.Accessory | ItemIdentificationType.Shield | ItemIdentificationType.Wand | ItemIdentificationType.Weapon);
					break;
				case DungeonUnidentifiableItemType.DungeonAll:
					identifiedFlags ^= ItemIdentificationType.Magic | ItemIdentificationType.Potion | ItemIdentificationType.Accessory | ItemIdentificationType.Shield | ItemIdentificationType.Wand | ItemIdentificationType.Weapon;
					break;
				case DungeonUnidentifiableItemType.AccessoryAndWandOfEmpty:
					identifiedFlags ^= ItemIdentificationType.Accessory | ItemIdentificationType.Wand;
					break;
			}

			return identifiedFlags;
		}

		public DungeonItem CreateItem(ItemMaster itemMaster, RandomBase random, ItemIdentificationType itemIdentificationFlags) {
			// Passes the current floor number to the factory and uses the flags argument, not the
			// stored ItemIdentificationFlags.
			return DungeonItemFactory.Create(itemMaster, _dungeonMaster, FloorNumber, random, itemIdentificationFlags);
		}

		public int CurseProbability(ItemCategoryType itemCategory) {
			// Weapons and shields share one probability from the master, accessories have their
			// own, and every other category returns 0.
			switch (itemCategory) {
				case ItemCategoryType.Weapon:
				case ItemCategoryType.Shield:
					return _dungeonMaster.WeaponAndShieldCurseProbability;
				case ItemCategoryType.Accessory:
					return _dungeonMaster.AccessoryCurseProbability;
				default:
					return 0;
			}
		}
	}
}
