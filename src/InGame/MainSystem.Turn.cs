/*
 * Runs the dungeon turn by turn until the run ends. RunDungeon repeats RunTurn until _isFinished
 * is set or _runCt is cancelled, then saves the result. In each turn, BeginTurn resets the
 * per-turn flags and the turn-start events run. The player's act then comes from replay, forced
 * sleep or input, and _actUpdater is stepped every frame until it reports a stop such as death,
 * the next floor or an escape. Acts call back into OnPlayerActFinished, which spends act counts,
 * records the replay and queues foot item and trap acts after a move. EndTurn applies turn-end
 * effects, saves interruption data, shows tips and help, and offers the stairs. Death, clear and
 * escape all end through Finish.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using BrateVo.DotRike;
using BrateVo.DotRike.Dialog;
using TaskNavigation.Navigatables.Dialogs;
using BrateVo.DotRike.ResourceModel;
using GeneratedCommon.Tasks;
using UnityEngine;

namespace InGame
{
	/// <summary>
	/// MainSystem: ターンの進行 (入力 → プレイヤーの行動 → ActUpdater → 敵の行動 → ターンの終わり)、死亡・脱出・クリア
	/// </summary>
	public partial class MainSystem
	{
		/// <summary>
		/// OnPlayerActFinished proceeds only when this act reports IsFinished.
		/// </summary>
		private Act _currentPlayerAct;
		/// <summary>
		/// True from the moment the player's act is added until OnPlayerActFinished handles it;
		/// while it is true, RunTurn chooses no new act.
		/// </summary>
		private bool _playerActPending;
		/// <summary>
		/// EndTurn offers the stairs only when the player moved this turn.
		/// </summary>
		private bool _playerMovedThisTurn;
		/// <summary>
		/// The loops in RunDungeon and RunTurn stop on this. It is set by Finish and by the end of
		/// a replay.
		/// </summary>
		private bool _isFinished;
		/// <summary>
		/// It stays null when the run ends without an outcome (replay end), and RunDungeon then
		/// saves nothing.
		/// </summary>
		private DungeonResultType? _resultType;
		/// <summary>
		/// OnBossDiedIf sets this when a devil boss dies, and RunTurnStartEvents consumes it at the
		/// next turn start.
		/// </summary>
		private TurnStartEvent _turnStartEvent = TurnStartEvent.None;
		/// <summary>
		/// OnBossDiedIf does nothing while this is false, and clears it once no live boss remains.
		/// </summary>
		private bool _isBossAlive;
		/// <summary>
		/// Set by the first visible boss, so the encounter event plays once per run.
		/// </summary>
		private bool _isBossEncountered;

		//-------------------------------------------------------------------------
		// 走らせる

		/// <summary>冒険が終わる (結果が決まる、または中断する) までターンを回す</summary>
		private IEnumerator RunDungeon()
		{
			_playTimer.Start();
			while (!_isFinished)
			{
				// Cancellation leaves immediately, skipping the timer stop and the save below.
				if (_runCt.IsCancellationRequested)
				{
					yield break;
				}
				yield return RunTurn();
			}
			_playTimer.Stop();

			// Replays never save a result, and neither does a run that ended without a result
			// type.
			if (_resultType.HasValue && !_isReplaying && _dungeonResultManager != null)
			{
				SaveResult(_resultType.Value);
			}
		}

		/// <summary>1ターン</summary>
		private IEnumerator RunTurn()
		{
			BeginTurn();
			yield return RunTurnStartEvents();

			while (!_isFinished)
			{
				// プレイヤーの行動を決める
				if (_player.ActCount > 0 && !_playerActPending)
				{
					Act act = null;
					if (_isReplaying)
					{
						yield return NextReplayAct(a => act = a);
					}
					else if (PlayerCannotAct())
					{
						act = new ActPlayerSleep(_player);
					}
					else
					{
						yield return WaitInputAct(a => act = a);
					}
					// Choosing the act can itself end the run (a finished replay) or coincide with
					// cancellation; the turn is then abandoned with no act.
					if (_isFinished || _runCt.IsCancellationRequested)
					{
						yield break;
					}
					// When HP is already zero after the act is chosen, death handling runs and the
					// act is not used.
					if (_player.Hp <= 0)
					{
						yield return OnPlayerDied();
						yield break;
					}
					if (_debugFloorRequest.HasValue)
					{
						yield return DebugMoveFloorIf();
						yield break;
					}
					// Replay stairs descent, signalled by NextReplayAct.
					if (_floorChangedByInput)
					{
						// 足元のコマンドで階段を降りた：新しいフロアのターンから
						_floorChangedByInput = false;
						yield break;
					}
					// No act was produced, so the loop asks again.
					if (act == null)
					{
						continue;
					}
					_currentPlayerAct = act;
					_playerActPending = true;
					_actUpdater.Add(act);
				}

				// 行動を進める
				_state = GameState.Act;
				ActUpdateResultType result;
				while (true)
				{
					// Running means some act still needs frames, so one frame passes before the
					// next step.
					result = _actUpdater.Update(_player, _enemies, _floor, _strategy, _dungeon.SquallEventManager, _dungeon.GuardianEventManager, this);
					if (result == ActUpdateResultType.Running)
					{
						yield return null;
						continue;
					}
					// After each finished act, enemy passive reactions are queued before stepping
					// again.
					if (result == ActUpdateResultType.JustFinishedAct)
					{
						// 行動のあとの敵の受け身 (爆発・分裂)
						PassiveEnemyActionIf();
						continue;
					}
					// Help requested by a player move (such as stepping on a trap) plays here, in
					// the middle of the turn, and then stepping resumes.
					if (result == ActUpdateResultType.JustFinishedPlayerMoveActAndPlayDramaRequested)
					{
						yield return PlayPendingHelp();
						continue;
					}
					break;
				}

				switch (result)
				{
					case ActUpdateResultType.PlayerDied:
						yield return OnPlayerDied();
						yield break;

					case ActUpdateResultType.MoveNextFloorRequested:
						// Running acts finish before the floor changes or the run ends, so no act
						// outlives its floor.
						yield return WaitRunningActs();
						yield return GoNextFloor();
						yield break;

					case ActUpdateResultType.EscapeDungeonWithAllItemsRequested:
						yield return WaitRunningActs();
						Finish(DungeonResultType.EscapeWithAllItems);
						yield break;

					case ActUpdateResultType.EscapeDungeonWithOnlyEquipmentsRequested:
						yield return WaitRunningActs();
						Finish(DungeonResultType.EscapeWithOnlyEquipments);
						yield break;

					case ActUpdateResultType.EscapeDungeonWithOnlyWeaponAndShieldRequested:
						yield return WaitRunningActs();
						Finish(DungeonResultType.EscapeWithOnlyWeaponAndShield);
						yield break;
				}

				// HP is checked again for results not handled above, such as damage during a
				// normal act.
				if (_player.Hp <= 0)
				{
					yield return OnPlayerDied();
					yield break;
				}

				// 倍速ならもう一度
				if (_player.ActCount > 0)
				{
					continue;
				}
				break;
			}

			// A turn that ended the run skips turn-end processing.
			if (!_isFinished)
			{
				yield return EndTurn();
			}
		}

		private IEnumerator WaitRunningActs()
		{
			// The updater is polled each frame until it reports no act still running.
			while (_actUpdater.WaitForRunningAct(this))
			{
				yield return null;
			}
		}

		/// <summary>眠り・麻痺などで、プレイヤーが自分で動けない</summary>
		private bool PlayerCannotAct()
		{
			// Sleep-family status or paralysis makes RunTurn use a sleep act instead of waiting
			// for input.
			return _player.IsStatusSleepFamily() || _player.IsStatus(StatusType.Paralysis);
		}

		private void BeginTurn()
		{
			_state = GameState.TurnStart;
			// The updater and all per-turn flags are reset before the player's turn start, so
			// nothing from the last turn carries over.
			_actUpdater.Clear();
			_playerActPending = false;
			_playerMovedThisTurn = false;
			_currentPlayerAct = null;
			_player.OnTurnStart();
			// 倍速の1回目のあとで中断していたら、使った分を引いて続ける
			var usedStep = _player.DoubleSpeedStep;
			_player.DoubleSpeedStep = null;
			// Example: a saved step of 1 with ActCount 2 after OnTurnStart consumes 1, leaves 1,
			// and keeps the step for later saves. With ActCount 1 or less, the step is dropped.
			if (usedStep.HasValue && usedStep.Value > 0 && _player.ActCount > 1)
			{
				_player.ConsumeActCount(usedStep.Value);
				_player.DoubleSpeedStep = usedStep;
			}
			// Useless enemies get no turn-start processing.
			for (int i = 0; i < _enemies.Count; i++)
			{
				if (!_enemies[i].IsUseless)
				{
					_enemies[i].OnTurnStart();
				}
			}
		}

		/// <summary>ターンの初めの出来事 (ボスとの遭遇、悪魔を倒したあとの魔女)</summary>
		private IEnumerator RunTurnStartEvents()
		{
			// The encounter is checked only until it happens once, and never in replay.
			if (!_isBossEncountered && !_isReplaying)
			{
				// Only a boss that is live and visible from the player triggers the encounter.
				var boss = _enemies.FirstOrDefault(e => e.IsBoss && !e.IsUseless && IsVisibleFromPlayer(e));
				if (boss != null)
				{
					_isBossEncountered = true;
					_state = GameState.TurnStartEvent;
					HideUi();
					// The UI is hidden before the event; the boss HP bar is then started without
					// waiting for it.
					yield return DungeonEvent.EncounterBoss(boss, false, PlayEncounterBossDrama, this);
					// ボスの HP の帯
					boss.CreateBossHpProgressAsync().FireAndForget();
				}
			}

			// The event is cleared even during replay, so it cannot fire on a later turn.
			if (_turnStartEvent != TurnStartEvent.None)
			{
				var ev = _turnStartEvent;
				_turnStartEvent = TurnStartEvent.None;
				if (!_isReplaying)
				{
					_state = GameState.TurnStartEvent;
					// The flag picks between the two witch event variants set by OnBossDiedIf.
					yield return DungeonEvent.StartWitchEvent(ev == TurnStartEvent.WitchEventInDevilFloor, this);
				}
			}
		}

		//-------------------------------------------------------------------------
		// 行動から呼ばれる

		/// <summary>
		/// プレイヤーの行動が終わった (ActPlayerBase.OnFinished)。入力からの行動なら行動回数を使い、リプレイに記録し、
		/// 移動なら足元 (アイテム・罠・階段) を調べる
		/// </summary>
		public void OnPlayerActFinished()
		{
			// The early return makes extra or early calls harmless: after the first full call
			// _playerActPending is false, so a repeat does nothing.
			if (!_playerActPending || _currentPlayerAct == null || !_currentPlayerAct.IsFinished)
			{
				return;
			}
			var act = _currentPlayerAct;
			_playerActPending = false;

			_player.ConsumeActCount(act.ConsumptionActCount);
			// 倍速で行動が残っているなら、何回使ったかを中断データのために覚える
			_player.DoubleSpeedStep = _player.ActCount > 0 ? (_player.DoubleSpeedStep ?? 0) + act.ConsumptionActCount : null;
			// Only live play records acts; a replay never records into itself.
			if (_replayManager != null && !_isReplaying)
			{
				_replayManager.Record(act.ToPlayerActRecord());
			}
			PassiveEnemyActionIf();

			var move = act as ActPlayerMove;
			if (move != null)
			{
				_playerMovedThisTurn = true;
				// These two flags shape how OnPlayerMoved and EndTurn treat the move.
				_isSteppingMove = move.IsStepping;
				_isDashing = move.WalkingMode == WalkingMode.Dash;
				OnPlayerMoved();
			}
		}

		/// <summary>プレイヤーが動いたあと (灯りと部屋は ActPlayerMove が合わせる)：見つけた物、足元のアイテム・罠・ヒント</summary>
		private void OnPlayerMoved()
		{
			var loc = _player.Loc;
			UpdateEnemyVisible();
			UpdateFieldObjectsDiscovered();
			UpdateMinimap();

			// A stepping move skips pickup, traps and tips on the new tile.
			if (_isSteppingMove)
			{
				return;
			}

			// 足元のアイテム
			var fieldItem = FindFieldItem(loc);
			if (fieldItem != null)
			{
				// A mimic triggers its encounter instead of a pickup.
				if (fieldItem.Item.IsMimic)
				{
					_actUpdater.Add(new ActPlayerEncounterMimic(_player, fieldItem));
				}
				else if (!_isDashing || fieldItem.Item.IsGold)
				{
					_actUpdater.Add(new ActPlayerTakeFootItem(_player, fieldItem));
				}
			}

			// 足元の罠
			var trap = FindFieldTrap(loc);
			if (trap != null)
			{
				_actUpdater.Add(new ActPlayerFireTrap(_player, trap));
				// The trap help is only stored; it plays after the move, or at EndTurn.
				RequestHelp(HelpIdGetter.TrapFired);
			}

			// 足元のヒント
			var tips = FindFieldTips(loc);
			if (tips != null)
			{
				// Tips wait until EndTurn, where they are shown outside replay.
				_pendingTips = tips;
			}
		}

		private FieldTips _pendingTips;
		private bool _isSteppingMove;
		private bool _isDashing;

		/// <summary>1ターンが経ったか (プレイヤーがこのターンの行動をすべて使った)。毒・スコール・守護者の判定に使う</summary>
		public bool IsElapseTurn()
		{
			// True once the player has no act counts left this turn.
			return _player.ActCount <= 0;
		}

		/// <summary>敵の受け身の行動 (爆発・分裂・ワープ) を、最優先の行動として積む</summary>
		public void PassiveEnemyActionIf()
		{
			for (int i = 0; i < _enemies.Count; i++)
			{
				var enemy = _enemies[i];
				// Useless enemies and enemies without a pending reaction are skipped.
				if (enemy.IsUseless || enemy.PassiveAct == EnemyPassiveAct.None)
				{
					continue;
				}
				var passive = enemy.PassiveAct;
				// The reaction is cleared before it is queued, so a second scan before it runs
				// does not queue it twice.
				enemy.ClearPassiveAct();
				// Highest priority lets the reaction run before acts already waiting in the
				// updater.
				_actUpdater.Add(new ActEnemyPassive(enemy, passive), ActPriority.Highest);
			}
		}

		/// <summary>敵の受け身の行動 (MainSystem だけが作る)</summary>
		private sealed class ActEnemyPassive : Act
		{
			private readonly Enemy _enemy;
			private readonly EnemyPassiveAct _passiveAct;

			public ActEnemyPassive(Enemy enemy, EnemyPassiveAct passiveAct)
				: base(enemy)
			{
				_enemy = enemy;
				_passiveAct = passiveAct;
			}

			/// <summary>
			/// The act is invalid once its enemy has become useless.
			/// </summary>
			public override bool IsInvalid()
			{
				return _enemy.IsUseless;
			}

			protected override IEnumerator Run(MainSystem sys)
			{
				switch (_passiveAct)
				{
					case EnemyPassiveAct.Blast:
						{
							// The exploding enemy's other neighbours are split by whether their
							// strategy is Blast, and the two groups are passed separately to
							// ProcBlast.
							var part = sys.CollectNeighborEnemies(_enemy.Loc).Where(e => e != _enemy)
								.Partition(e => e.StrategyType == StrategyType.Blast);
							var blastDamage = new BlastDamage(BlastDamageType.HpHalf);
							// The callback passed to ProcBlast sets this act's Blocking to false
							// when invoked.
							var blast = new ProcBlast(() => Blocking = false);
							yield return blast.Execute(_enemy, part.Item2, part.Item1, blastDamage, sys);
						}
						break;
					case EnemyPassiveAct.Division:
						if (_enemy.Skill != null)
						{
							// Division runs the enemy's skill against the player; an enemy without
							// a skill does nothing.
							yield return _enemy.Skill.Hit(sys.Player, _enemy, sys);
						}
						break;
					case EnemyPassiveAct.Warp:
						yield return sys.Warp(_enemy);
						break;
				}
			}
		}

		//-------------------------------------------------------------------------
		// ターンの終わり

		private IEnumerator EndTurn()
		{
			_state = GameState.TurnEnding;
			// The turn number is read before IncreaseTurnCount, so turn-end effects see the turn
			// that is ending.
			var turn = _dungeon.DungeonTurnCount;
			_player.OnTurnEnd(turn, true, Random);
			for (int i = 0; i < _enemies.Count; i++)
			{
				if (!_enemies[i].IsUseless)
				{
					_enemies[i].OnTurnEnd(turn, true, Random);
				}
			}

			// This must run before RemoveDeadEnemies, because OnBossDiedIf looks for the dead
			// devil boss in _enemies to choose the witch event.
			yield return OnBossDiedIf();
			RemoveDeadEnemies();
			_dungeon.IncreaseTurnCount();
			PopupEnemyIf();
			SpawnGuardianIf();
			UpdateEnemyVisible();
			UpdateMinimap();

			// Turn-end effects can kill the player, for example by poison or hunger.
			if (_player.Hp <= 0)
			{
				yield return OnPlayerDied();
				yield break;
			}

			// 中断データ
			if (_actUpdater.ShouldSaveInterruptionData)
			{
				SaveInterruptionData();
			}
			_state = GameState.TurnEnded;

			// ヒント
			if (_pendingTips != null)
			{
				// The tips are cleared even in replay, so they never show late.
				var tips = _pendingTips;
				_pendingTips = null;
				if (!_isReplaying)
				{
					yield return ShowTips(tips);
				}
			}

			// 解説 (HP・満腹度が少ない、拾ったアイテムなど)
			if (_player.IsAlertHp)
			{
				// Only one help can be pending. If the trap help is already waiting, both alerts
				// are dropped; otherwise the HP alert wins over the satiety alert.
				RequestHelp(HelpIdGetter.PlayerHpAlert);
			}
			if (_player.IsAlertSatiety)
			{
				RequestHelp(HelpIdGetter.PlayerSatietyAlert);
			}
			yield return PlayPendingHelp();

			// 階段
			if (_playerMovedThisTurn && !_isSteppingMove && _player.Loc == _floor.StairsLoc && (_mapView == null || _mapView.IsStairsVisible))
			{
				yield return ConfirmStairs();
			}
		}

		/// <summary>ボスが倒れたら、階段を見せ、リプレイを残す</summary>
		private IEnumerator OnBossDiedIf()
		{
			if (!_isBossAlive)
			{
				yield break;
			}
			// A boss that is still live keeps the boss state.
			if (_enemies.Any(e => e.IsBoss && !e.IsUseless))
			{
				yield break;
			}
			_isBossAlive = false;
			_state = GameState.BossDied;
			// The devil lookup does not exclude useless enemies, so the dead devil boss is still
			// found here.
			var devil = _enemies.FirstOrDefault(e => e.IsBoss && e.IsDevil);
			if (devil != null)
			{
				_state = GameState.DevilDied;
				// The Devil image selects the devil-floor witch event; any other devil selects the
				// devil-dragon variant.
				_turnStartEvent = devil.ImageId == EnemyImageId.Devil ? TurnStartEvent.WitchEventInDevilFloor : TurnStartEvent.WitchEventInDevilDragonFloor;
			}
			_replayManager?.SaveBossDeathReplayData();
			this.Play(SoundEffects.EnemyBossDeath);
			this.PlayExclusive(Musics.GetPlayList(DungeonBgmType.Normal));
			if (_mapView != null && !_mapView.IsStairsVisible)
			{
				this.Play(SoundEffects.CrystalStairsAppearance);
				_mapView.ShowStairs();
			}
			// A short pause lets the boss death sound and stairs reveal play before the turn
			// continues.
			yield return new WaitForSeconds(0.5f);
		}

		/// <summary>階段に乗った：降りるか聞く (リプレイでは記録に従う)</summary>
		private IEnumerator ConfirmStairs()
		{
			_state = GameState.ConfirmStairsDialog;
			bool descend;
			if (_isReplaying)
			{
				// In replay, the player descends only if the next record is the stairs record. It
				// is consumed here, so NextReplayAct does not read it again.
				var next = _replayManager.PeekRecord();
				descend = next != null && next.Type == PlayerActType.None;
				if (descend)
				{
					_replayManager.NextRecord();
				}
			}
			else
			{
				var message = IsLastFloor ? TermDefinition.DungeonPage.ConfirmDungeonComplete : TermDefinition.DungeonPage.ConfirmDownStairs;
				var t = this.GetDialogGroup().ShowAsync(message, CommonDialogMode.YesNo);
				yield return t;
				// A cancelled or faulted dialog counts as No.
				descend = t.Status == TaskStatus.RanToCompletion && t.Result;
				// The descent record uses the None type, which NextReplayAct and the replay branch
				// above read as going down the stairs.
				if (descend && _replayManager != null)
				{
					// 階段を降りたことをリプレイに残す
					_replayManager.Record(new PlayerActRecord(PlayerActType.None, _player.Dir));
				}
			}
			if (descend)
			{
				yield return GoNextFloor();
			}
		}

		private IEnumerator GoNextFloor()
		{
			var cleared = false;
			// MoveToNextFloor reports through the callback whether the move cleared the dungeon.
			yield return MoveToNextFloor(c => cleared = c);
			if (cleared)
			{
				yield return OnDungeonCleared();
			}
		}

		private IEnumerator OnDungeonCleared()
		{
			this.PlayExclusive(SoundEffects.SystemVictory);
			// The clear help plays before Finish, only when the dungeon defines one.
			if (_dungeon.ClearedHelpMasterId.HasValue)
			{
				yield return PlayHelpIf(_dungeon.ClearedHelpMasterId.Value);
			}
			Finish(DungeonResultType.GameClear);
		}

		//-------------------------------------------------------------------------
		// 死亡

		private IEnumerator OnPlayerDied()
		{
			_state = GameState.PlayerDie_WaitForRunningAct;
			// Running acts finish first, then the updater is cleared, so nothing acts after the
			// death.
			yield return WaitRunningActs();
			_actUpdater.Clear();
			_playerActPending = false;

			// 復活のアイテム
			DungeonItem reviveItem;
			// A revive item cancels the death: it is removed and its effect played. The method
			// returns without Finish, so RunDungeon goes on to the next turn.
			if (_player.HasItem(SkillType.Revive, false, out reviveItem))
			{
				_state = GameState.PlayerRevive;
				_player.RemoveItem(reviveItem);
				Message(string.Format(TermDefinition.DungeonPage.UseGoldFormat, MessageManager.MessageItemName(reviveItem)));
				yield return _player.EffectRevive(this);
				_player.Revive();
				yield break;
			}

			Message(string.Format(TermDefinition.DungeonPage.DefeatPlayerMessageFormat, _player.Name));
			this.Play(SoundEffects.PlayerDie);
			yield return _player.ActionDie(Stubs.Nop);

			// In the tutorial the player always comes back to life after the help, and the run
			// goes on.
			if (IsTutorialDungeon)
			{
				_state = GameState.PlayerReviveInTutorial;
				yield return PlayHelpIf(HelpIdGetter.PlayerDiedAndReviveInTutorial);
				_player.Revive();
				_player.PlayWalk();
				yield break;
			}

			// The puzzle retry is offered only outside replay. Answering No, or closing the
			// dialog, falls through to game over.
			if (IsPuzzleDungeon && !_isReplaying)
			{
				_state = GameState.PlayerDiedInPuzzle;
				var t = this.GetDialogGroup().ShowAsync(TermDefinition.DungeonPage.ConfirmRetryPuzzle, CommonDialogMode.YesNo);
				yield return t;
				if (t.Status == TaskStatus.RanToCompletion && t.Result)
				{
					yield return RetryFloor();
					yield break;
				}
			}

			// Ordinary death: help (outside replay), then the GameOver result.
			_state = GameState.PlayerDie;
			if (!_isReplaying)
			{
				yield return PlayHelpIf(HelpIdGetter.PlayerDied);
			}
			Finish(DungeonResultType.GameOver);
		}

		/// <summary>このフロアの初めからやり直す (パズル)</summary>
		private IEnumerator RetryFloor()
		{
			// Without a snapshot of the floor start, a retry ends as game over.
			var start = _replayManager?.FloorStartSnapshot;
			if (start == null)
			{
				Finish(DungeonResultType.GameOver);
				yield break;
			}
			// The current floor objects and player are disposed before the snapshot rebuilds them.
			DisposeFloorObjects();
			if (_player != null)
			{
				_player.Dispose();
			}
			RestoreFromInterruptionData(start);
			yield return ShowFloor(false);
			// 行動によらずに状態が戻ったので、リプレイはここから取り直す
			TakeSnapshot(SnapshotType.FloorEventOccured);
			// Saving right after the retry means a resumed run starts from the retried floor.
			SaveInterruptionData();
		}

		/// <summary>冒険を終える (結果が決まった)</summary>
		private void Finish(DungeonResultType resultType)
		{
			// The loops exit on _isFinished, and RunDungeon saves _resultType.
			_resultType = resultType;
			_isFinished = true;
			_state = GameState.None;
		}

		//-------------------------------------------------------------------------
		// 保存

		/// <summary>中断データを保存する (リプレイ・場面では保存しない)</summary>
		private void SaveInterruptionData()
		{
			// Nothing is saved during replay or a scene, or when either manager is missing.
			if (_isReplaying || _isScene || _interruptionManager == null || _replayManager == null)
			{
				return;
			}
			_interruptionManager.Save(ToInterruptionData(), _replayManager);
		}

		private void TakeSnapshot(SnapshotType type)
		{
			if (_isReplaying || _isScene || _replayManager == null)
			{
				return;
			}
			_replayManager.TakeSnapshot(type, ToInterruptionData());
		}

		/// <summary>状態を書き換えたあと (デバッグ)、リプレイの起点と中断データを取り直す</summary>
		public void SaveSnapshot()
		{
			TakeSnapshot(SnapshotType.FloorEventOccured);
			SaveInterruptionData();
		}

		/// <summary>今の状態の中断データ</summary>
		public DungeonInterruptionData ToInterruptionData()
		{
			// Useless enemies are left out of the saved data, and a new ReplayManager is used when
			// none exists.
			return _dungeon.ToInterruptionData(_player, _enemies.Where(e => !e.IsUseless).ToList(), _fieldItems, _fieldTraps, _fieldTips, _floor,
				_replayManager ?? new ReplayManager(), _playTimer, _achievementRecorder, _enemyCrystalDropCountdownManager);
		}

		//-------------------------------------------------------------------------
		// フレームごと

		private void Update()
		{
			// The elapsed play time is published every frame once the timer exists.
			if (_playTimer != null)
			{
				_elapsedTime.Value = _playTimer.ElapsedTime;
			}
		}
	}
}
