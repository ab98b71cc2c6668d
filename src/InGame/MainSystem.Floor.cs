using System;
using System.Collections;
using System.Linq;
using BrateVo.DotRike;
using BrateVo.DotRike.Dialog;
using BrateVo.DotRike.ResourceModel;
using UnityEngine;
using WelneLio.Randoms;

namespace InGame
{
	/// <summary>
	/// MainSystem: フロアを作る・見せる・次のフロアへ移る
	/// </summary>
	public partial class MainSystem
	{
		/// <summary>何ターンごとにフロアに敵が湧くか</summary>
		public const int EnemyPopupTurns = 30;

		/// <summary>HUD が表示しているプレイヤー (プレイヤーを作り直したら HUD もつなぎ直す)</summary>
		private Player _uiPlayer;
		private bool _isScene;
		private int? _expeditionMapChipId;

		private void CreatePopupEnemyManager()
		{
			// The previous floor's manager is disposed before it is replaced.
			_popupEnemyManager?.Dispose();
			// Floors numbered 0 or below get an empty enemy list, and PopupEnemyIf also skips
			// them.
			var floorEnemyMasters = _dungeon.FloorNumber > 0
				? _masterGetter.CollectFloorEnemyMasters(_dungeon.FloorId)
				: new FloorEnemyMaster[0];
			_popupEnemyManager = new PopupEnemyManager(floorEnemyMasters, EnemyPopupTurns);
		}

		/// <summary>今のフロア番号のフロアを作って入る</summary>
		private IEnumerator EnterFloor(bool isScene)
		{
			_state = GameState.FloorEntered;
			// The previous floor's objects are cleared before the new result is added to the
			// lists.
			DisposeFloorObjects();
			CreatePopupEnemyManager();

			_floorBuilder = new FloorBuilder.FloorBuilder(_dungeon, _popupEnemyManager, _masterGetter, Random);
			FloorBuildResult result;
			if (_dungeon.FloorNumber == ExpeditionFloorNumber)
			{
				result = DebugFloorCreator.CreateFloor(ExpeditionFloorNumber, _player, _expeditionMapChipId, this);
			}
			else
			{
				result = _floorBuilder.Build(this);
			}

			_floor = result.Floor;
			// Every floor numbered 0 or below counts as fixed.
			_isFixedFloor = _dungeon.FloorNumber <= 0 || _dungeon.IsFixedFloor(_masterGetter);
			_player.UpdateLoc(result.PlayerLoc);
			_player.UpdateDir(Dir.S);
			_enemies.AddRange(result.Enemies);
			foreach (var e in result.Enemies)
			{
				// Generated enemies use false here. Enemies that pop up later use true.
				e.ApplyInitialSleep(false, Random);
			}
			_fieldItems.AddRange(result.FieldItems);
			foreach (var fi in result.FieldItems)
			{
				IdentifyIfKnownKind(fi.Item);
			}
			_fieldTraps.AddRange(result.FieldTraps);
			_fieldTips.AddRange(result.FieldTips);

			yield return ShowFloor(isScene);

			if (!isScene)
			{
				TakeSnapshot(SnapshotType.FloorMoved);
				SaveInterruptionData();
			}
		}

		/// <summary>作った (または復元した) フロアの見た目を作り、プレイヤーの周りを見せる</summary>
		private IEnumerator ShowFloor(bool isScene)
		{
			_isSpotlightFloor = _floor.IsSpotlight;
			// The map view's random is seeded from the generation seed plus the floor number, so
			// the same seed and floor give the same visuals. For example, seed 100 on floor 3
			// gives 103.
			_mapView = new MapView(_floor.Map, IsBottomFloor, new XorshiftRandom((uint)(_dungeon.FloorGenerationRandomSeed + _dungeon.FloorNumber)));
			// ボスのいるフロアは、ボスを倒すまで階段が出ない (ボスのフロアが続いても、フロアごとに)
			_isBossAlive = _enemies.Any(e => e.IsBoss && !e.IsUseless);
			// Boss state is reset on every floor and recomputed from that floor's enemies.
			_isBossEncountered = false;
			if (_isBossAlive)
			{
				_mapView.HideStairs();
			}
			// Items from the build result were added straight to the list, bypassing AddFieldItem,
			// so their views are created here.
			foreach (var fi in _fieldItems)
			{
				CreateFieldItemView(fi);
			}
			foreach (var trap in _fieldTraps)
			{
				trap.ResetVisible();
			}

			// The HUD is re-initialised only when the player object has changed, and never inside
			// a scene.
			if (_uiPlayer != _player && _uiView != null && !isScene)
			{
				_uiView.Init(_dungeon, _player, _isReplaying, this);
				_uiView.ShowElapsedTime(true);
				_uiPlayer = _player;
			}
			if (_keyPad != null)
			{
				_keyPad.SetLeftHanded(OptionModel.IsLeftHanded);
			}
			SetUiVisible(!isScene);

			_player.SyncCameraPosition();
			if (!isScene)
			{
				_player.ShowDirection(_player.Dir, _floor);
			}
			UpdatePassageSpotlightPosition(_player.Position);
			UpdateSpot(_player.Loc);
			// Starting a floor inside a room runs the same entering steps as walking into one.
			var room = _floor.FindRoom(_player.Loc);
			if (room != null)
			{
				OnRoomEntering(room, _player.Loc);
			}
			UpdateEnemyVisible();
			UpdateFieldObjectsDiscovered();
			UpdateMinimap();

			if (!isScene)
			{
				PlayFloorBgm();
			}
			yield return null;
		}

