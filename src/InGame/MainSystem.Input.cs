/*
 * Turns key pad commands and dialog choices into at most one player Act per input wait.
 * WaitInputAct is a coroutine: it first continues a running dash without waiting; otherwise it
 * enables the key pad, polls it each frame and hands each command to HandleCommand. HandleCommand
 * either builds an Act directly or runs a dialog chain (item window, foot command, menu) that may
 * build one. Results come back through Action<Act> callbacks because iterators cannot return
 * values. Commands that produce no Act put the state back to WaitInput and the loop keeps waiting.
 * The loop ends instead when play finishes or the floor changes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using BrateVo.DotRike;
using BrateVo.DotRike.Dialog;
using TaskNavigation.Navigatables.Dialogs;
using BrateVo.DotRike.Pages;
using BrateVo.DotRike.Pages.Dungeon;
using BrateVo.DotRike.ResourceModel;
using UnityEngine;

namespace InGame
{
	/// <summary>
	/// MainSystem: 入力 (パッド・ダイアログ) からプレイヤーの行動を作る
	/// </summary>
	public partial class MainSystem
	{
		/// <summary>投げたアイテムが飛ぶ距離</summary>
		public const int ThrowRange = 10;

		/// <summary>
		/// Scroll position of the item window, saved when an item is selected so the window reopens
		/// where it was left.
		/// </summary>
		private float _itemScrollPosition = 1f;
		/// <summary>
		/// Holds the dash direction only while dashing; CreateMoveAct sets it and StopDash clears
		/// it.
		/// </summary>
		private Dir? _dashDir;
		/// <summary>
		/// Set by ShowFootCommand after the stairs dialog when the floor number changed or play
		/// finished. WaitInputAct stops waiting when it is true.
		/// </summary>
		private bool _floorChangedByInput;
		private bool _isMinimapShown;

		private DialogModelFactory DialogFactory
		{
			// Read from the data bag on each access.
			get { return GetDataBagValue<DialogModelFactory>(); }
		}

		//-------------------------------------------------------------------------
		// 入力待ち

		/// <summary>入力を待ち、プレイヤーの行動を1つ作る (メニューの操作など行動にならない入力はここで片付ける)</summary>
		private IEnumerator WaitInputAct(Action<Act> setAct)
		{
			// ダッシュの続き
			if (_isDashing && _dashDir.HasValue)
			{
				// A dash step is produced without touching the key pad. When the dash can no
				// longer continue, the dash is stopped and normal input takes over.
				if (CanContinueDash(_dashDir.Value))
				{
					setAct(CreateMoveAct(_dashDir.Value, WalkingMode.Dash));
					yield break;
				}
				StopDash();
			}

			_state = GameState.WaitInput;
			if (_keyPad != null)
			{
				// Clear drops commands queued before this wait.
				_keyPad.Clear();
				_keyPad.IsInputEnabled = true;
			}
			try
			{
				// Each pass yields null once, so the pad is polled one time per frame until the
				// run finishes or is cancelled.
				while (!_isFinished && !_runCt.IsCancellationRequested)
				{
					// デバッグメニューでの死亡・フロア移動
					if (_player.Hp <= 0 || _debugFloorRequest.HasValue)
					{
						// Leaves with no Act, so callers must handle the case where setAct was
						// never called.
						yield break;
					}
					KeyPad.Command command;
					if (_keyPad != null && _keyPad.TryTakeCommand(out command))
					{
						// Input is disabled while a command is handled, so presses during dialogs
						// are not queued.
						_keyPad.IsInputEnabled = false;
						Act act = null;
						yield return HandleCommand(command, a => act = a);
						if (act != null)
						{
							setAct(act);
							yield break;
						}
						// No Act came back. The wait ends if play finished or the stairs changed
						// the floor; otherwise input is re-enabled.
						if (_isFinished || _floorChangedByInput)
						{
							yield break;
						}
						// Handlers change _state for their dialogs, so it is set back before
						// waiting again.
						_state = GameState.WaitInput;
						_keyPad.IsInputEnabled = true;
					}
					yield return null;
				}
			}
			finally
			{
				// The finally block also runs when the iterator is disposed early, so the pad is
				// never left enabled after the wait.
				if (_keyPad != null)
				{
					_keyPad.IsInputEnabled = false;
				}
			}
		}

		private IEnumerator HandleCommand(KeyPad.Command command, Action<Act> setAct)
		{
			// Any command other than Map closes the minimap info before it is handled; Map toggles
			// the info instead.
			if (_isMinimapShown && command.Type != KeyPad.CommandType.Map)
			{
				HideMinimapInfo();
			}

			switch (command.Type)
			{
				case KeyPad.CommandType.Move:
					setAct(CommandMove(command.Dir));
					break;
				case KeyPad.CommandType.Turn:
					// Turning only changes facing and never produces an Act.
					_state = GameState.ChangeInDirection;
					_player.UpdateDir(command.Dir);
					_player.PlayWalk(command.Dir);
					_player.ShowDirection(command.Dir, _floor);
					break;
				case KeyPad.CommandType.Attack:
					setAct(CommandAttack());
					break;
				case KeyPad.CommandType.Shoot:
					setAct(CommandShoot());
					break;
				case KeyPad.CommandType.Step:
					setAct(CreateMoveAct(_player.Dir, WalkingMode.Stepping));
					break;
				case KeyPad.CommandType.Item:
					yield return ShowItemWindow(false, setAct);
					break;
				case KeyPad.CommandType.Crystal:
					yield return ShowItemWindow(true, setAct);
					break;
				case KeyPad.CommandType.Foot:
					yield return ShowFootCommand(setAct);
					break;
				case KeyPad.CommandType.Menu:
					yield return ShowMenu(setAct);
					break;
				case KeyPad.CommandType.Debug:
					_state = GameState.DisplayDialog;
					yield return this.GetDialogGroup().ShowAsync(DialogFactory.CreateDebugDungeon(this, _dungeon));
					break;
				case KeyPad.CommandType.Map:
					if (_isMinimapShown)
					{
						HideMinimapInfo();
					}
					else
					{
						ShowMinimapInfo();
					}
					break;
			}
		}

		//-------------------------------------------------------------------------
		// 移動・攻撃

		private Act CreateMoveAct(Dir dir, WalkingMode mode)
		{
			// Walking clears both flags, and the dash direction is kept only for a dash.
			_isSteppingMove = mode == WalkingMode.Stepping;
			_isDashing = mode == WalkingMode.Dash;
			_dashDir = _isDashing ? dir : null;
			return new ActPlayerMove(_player, dir, mode);
		}

		/// <summary>dir へ歩く。進めなければ向きだけ変える。目の前が話せる相手なら話しかける</summary>
		private Act CommandMove(Dir dir)
		{
			// Facing is updated even when no move follows.
			_player.UpdateDir(dir);
			_player.ShowDirection(dir, _floor);
			var front = _player.Loc.Forward(dir);
			var enemy = FindEnemy(front);
			if (enemy != null)
			{
				// An NPC in front is talked to only when a direct attack toward it is possible.
				// Any other enemy in front just plays the walk animation and yields no Act, so
				// bumping never attacks.
				if (enemy is Npc && _floor.CanDirectAttack(_player.Loc, dir))
				{
					return new ActPlayerTalkTo(_player, enemy);
				}
				_player.PlayWalk(dir);
				return null;
			}
			// The move is blocked unless CanAdvance allows it normally or, while skin diving, with
			// its third argument set to true.
			if (!_floor.CanAdvance(_player.Loc, dir, false) && !(_player.IsSkinDiving && _floor.CanAdvance(_player.Loc, dir, true)))
			{
				_player.PlayWalk(dir);
				return null;
			}
			// 設定でダッシュを切っていれば歩くだけ
			var mode = _keyPad != null && _keyPad.IsDashMode && !OptionModel.IsDashModeDisabled ? WalkingMode.Dash : WalkingMode.Walking;
			if (mode == WalkingMode.Dash)
			{
				RequestHelp(HelpIdGetter.DashButtonPressed);
			}
			return CreateMoveAct(dir, mode);
		}

		/// <summary>ダッシュを続けるか (敵が見えず、足元に何もなく、分かれ道や部屋の出入口でない)</summary>
		private bool CanContinueDash(Dir dir)
		{
			// Each check ends the dash. It stops when the player has no actions left or cannot
			// act, stands on an item, trap or the stairs, sees any non-useless enemy, or has HP or
			// satiety on alert.
			if (_player.ActCount <= 0 || PlayerCannotAct())
			{
				return false;
			}
			var loc = _player.Loc;
			if (FindFieldItem(loc) != null || FindFieldTrap(loc) != null || loc == _floor.StairsLoc)
			{
				return false;
			}
			if (_enemies.Any(e => !e.IsUseless && e.Visible))
			{
				return false;
			}
			if (_player.IsAlertHp || _player.IsAlertSatiety)
			{
				return false;
			}
			var room = _floor.FindRoom(loc);
			// Room entrances, inside or outside, stop the dash.
			if (room != null && (room.IsInnerEntrance(loc) || room.IsOuterEntrance(loc)))
			{
				return false;
			}
			// In a corridor, more than 2 passages means a fork. For example, a T junction with 3
			// stops the dash.
			if (room == null && _floor.GetNumberOfPassages(loc) > 2)
			{
				return false;
			}
			var front = loc.Forward(dir);
			// Finally the cell ahead must be open and free of enemies.
			return _floor.CanAdvance(loc, dir, false) && FindEnemy(front) == null;
		}

		private void StopDash()
		{
			_isDashing = false;
			_dashDir = null;
		}

		private Act CommandAttack()
		{
			StopDash();
			var target = FindEnemy(_player.Front());
			// An NPC in front is always talked to, even when out of reach. Other targets are
			// attacked only when reachable; otherwise the player swings at nothing.
			if (target != null && target is Npc)
			{
				return new ActPlayerTalkTo(_player, target);
			}
			if (target != null && _player.IsReachAttack(_player.Dir, _floor))
			{
				return new ActPlayerAttack(_player, target);
			}
			return new ActPlayerSwing(_player);
		}

		private Act CommandShoot()
		{
			StopDash();
			// Without arrows, only a message is shown; the null Act keeps the wait going.
			if (!_player.IsEquipArrow())
			{
				Message(TermDefinition.DungeonPage.YouAreNotEquippedWithArrows);
				return null;
			}
			return new ActPlayerShootArrow(_player, FindFrontCharacter(_player.Loc, _player.Dir));
		}

		//-------------------------------------------------------------------------
		// アイテム

		private IEnumerator ShowItemWindow(bool isCrystal, Action<Act> setAct)
		{
			StopDash();
			_state = GameState.DisplayItemWindow;
			this.Play(SoundEffects.PlayerDisplayItemWindow);
			// The window opens at the saved scroll position.
			var t = this.GetDialogGroup().ShowAsync<DungeonItemSelectionDialogResult>(DialogFactory.CreateDungeonItemSelection(_player, isCrystal, _itemScrollPosition));
			yield return t;
			// A cancelled or faulted dialog produces no Act.
			if (t.Status != TaskStatus.RanToCompletion)
			{
				yield break;
			}
			var result = t.Result;
			switch (result.Type)
			{
				case DungeonItemSelectionDialogResult.ResultType.ShowFoot:
					yield return ShowFootCommand(setAct);
					break;
				case DungeonItemSelectionDialogResult.ResultType.SelectItem:
					_itemScrollPosition = result.ScrollPosition;
					yield return ShowItemOperation(result.SelectedItem, setAct);
					break;
			}
		}

		/// <summary>持ち物1つの操作 (使う・投げる・置く・交換)</summary>
		private IEnumerator ShowItemOperation(DungeonItem item, Action<Act> setAct)
		{
			// The foot item is passed as a lambda, so the dialog looks it up when it needs it
			// rather than at creation.
			var model = DialogFactory.CreateDungeonItemOperation(_player, item, false, () => FindFieldItem(_player.Loc));
			var t = this.GetDialogGroup().ShowAsync<ItemActionType>(model);
			yield return t;
			if (t.Status != TaskStatus.RanToCompletion)
			{
				yield break;
			}
			switch (t.Result)
			{
				case ItemActionType.Use:
					yield return UseOwnItem(item, setAct);
					break;
				case ItemActionType.Throw:
					// A cursed equipped item cannot be thrown or put down; a message is shown and
					// no Act is set.
					if (_player.IsEquipItem(item) && item.IsCursed)
					{
						_msg.CursedEquipmentItemAction();
						break;
					}
					setAct(new ActPlayerThrowItem(_player, item, FindFrontCharacter(_player.Loc, _player.Dir, ThrowRange)));
					break;
				case ItemActionType.Put:
					if (_player.IsEquipItem(item) && item.IsCursed)
					{
						_msg.CursedEquipmentItemAction();
						break;
					}
					// Putting an item requires the player's own cell to pass CanPlaceItem, which
					// rejects stairs, traps and cells that already hold an item.
					if (!CanPlaceItem(_player.Loc))
					{
						Message(TermDefinition.DungeonPage.CanNotPutItem);
						break;
					}
					setAct(new ActPlayerPutItem(_player, item));
					break;
				case ItemActionType.Exchange:
					{
						// The foot item is looked up again; when it is gone, exchanging produces
						// no Act.
						var foot = FindFieldItem(_player.Loc);
						if (foot != null)
						{
							setAct(new ActPlayerSwapFootItem(_player, item.Id, foot));
						}
					}
					break;
			}
		}

		private static bool IsEquippable(DungeonItem item)
		{
			return item.IsWeapon || item.IsShield || item.IsAccessory || item.IsArrow;
		}

		/// <summary>持ち物を使う (装備品なら装備、杖なら振る、対象を選ぶものなら選ばせる)</summary>
		private IEnumerator UseOwnItem(DungeonItem item, Action<Act> setAct)
		{
			// The checks run in order: equippable items are equipped, wands are zapped forward,
			// identified target-selecting items ask for a target, and anything else is used
			// without a target.
			if (IsEquippable(item))
			{
				setAct(new ActPlayerEquipItem(_player, item));
				yield break;
			}
			if (item.IsWand)
			{
				setAct(new ActPlayerUseWand(_player, item, FindFrontCharacter(_player.Loc, _player.Dir)));
				yield break;
			}
			// Unidentified items skip target selection even when their skill needs one, and are
			// used with a null target.
			if (item.SkillExecuteType == SkillExecuteType.TargetSelection && !item.IsUnidentified)
			{
				DungeonItem target = null;
				// The item being used is excluded from its own candidate list.
				yield return SelectTargetItem(item, _player.Items.Where(e => e != item), x => target = x);
				// A cancelled selection leaves target null and produces no Act.
				if (target != null)
				{
					setAct(new ActPlayerUseItem(_player, item, target));
				}
				yield break;
			}
			setAct(new ActPlayerUseItem(_player, item, null));
		}

		/// <summary>対象を選ぶアイテムの、対象の種類</summary>
		private static DungeonItemOperationMode ToOperationMode(DungeonItem item)
		{
			// Skills not listed map to Normal, for which every item qualifies as a target.
			switch (item.SkillId)
			{
				case SkillType.IdentifyItem: return DungeonItemOperationMode.IdentifyItem;
				case SkillType.RemoveCurse: return DungeonItemOperationMode.RemoveCurse;
				case SkillType.RepairEquipment: return DungeonItemOperationMode.RepairEquipment;
				case SkillType.CrystalIncreaseUsageCountForWand: return DungeonItemOperationMode.IncreaseUsageCountForWand;
				case SkillType.CrystalRedrawBonusAbility: return DungeonItemOperationMode.RedrawBonusAbility;
				default: return DungeonItemOperationMode.Normal;
			}
		}

		private static bool IsTargetCandidate(DungeonItemOperationMode mode, DungeonItem e)
		{
			switch (mode)
			{
				case DungeonItemOperationMode.IdentifyItem: return e.IsUnidentified;
				case DungeonItemOperationMode.RemoveCurse: return e.IsCursed;
				case DungeonItemOperationMode.RepairEquipment: return e.IsWeapon || e.IsShield;
				case DungeonItemOperationMode.IncreaseUsageCountForWand: return e.IsWand;
				// Redrawing needs equipment that already has a bonus ability.
				case DungeonItemOperationMode.RedrawBonusAbility: return (e.IsWeapon || e.IsShield || e.IsAccessory) && e.BonusAbility != null;
				default: return true;
			}
		}

		/// <summary>対象のアイテムを選ばせ、確認してから返す (やめたら null)</summary>
		private IEnumerator SelectTargetItem(DungeonItem item, IEnumerable<DungeonItem> items, Action<DungeonItem> setTarget)
		{
			var mode = ToOperationMode(item);
			var candidates = items.Where(e => IsTargetCandidate(mode, e)).ToArray();
			// With no candidates, a per-mode message is shown. The wand-count and redraw modes
			// fall through to the generic nothing-happened message.
			if (candidates.Length == 0)
			{
				switch (mode)
				{
					case DungeonItemOperationMode.IdentifyItem: Message(TermDefinition.DungeonPage.YouDoNotHaveUnidentifiedItem); break;
					case DungeonItemOperationMode.RemoveCurse: Message(TermDefinition.DungeonPage.YouDoNotHaveCursedItem); break;
					case DungeonItemOperationMode.RepairEquipment: Message(TermDefinition.DungeonPage.NotEquippedWeaponMessage); break;
					default: Message(TermDefinition.DungeonPage.NothingHappened); break;
				}
				yield break;
			}

			var t = this.GetDialogGroup().ShowAsync<DungeonItem>(DialogFactory.CreateDungeonTargetItemSelection(mode, candidates));
			yield return t;
			// A cancelled or empty choice ends without a target.
			if (t.Status != TaskStatus.RanToCompletion || t.Result == null)
			{
				yield break;
			}
			var target = t.Result;
			var confirm = this.GetDialogGroup().ShowAsync<ItemActionType>(DialogFactory.CreateDungeonItemOperation(mode, _player, target));
			yield return confirm;
			// A second dialog confirms the choice, and only a Use answer hands the target back.
			if (confirm.Status == TaskStatus.RanToCompletion && confirm.Result == ItemActionType.Use)
			{
				setTarget(target);
			}
		}

		//-------------------------------------------------------------------------
		// 足元

		/// <summary>足元のコマンド (アイテム・罠・階段)</summary>
		private IEnumerator ShowFootCommand(Action<Act> setAct)
		{
			// Priority runs item, then discovered trap, then stairs, then hint; undiscovered traps
			// are passed over.
			StopDash();
			var loc = _player.Loc;
			var fieldItem = FindFieldItem(loc);
			if (fieldItem != null)
			{
				_state = GameState.DisplayFootItemCommandWindow;
				yield return ShowFootItemOperation(fieldItem, setAct);
				yield break;
			}
			var trap = FindFieldTrap(loc);
			if (trap != null && trap.IsDiscovered)
			{
				_state = GameState.DisplayFootTrapCommandWindow;
				var t = this.GetDialogGroup().ShowAsync<TrapActionType>(DialogFactory.CreateDungeonTrapOperation(trap.Trap));
				yield return t;
				if (t.Status == TaskStatus.RanToCompletion && t.Result == TrapActionType.Fire)
				{
					setAct(new ActPlayerFireTrap(_player, trap, true));
				}
				yield break;
			}
			// The stairs respond only when the stairs are visible on the map view, or when there
			// is no map view.
			if (loc == _floor.StairsLoc && (_mapView == null || _mapView.IsStairsVisible))
			{
				// The floor number is captured before confirming, so a change or a finished run
				// can be detected afterwards.
				var floorNumber = _dungeon.FloorNumber;
				yield return ConfirmStairs();
				_floorChangedByInput = _isFinished || floorNumber != _dungeon.FloorNumber;
				yield break;
			}
			var tips = FindFieldTips(loc);
			if (tips != null)
			{
				yield return ShowTips(tips);
			}
		}

		private IEnumerator ShowFootItemOperation(FieldItemContentModel fieldItem, Action<Act> setAct)
		{
			var model = DialogFactory.CreateDungeonItemOperation(_player, fieldItem.Item, true, () => FindFieldItem(_player.Loc));
			var t = this.GetDialogGroup().ShowAsync<ItemActionType>(model);
			yield return t;
			if (t.Status != TaskStatus.RanToCompletion)
			{
				yield break;
			}
			var item = fieldItem.Item;
			switch (t.Result)
			{
				case ItemActionType.Take:
					setAct(new ActPlayerTakeFootItem(_player, fieldItem));
					break;
				case ItemActionType.Throw:
					setAct(new ActPlayerThrowFootItem(_player, fieldItem, FindFrontCharacter(_player.Loc, _player.Dir, ThrowRange)));
					break;
				case ItemActionType.Use:
					if (item.IsWand)
					{
						setAct(new ActPlayerUseFootWand(_player, fieldItem, FindFrontCharacter(_player.Loc, _player.Dir)));
					}
					else if (item.SkillExecuteType == SkillExecuteType.TargetSelection && !item.IsUnidentified)
					{
						DungeonItem target = null;
						// Unlike an owned item, a floor item is not in the inventory, so every
						// inventory item is a candidate.
						yield return SelectTargetItem(item, _player.Items, x => target = x);
						if (target != null)
						{
							setAct(new ActPlayerUseFootItem(_player, fieldItem, target));
						}
					}
					else
					{
						setAct(new ActPlayerUseFootItem(_player, fieldItem, null));
					}
					break;
			}
		}

		private IEnumerator ShowTips(FieldTips tips)
		{
			// The previous state is saved and restored, so the hint dialog does not disturb the
			// caller's state.
			var state = _state;
			_state = GameState.DisplayDialog;
			yield return this.GetDialogGroup().ShowAsync(DialogFactory.CreateDungeonTips(tips.TipsMaster));
			_state = state;
		}

		//-------------------------------------------------------------------------
		// メニュー

		private IEnumerator ShowMenu(Action<Act> setAct)
		{
			StopDash();
			_state = GameState.DisplayDialog;
			var t = this.GetDialogGroup().ShowAsync<DungeonMenuDialogResult>(DialogFactory.CreateDungeonMenu(IsTutorialDungeon));
			yield return t;
			// A cancelled menu or a null result ends without an Act.
			if (t.Status != TaskStatus.RanToCompletion || t.Result == null)
			{
				yield break;
			}
			var factory = DialogFactory;
			var dg = this.GetDialogGroup();
			switch (t.Result.Type)
			{
				case DungeonMenuType.ShowFoot:
					yield return ShowFootCommand(setAct);
					break;
				case DungeonMenuType.ShowStatus:
					{
						var expTable = _masterGetter.PlayerExpTable;
						// Experience left to the next level, clamped at 0. For example, 120
						// required for the next level with Exp 95 gives 25.
						var nextExp = Math.Max(0, expTable.GetExpRequipedToLevel(_player.LevelValue + 1) - _player.Exp);
						// An empty portrait path is passed when the character has no actor.
						var actorPath = _dungeon.CharacterMaster.Actor != null ? _dungeon.CharacterMaster.Actor.GetPortraitPath(Masters.DramaSettingMaster) : string.Empty;
						yield return dg.ShowAsync(factory.CreateDungeonCharacterStatus(_player, _dungeon.DungeonTurnCount, nextExp, _playTimer, actorPath));
					}
					break;
				case DungeonMenuType.ShowMessageHistory:
					yield return dg.ShowAsync(factory.CreateDungeonMessageHistory(_msg.History.ToArray()));
					break;
				case DungeonMenuType.ShowDungeonInterruption:
					{
						var confirm = dg.ShowAsync(TermDefinition.DungeonPage.ConfirmInterruption, CommonDialogMode.YesNo);
						yield return confirm;
						if (confirm.Status == TaskStatus.RanToCompletion && confirm.Result)
						{
							// The run is interrupted only on a completed Yes answer.
							Interrupt();
						}
					}
					break;
				case DungeonMenuType.ShowDungeonGiveUp:
					yield return ConfirmGiveUp();
					break;
				case DungeonMenuType.ShowSettings:
					yield return dg.ShowAsync(factory.CreateDungeonSetting());
					if (_keyPad != null)
					{
						// The left-handed option is reapplied after settings close, since it may
						// have changed there.
						_keyPad.SetLeftHanded(OptionModel.IsLeftHanded);
					}
					break;
				case DungeonMenuType.ShowEnemyGallery:
					yield return dg.ShowAsync(factory.CreateGallerySelection(GalleryMasterType.Enemy, _achievementRecorder));
					break;
				case DungeonMenuType.ShowItemGallery:
					yield return dg.ShowAsync(factory.CreateGallerySelection(GalleryMasterType.Item, _achievementRecorder));
					break;
				case DungeonMenuType.ShowEquipmentGallery:
					yield return dg.ShowAsync(factory.CreateGallerySelection(GalleryMasterType.Equipment, _achievementRecorder));
					break;
			}
		}

		/// <summary>あきらめる (2度確かめる)</summary>
		private IEnumerator ConfirmGiveUp()
		{
			var dg = this.GetDialogGroup();
			// The puzzle check comes first, then boss rush, then the normal message.
			var message = IsPuzzleDungeon ? TermDefinition.DungeonPage.ConfirmGiveUpPuzzle
				: IsBossRushDungeon ? TermDefinition.DungeonPage.ConfirmGiveUpBossRush
				: TermDefinition.DungeonPage.ConfirmGiveUp;
			var first = dg.ShowAsync(message, CommonDialogMode.YesNo);
			yield return first;
			if (first.Status != TaskStatus.RanToCompletion || !first.Result)
			{
				yield break;
			}
			var again = dg.ShowAsync(TermDefinition.DungeonPage.ConfirmGiveUpAgain, CommonDialogMode.YesNo);
			yield return again;
			if (again.Status == TaskStatus.RanToCompletion && again.Result)
			{
				// Only two Yes answers in a row finish the run as QuitMiddle.
				Finish(DungeonResultType.QuitMiddle);
			}
		}

		/// <summary>中断する：今の状態を保存して、結果を残さずに終わる (続きから遊べる)</summary>
		private void Interrupt()
		{
			SaveInterruptionData();
			// A null result type means no result is recorded, and _isFinished makes WaitInputAct
			// stop waiting.
			_resultType = null;
			_isFinished = true;
		}

		//-------------------------------------------------------------------------
		// ミニマップ

		private void ShowMinimapInfo()
		{
			// The minimap gets its own state while shown; HideMinimapInfo always sets the state
			// back to WaitInput.
			_state = GameState.DisplayMinimap;
			_isMinimapShown = true;
			if (_miniMapView != null)
			{
				_miniMapView.ShowMinimapInfo(_dungeon.DungeonName);
			}
		}

		private void HideMinimapInfo()
		{
			_isMinimapShown = false;
			if (_miniMapView != null)
			{
				_miniMapView.HideMinimapInfo();
			}
			_state = GameState.WaitInput;
		}
	}
}
