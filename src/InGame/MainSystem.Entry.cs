/*
 * Starts, resumes or replays a dungeon run, or plays a staged scene, and prepares and tears down
 * all per-run state. Each public entry wraps an iterator in RunAsync, which cancels any earlier
 * run and calls Cleanup when the latest run ends. Each iterator calls Setup first. It then builds
 * or restores the Dungeon, timer, achievement recorder, crystal drop counter and Player, and shows
 * or enters the floor before the turn loop runs. RestoreFromInterruptionData rebuilds all of this
 * from saved data, including the floor's enemies, items, traps and tips.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using BrateVo.DotRike;
using GeneratedCommon.Dependency;
using BrateVo.DotRike.Pages.Dungeon;
using BrateVo.DotRike.ResourceModel;
using GeneratedCommon.Tasks;
using UnityEngine;
using WelneLio;
using WelneLio.Audio;
using WelneLio.Randoms;

namespace InGame
{
	/// <summary>
	/// MainSystem: 入口 (新しい冒険、続き、リプレイ、遠征、オープニング、エンディング) と準備・片付け
	/// </summary>
	public partial class MainSystem
	{
		/// <summary>遠征・オープニング・エンディングの場面のフロア番号 (DebugFloorCreator)</summary>
		public const int ExpeditionFloorNumber = -100;
		public const int OpeningFloorNumber = -200;
		public const int EndingFloorNumber = -300;

		private CancellationToken _runCt;
		/// <summary>
		/// Holds the subscriptions made for the current player; Cleanup clears them so a later run
		/// starts without them.
		/// </summary>
		private readonly System.Reactive.Disposables.CompositeDisposable _runDisposables = new System.Reactive.Disposables.CompositeDisposable();

		//-------------------------------------------------------------------------
		// 入口

		/// <summary>新しい冒険を始め、終わる (クリア・死亡・脱出・中断) まで進める</summary>
		public Task StartDungeonAsync(DungeonPageModel model, InterruptionManager interruptionManager, ReplayManager replayManager, DungeonResultManager dungeonResultManager, CancellationToken ct)
		{
			return RunAsync(StartDungeonIterator(model, interruptionManager, replayManager, dungeonResultManager), ct);
		}

		/// <summary>中断データから冒険を続ける</summary>
		public Task ContinueDungeonAsync(DungeonPageModel model, InterruptionManager interruptionManager, ReplayManager replayManager, DungeonResultManager dungeonResultManager, CancellationToken ct)
		{
			return RunAsync(ContinueDungeonIterator(model, interruptionManager, replayManager, dungeonResultManager), ct);
		}

		/// <summary>記録した行動を入力なしで再生する</summary>
		public Task ReplayDungeonAsync(DungeonPageModel model, InterruptionManager interruptionManager, ReplayManager replayManager, CancellationToken ct)
		{
			return RunAsync(ReplayDungeonIterator(model, interruptionManager, replayManager), ct);
		}

		/// <summary>遠征の場面 (報酬のアイテムを見せる)</summary>
		public Task StartExpeditionAsync(DungeonPageModel model, ExpeditionResult expeditionResult, InterruptionManager interruptionManager, int offsetItemId, CancellationToken ct)
		{
			// The expedition's map chip ID is kept only when both the result and its master exist;
			// otherwise it becomes null.
			_expeditionMapChipId = expeditionResult != null && expeditionResult.ExpeditionMaster != null ? expeditionResult.ExpeditionMaster.MapChipId : null;
			return RunAsync(StartSceneIterator(model, interruptionManager, offsetItemId, ExpeditionFloorNumber, CharacterIdOfExpedition(model, expeditionResult), null, null,
				() => new ActPlayerExpedition(_player, expeditionResult, _runCt)), ct);
		}

		/// <summary>オープニングの場面 (妖精たちとの出会い)</summary>
		public Task StartOpeningAsync(DungeonPageModel model, InterruptionManager interruptionManager, int offsetItemId, CancellationToken ct)
		{
			var characterMasterId = model.Masters.DungeonSettingMaster.TutorialCharacterMasterId;
			return RunAsync(StartSceneIterator(model, interruptionManager, offsetItemId, OpeningFloorNumber, characterMasterId, null, null,
				() => new ActPlayerOpening(_player, _runCt)), ct);
		}

		/// <summary>エンディングの場面</summary>
		public Task StartEndingAsync(DungeonPageModel model, InterruptionManager interruptionManager, int offsetItemId, int characterMasterId, int[] equippedItemIds, Item[] baggageItems, CancellationToken ct)
		{
			return RunAsync(StartSceneIterator(model, interruptionManager, offsetItemId, EndingFloorNumber, characterMasterId, equippedItemIds, baggageItems,
				() => new ActPlayerEnding(_player, _runCt)), ct);
		}

		private static int CharacterIdOfExpedition(DungeonPageModel model, ExpeditionResult expeditionResult)
		{
			var id = expeditionResult != null && expeditionResult.Character != null ? expeditionResult.Character.CharacterMasterId : null;
			// Falls back to the tutorial character when there is no result, no character or no ID.
			return id ?? model.Masters.DungeonSettingMaster.TutorialCharacterMasterId;
		}

		/// <summary>
		/// routine を走らせる。前の冒険が走っていれば止め (MainSystem は一度に1つの冒険だけを持つ)、終わったら片付ける
		/// </summary>
		private Task RunAsync(IEnumerator routine, CancellationToken ct)
		{
			// Starting a new run cancels the previous one through its token source.
			if (_runCts != null)
			{
				_runCts.Cancel();
			}
			// The linked source cancels when either the caller's token or a later RunAsync
			// cancels.
			_runCts = CancellationTokenSource.CreateLinkedTokenSource(ct);
			_runCt = _runCts.Token;
			// Each run gets an ID. The continuation cleans up only while its ID is still the
			// latest, so a superseded run that finishes late does not tear down the newer run's
			// state. Faults are rethrown after that check.
			var runId = ++_runId;
			return TaskHelper.StartCoroutine(routine, _runCt, gameObject)
				.Then(t =>
				{
					if (runId == _runId)
					{
						Cleanup();
					}
					if (t.IsFaulted)
					{
						t.ThrowIfException();
					}
				});
		}

		private CancellationTokenSource _runCts;
		private int _runId;

		/// <summary>ページと一緒に壊されるときは、走っている冒険を止めて片付ける</summary>
		protected override void OnDestroyInternal()
		{
			base.OnDestroyInternal();
			if (_runCts != null)
			{
				_runCts.Cancel();
				// Bumping the ID stops the pending continuation from running Cleanup a second
				// time.
				_runId++;
				Cleanup();
			}
		}

		//-------------------------------------------------------------------------
		// 新しい冒険

		private IEnumerator StartDungeonIterator(DungeonPageModel model, InterruptionManager im, ReplayManager rm, DungeonResultManager drm)
		{
			Setup(model, im, rm, drm, false);

			var dungeonMaster = Masters.GetDungeon(model.SelectedDungeonMasterId);
			var characterMaster = Masters.Characters.First(e => e.Id == model.SelectedCharacterMasterId);
			var setting = Masters.DungeonSettingMaster;
			// A fresh XorshiftRandom draws a new floor seed for each new adventure.
			var floorSeed = new XorshiftRandom().Next(int.MaxValue);
			// Any selected floor above 1 counts as a checkpoint start.
			var isStartFromCheckpoint = model.SelectedFloorNumber > 1;

			// 冒険の途中で倉庫へ入るフロアの報酬は、家のアイテムの次の番号からになるので、冒険のアイテムはその後ろから
			var rewardItemCount = dungeonMaster.DungeonRewards?.Sum(x => x.GiftMaster.Items.Length) ?? 0;
			_dungeon = new Dungeon(dungeonMaster, characterMaster, Masters.Items, Masters.Aliass.First(), model.OffsetItemId + rewardItemCount, floorSeed, null,
				setting.ActionLimitInfos, setting.GuardianEvents, isStartFromCheckpoint);
			if (dungeonMaster.IsTutorial)
			{
				// チュートリアルの階は -1, -2, … (DebugFloorCreator の固定フロア)
				_dungeon.SetFloorNumber(-1);
			}
			else if (isStartFromCheckpoint)
			{
				_dungeon.SetFloorNumber(model.SelectedFloorNumber);
			}

			_playTimer = new PlayTimer();
			_achievementRecorder = new DungeonAchievementRecorder(Masters);
			_enemyCrystalDropCountdownManager = new EnemyCrystalDropCountdownManager();

			// 持ち込めないダンジョンは手ぶら、初期レベルのあるダンジョンはそのレベルから
			_player = CreatePlayer(characterMaster, Math.Max(model.PlayerLevel, dungeonMaster.InitialLevel ?? 1));
			// The level above is the larger of the model's level and the dungeon's initial level,
			// so 1 and 5 give 5; without an initial level it is at least 1. Items are loaded only
			// when the dungeon allows bringing them.
			if (dungeonMaster.CanBringItem)
			{
				InitPlayerItems(model.BaggageItems, model.EquippedItemIds);
			}
			AfterPlayerCreated();

			// Help plays only after the floor is entered: the checkpoint help first, then any help
			// the dungeon set on entry.
			yield return EnterFloor(false);

			if (isStartFromCheckpoint)
			{
				yield return PlayHelpIf(HelpIdGetter.StartDungeonFromCheckpoint);
			}
			if (_dungeon.EnteredHelpMasterId.HasValue)
			{
				yield return PlayHelpIf(_dungeon.EnteredHelpMasterId.Value);
			}

			yield return RunDungeon();
		}

		//-------------------------------------------------------------------------
		// 続き

		private IEnumerator ContinueDungeonIterator(DungeonPageModel model, InterruptionManager im, ReplayManager rm, DungeonResultManager drm)
		{
			Setup(model, im, rm, drm, false);
			var data = im.Read();
			RestoreFromInterruptionData(data);
			_state = GameState.ContinueFromInterruptionData;

			// 中断データには敵の追う相手などが残らないので、リプレイはここから取り直す
			TakeSnapshot(SnapshotType.FloorEventOccured);
			yield return ShowFloor(false);

			yield return RunDungeon();
		}

		//-------------------------------------------------------------------------
		// リプレイ

		private IEnumerator ReplayDungeonIterator(DungeonPageModel model, InterruptionManager im, ReplayManager rm)
		{
			// Replays pass isReplaying as true and no result manager. Without start data the
			// iterator ends at once, and Cleanup follows through RunAsync.
			Setup(model, im, rm, null, true);
			var data = rm.ReplayStartData;
			if (data == null)
			{
				yield break;
			}
			RestoreFromInterruptionData(data);

			yield return ShowFloor(false);

			yield return RunDungeon();
		}

		//-------------------------------------------------------------------------
		// 遠征・オープニング・エンディング

		private IEnumerator StartSceneIterator(DungeonPageModel model, InterruptionManager im, int offsetItemId, int floorNumber, int characterMasterId, int[] equippedItemIds, Item[] baggageItems, Func<Act> createAct)
		{
			Setup(model, im, null, null, false);
			// _isScene is set after Setup because Setup resets it to false.
			_isScene = true;

			// Scenes use the first tutorial dungeon, or the first dungeon when none is marked.
			// They use the matching character, or the first character, at level 1.
			var dungeonMaster = Masters.Dungeons.FirstOrDefault(e => e.IsTutorial) ?? Masters.Dungeons.First();
			var characterMaster = Masters.Characters.FirstOrDefault(e => e.Id == characterMasterId) ?? Masters.Characters.First();
			var setting = Masters.DungeonSettingMaster;
			_dungeon = new Dungeon(dungeonMaster, characterMaster, Masters.Items, Masters.Aliass.First(), offsetItemId, new XorshiftRandom().Next(int.MaxValue), null,
				setting.ActionLimitInfos, setting.GuardianEvents, false);
			_dungeon.SetFloorNumber(floorNumber);

			_playTimer = new PlayTimer();
			_achievementRecorder = new DungeonAchievementRecorder(Masters);
			_enemyCrystalDropCountdownManager = new EnemyCrystalDropCountdownManager();

			_player = CreatePlayer(characterMaster, 1);
			if (baggageItems != null)
			{
				InitPlayerItems(baggageItems, equippedItemIds ?? new int[0]);
			}
			AfterPlayerCreated();

			yield return EnterFloor(true);
			HideUi();
			_playTimer.Start();

			_actUpdater.Clear();
			_player.OnTurnStart();
			_actUpdater.Add(createAct());
			// The act from createAct is updated once per frame. The scene ends as soon as an
			// update returns anything other than Running or JustFinishedAct.
			while (true)
			{
				var result = _actUpdater.Update(_player, _enemies, _floor, _strategy, _dungeon.SquallEventManager, _dungeon.GuardianEventManager, this);
				if (result == ActUpdateResultType.Running || result == ActUpdateResultType.JustFinishedAct)
				{
					yield return null;
					continue;
				}
				break;
			}
			_playTimer.Stop();

			// The opening is marked as read only after the loop ends.
			if (floorNumber == OpeningFloorNumber)
			{
				// オープニングを見た (スキップも含む)
				_model.DungeonModel.SetOpeningRead();
			}
		}

		//-------------------------------------------------------------------------
		// 準備

		private void Setup(DungeonPageModel model, InterruptionManager im, ReplayManager rm, DungeonResultManager drm, bool isReplaying)
		{
			// Cleanup runs first, so state from any earlier run is disposed before the fields are
			// replaced.
			Cleanup();

			_model = model;
			_interruptionManager = im;
			_replayManager = rm;
			_dungeonResultManager = drm;
			_isReplaying = isReplaying;
			_isScene = false;
			_isFinished = false;
			_pendingHelpId = null;
			_state = GameState.None;

			// The logger given to MasterGetter prefixes its messages with [MainSystem].
			_masterGetter = new MasterGetter(model.Masters, new Logger("MainSystem"));
			_msg = new MessageManager(_messageView);
			_helpManager = GetDataBagValue<HelpManager>();

			Global.SpriteStudioView = GetDataBagValue<Transform>("SpriteStudioCameraView");
			CreateLayers();

		}

		/// <summary>マップ・アイテム・灯りのレイヤーを SpriteStudio のカメラの下に、ミニマップのレイヤーをミニマップの窓に置く</summary>
		private void CreateLayers()
		{
			// Existing layers are destroyed first. The map, item and spotlight layers are parented
			// only when the SpriteStudio view exists, and the minimap layer only when the minimap
			// view exists. SetParent with false keeps each layer's local transform.
			LayerManager.DestroyAll();
			var parent = Global.SpriteStudioView;
			if (parent != null)
			{
				LayerManager.GetLayer(LayerName.Map).transform.SetParent(parent, false);
				LayerManager.GetLayer(LayerName.ItemLayer).transform.SetParent(parent, false);
				LayerManager.GetLayer(LayerName.Spotlight).transform.SetParent(parent, false);
			}
			var minimap = LayerManager.GetLayer(LayerName.Minimap);
			if (_miniMapView != null)
			{
				minimap.transform.SetParent(_miniMapView.transform, false);
				_miniMapView.UpdateLayout();
			}
		}

		/// <summary>キャラクターのマスタからプレイヤーを作る (level から経験値を決める)</summary>
		private Player CreatePlayer(CharacterMaster characterMaster, int level)
		{
			var setting = Masters.DungeonSettingMaster;
			var expTable = _masterGetter.PlayerExpTable;
			// Level 1 or lower starts at 0 exp; higher levels take the table's amount for that
			// level.
			var exp = level > 1 ? expTable.GetExpRequipedToLevel(level) : 0;
			var ss = SSCharacter.Create(CharacterType.Player, characterMaster.ImageId);
			return new Player(
				characterMaster.Name,
				new HpData(characterMaster.InitialHp, characterMaster.InitialHp),
				new SatietyData(100, 100),
				new SatietyUpdater(0),
				characterMaster.Power,
				characterMaster.Power,
				characterMaster.ItemMaxCount,
				characterMaster.CrystalMaxCount,
				characterMaster.Abilities ?? new Ability[0],
				exp,
				0,
				Loc.Zero,
				Dir.S,
				false,
				new int[0],
				0,
				ss,
				setting,
				expTable);
		}

		/// <summary>持ち込んだアイテムを持たせ、装備していたものを装備する</summary>
		private void InitPlayerItems(Item[] baggageItems, int[] equippedItemIds)
		{
			// Null baggage leaves the player with no items and nothing equipped.
			if (baggageItems == null)
			{
				return;
			}
			var items = baggageItems.Select(e => DungeonItemFactory.CreateFromItem(e, e.ItemMaster, ItemIdentificationType.All)).ToArray();
			_player.InitItems(items);
			EquipItems(items, equippedItemIds);
		}

		private void EquipItems(IEnumerable<DungeonItem> items, int[] equippedItemIds)
		{
			if (equippedItemIds == null)
			{
				return;
			}
			// Items are equipped when their Id appears in equippedItemIds. Categories other than
			// weapon, shield, accessory and arrow stay unequipped.
			foreach (var item in items.Where(e => equippedItemIds.Contains(e.Id)))
			{
				switch (item.Type)
				{
					case ItemCategoryType.Weapon: _player.EquipWeapon(item); break;
					case ItemCategoryType.Shield: _player.EquipShield(item); break;
					case ItemCategoryType.Accessory: _player.EquipAccessory(item); break;
					case ItemCategoryType.Arrow: _player.EquipArrow(item); break;
				}
			}
		}

		private void AfterPlayerCreated()
		{
			// Both subscriptions go into _runDisposables, so Cleanup ends them with the run.
			_player.SetCallback(OnPlayerStatusAdded, OnPlayerStatusRemoved);
			_runDisposables.Add(_player.ItemIdentificationManager.ObserveIdentify().Subscribe(e => OnItemKindIdentified(e.Value)));
			_runDisposables.Add(_player.ObserveItemSorted.Subscribe(_ =>
			{
				if (_replayManager != null)
				{
					_replayManager.ItemSorted = true;
				}
			}));
			// RestoreFromInterruptionData calls CreatePopupEnemyManager after this method; calling
			// this later would drop the new manager.
			_popupEnemyManager = null;
		}

		private void OnPlayerStatusAdded(StatusType statusType)
		{
			// A status change can alter the spot, enemy visibility and which field objects are
			// discovered, so all three are refreshed.
			UpdateSpot(_player.Loc);
			UpdateEnemyVisible();
			UpdateFieldObjectsDiscovered();
		}

		private void OnPlayerStatusRemoved(StatusType statusType)
		{
			UpdateSpot(_player.Loc);
			UpdateEnemyVisible();
			UpdateFieldObjectsDiscovered();
		}

		//-------------------------------------------------------------------------
		// 中断データからの復元

		private void RestoreFromInterruptionData(DungeonInterruptionData data)
		{
			// The order matters. The dungeon and player come first, the floor is built from the
			// dungeon, and enemies, items, traps and tips are added last, once the player is
			// placed.
			data.SetRepository(Masters);
			_dungeon = Dungeon.FromInterruptionData(data, Masters);
			_playTimer = new PlayTimer(data.ElapsedTime);
			_achievementRecorder = new DungeonAchievementRecorder(Masters, data.EnemyAchievements, data.ItemAchievements);
			_enemyCrystalDropCountdownManager = new EnemyCrystalDropCountdownManager(data.EnemyCrystalDropCountdownCounter);

			var pd = data.PlayerInterruptionData;
			var characterMaster = _dungeon.CharacterMaster;
			var setting = Masters.DungeonSettingMaster;
			var ss = SSCharacter.Create(CharacterType.Player, characterMaster.ImageId);
			_player = new Player(
				characterMaster.Name,
				new HpData(pd.Hp, pd.MaxHp),
				new SatietyData(pd.Satiety, pd.MaxSatiety),
				new SatietyUpdater(pd.SatietyInternal),
				pd.Power,
				pd.MaxPower,
				characterMaster.ItemMaxCount,
				characterMaster.CrystalMaxCount,
				characterMaster.Abilities ?? new Ability[0],
				pd.Exp,
				pd.Gold,
				Loc.From(pd.Loc),
				pd.Dir,
				pd.IsSkinDiving,
				pd.IdentifiedItemMasterIds ?? new int[0],
				pd.HpNaturalHealingFraction,
				ss,
				setting,
				_masterGetter.PlayerExpTable);
			var items = DungeonItemFactory.CreateFromInterruptionData(pd, Masters.Items.ToArray());
			_player.InitItems(items);
			EquipItems(items, pd.EquipmentItemIds);
			_player.RestoreStatus(pd.StatusData, pd.DoubleSpeedStep);
			if (_replayManager != null)
			{
				_replayManager.ItemSorted = pd.ItemSortedOnTurn;
			}
			AfterPlayerCreated();

			CreatePopupEnemyManager();
			_floorBuilder = new FloorBuilder.FloorBuilder(_dungeon, _popupEnemyManager, _masterGetter, Random);
			// Positive floors are restored together with the saved minimap; floor 0 and below are
			// rebuilt instead.
			if (_dungeon.FloorNumber > 0)
			{
				_floor = _floorBuilder.Restore(data.Minimap, this);
			}
			else
			{
				// チュートリアルなどの固定フロアは作り直して、物の配置だけ中断データのものにする
				// (作るときの乱数・HP の書き換えと、作られた物は捨てる)
				var randomState = new byte[Random.StateLength];
				// The buffer is sized by Random.StateLength, and the state is loaded after Build,
				// so draws made inside Build are undone.
				Random.SaveState(randomState);
				var hp = _player.Hp;
				var built = _floorBuilder.Build(this);
				_player.UpdateHp(hp);
				Random.LoadState(randomState);
				foreach (var e in built.Enemies)
				{
					e.Dispose();
				}
				foreach (var t in built.FieldTraps)
				{
					t.Dispose();
				}
				_floor = built.Floor;
				if (data.Minimap != null)
				{
					_floor.Minimap.Restore(_floor.Map.MapData, data.Minimap);
				}
			}
			// Floor 0 and below always count as fixed; positive floors ask the dungeon.
			_isFixedFloor = _dungeon.FloorNumber <= 0 || _dungeon.IsFixedFloor(_masterGetter);

			if (data.EnemyHouseRoomNo.HasValue)
			{
				// A saved enemy-house room number with no matching room is ignored.
				var room = _floor.Rooms.FirstOrDefault(e => e.Id == data.EnemyHouseRoomNo.Value);
				if (room != null)
				{
					room.IsEnemyHouse = true;
					room.IsEntered = data.EnemyHouseVisited;
				}
			}

			// The player is placed only after the floor exists.
			_player.UpdateLoc(Loc.From(pd.Loc));
			_player.UpdateDir(pd.Dir);

			// Enemies, items, traps and tips whose master is not found are skipped. A null array
			// counts as empty.
			foreach (var ed in data.EnemyInterruptionDataArray ?? new EnemyInterruptionData[0])
			{
				var master = _masterGetter.FindEnemyMaster(ed.EnemyMasterId);
				if (master == null)
				{
					continue;
				}
				_enemies.Add(EnemyFactory.Create(ed, master, setting));
			}

			foreach (var id in data.ItemInterruptionDataArray ?? new ItemInterruptionData[0])
			{
				var master = _masterGetter.FindItemMaster(id.Item.ItemMasterId);
				if (master == null)
				{
					continue;
				}
				var item = DungeonItemFactory.CreateFromInterruptionData(id, master);
				var fi = new FieldItemContentModel(item, Loc.From(id.Loc));
				if (id.IsDiscovered)
				{
					fi.OnDiscovered(false);
				}
				_fieldItems.Add(fi);
			}

			foreach (var td in data.TrapInterruptionDataArray ?? new TrapInterruptionData[0])
			{
				var master = _masterGetter.FindTrapMaster(td.TrapId);
				if (master != null)
				{
					_fieldTraps.Add(FieldTrapFactory.Create(td, master));
				}
			}

			foreach (var tips in data.TipsInterruptionDataArray ?? new TipsInterruptionData[0])
			{
				var master = _masterGetter.FindTipsMaster(tips.TipsId);
				if (master != null)
				{
					_fieldTips.Add(new FieldTips(master, Loc.From(tips.Loc)));
				}
			}
		}

		//-------------------------------------------------------------------------
		// 片付け

		private void Cleanup()
		{
			// Subscriptions are cleared first, then the floor objects, the player, the popup
			// manager, the timer, the layers and the pending acts.
			_runDisposables.Clear();
			DisposeFloorObjects();
			if (_player != null)
			{
				_player.Dispose();
				_player = null;
			}
			_popupEnemyManager?.Dispose();
			_popupEnemyManager = null;
			_playTimer = null;
			LayerManager.DestroyAll();
			_actUpdater.Clear();
		}

		private static void DestroyLayerChildren(string layerName)
		{
			var layer = LayerManager.GetLayer(layerName);
			// Unity's Destroy takes effect at the end of the frame, so destroying children while
			// iterating them skips none.
			foreach (Transform child in layer.transform)
			{
				Destroy(child.gameObject);
			}
		}

		/// <summary>フロアの物 (敵・アイテム・罠・マップの見た目) を片付ける</summary>
		private void DisposeFloorObjects()
		{
			foreach (var e in _enemies)
			{
				e.Dispose();
			}
			_enemies.Clear();
			// Iterating a copy lets RemoveFieldItem change _fieldItems during the loop.
			foreach (var fi in _fieldItems.ToArray())
			{
				RemoveFieldItem(fi);
			}
			_fieldItems.Clear();
			foreach (var t in _fieldTraps)
			{
				t.Dispose();
			}
			_fieldTraps.Clear();
			_fieldTips.Clear();
			_mapView?.Dispose();
			_mapView = null;
			// マップのチップと灯りは層に残るので消す (MapSpotlight は作り直す)
			DestroyLayerChildren(LayerName.Map);
			DestroyLayerChildren(LayerName.Spotlight);
			if (_floor != null)
			{
				_floor.ClearMinimapObjects();
			}
			// Resetting the reveal flag makes the next floor start with normal visibility rules.
			_isEnemyRevealed = false;
		}
	}
}