		private void PlayFloorBgm()
		{
			// Counts any boss, including ones marked IsUseless, unlike _isBossAlive.
			var hasBoss = _enemies.Any(e => e.IsBoss);
			this.PlayExclusive(hasBoss ? Musics.BgmBoss : Musics.GetPlayList(DungeonBgmType.Normal));
		}

		/// <summary>チュートリアルの階は -1, -2, … と下がる</summary>
		private int NextFloorNumber
		{
			// For example, -2 goes to -3, 0 goes to 1, and 4 goes to 5.
			get { return _dungeon.FloorNumber < 0 ? _dungeon.FloorNumber - 1 : _dungeon.FloorNumber + 1; }
		}

		/// <summary>最下層か (チュートリアルは -FloorCount 階)</summary>
		private bool IsLastFloor
		{
			get
			{
				if (_dungeon.FloorNumber < 0)
				{
					// For example, with FloorCount 3, floor -3 is the last floor.
					return -_dungeon.FloorNumber >= _dungeon.FloorCount;
				}
				return _dungeon.FloorNumber >= _dungeon.FloorCount;
			}
		}

		/// <summary>次のフロアへ (最下層ならクリア)。クリアなら true</summary>
		private IEnumerator MoveToNextFloor(Action<bool> setCleared)
		{
			_state = GameState.NextFloorTransition;
			// Lap records and floor rewards apply only to floors numbered above 0.
			if (_dungeon.FloorNumber > 0)
			{
				_dungeon.SetLapRecordSeconds(_dungeon.FloorNumber, (int)_playTimer.ElapsedTime.TotalSeconds);
				yield return OpenFloorRewardIf();
			}

			// Checked after the reward, so the last floor's reward is shown before the clear.
			if (IsLastFloor)
			{
				setCleared(true);
				yield break;
			}

			this.Play(SoundEffects.SystemFloorTransition);
			HideUi();
			yield return new WaitForSeconds(0.5f);

			_player.OnFloorMoving();
			// The number must change before EnterFloor, which builds the floor from it.
			_dungeon.SetFloorNumber(NextFloorNumber);
			_dungeon.ResetFloorTurnCount();
			_actUpdater.Clear();
			_pendingHelpId = null;

			yield return EnterFloor(false);
			setCleared(false);
		}

		/// <summary>踏破したフロアの報酬 (最下層はダンジョンの報酬) を、まだ受け取っていなければ見せて倉庫へ送る (リプレイでは渡さない)</summary>
		private IEnumerator OpenFloorRewardIf()
		{
			// Replays never receive or open rewards.
			var gift = _isReplaying ? null : _model.GetDungeonReward(_dungeon.Id, _dungeon.FloorNumber);
			if (gift == null)
			{
				yield break;
			}
			yield return this.GetDialogGroup().ShowAsync(DialogFactory.CreateOneTimeGiftItem(gift));
			// The reward is marked opened only after its dialog finishes.
			_model.OpenDungeonReward(gift.Id);
		}

		//-------------------------------------------------------------------------
		// 湧き

		/// <summary>プレイヤーから見えない部屋のどこかに敵を1体湧かせる</summary>
		private void PopupEnemyIf()
		{
			if (_popupEnemyManager == null || IsSuppressPopupEnemy || _isScene || _dungeon.FloorNumber <= 0)
			{
				return;
			}
			// With 30 turns, spawns happen on turns 30, 60, and so on. A count of 0 also passes
			// this check.
			if (_dungeon.FloorTurnCount % _popupEnemyManager.EnemyPopupTurns != 0)
			{
				return;
			}
			if (GetPlaceableEnemyRemainCount() <= 0)
			{
				return;
			}
			_popupEnemyManager.StockPopupEnemy(Masters.Enemys, Random, DungeonSettingMaster);
			var enemy = _popupEnemyManager.PopEnemy();
			if (enemy == null)
			{
				return;
			}
			// The spot must be outside the player's room and its entrances, and at Chebyshev
			// distance 3 or more from the player.
			var loc = RandomFreeRoomLoc(enemy, l => !_floor.IsSameRoomIncludeingOuterEntrance(l, _player.Loc) && l.ChebyshevDistance(_player.Loc) > 2);
			if (!loc.HasValue)
			{
				// An enemy that has no place to go is disposed instead of being added.
				enemy.Dispose();
				return;
			}
			enemy.UpdateLoc(loc.Value);
			enemy.ApplyInitialSleep(true, Random);
			AddEnemy(enemy);
		}

		/// <summary>守護者が現れたら、プレイヤーの近くに置く</summary>
		private void SpawnGuardianIf()
		{
			var guardian = _dungeon.GuardianEventManager.TakeOccurred();
			if (guardian == null || !guardian.GuardianEnemyMasterId.HasValue)
			{
				return;
			}
			// Cells within two steps of the player. The second ring repeats cells, including the
			// player's own, and Distinct removes the repeats.
			var locs = _player.Loc.Neighbors().Concat(_player.Loc.Neighbors().SelectMany(e => e.Neighbors())).Distinct()
				.Where(e => CanPlaceCharacter(e)).ToArray();
			if (locs.Length == 0)
			{
				return;
			}
			var loc = locs[Random.Next(locs.Length)];
			PlaceEnemy(guardian.GuardianEnemyMasterId.Value, loc, loc.Toward(_player.Loc), true);
		}
	}
}
