/*
 * Replays a recorded run by turning stored PlayerActRecords back into player acts, with no input.
 * The turn loop calls NextReplayAct, which reads records from _replayManager until one yields an
 * Act and hands it back through setAct. A stairs record moves to the next floor directly, and
 * running out of records finishes the run with no result. CreateActFromRecord rebuilds the act
 * from the record type against the current player, floor items and traps; records that no longer
 * match the game state produce no act and are passed over. ShowReplayItem briefly shows the item
 * being used unless the replay is being skipped.
 */
using System;
using System.Collections;
using System.Linq;
using System.Threading.Tasks;
using BrateVo.DotRike;
using BrateVo.DotRike.Dialog;
using BrateVo.DotRike.Pages.Dungeon;
using UnityEngine;

namespace InGame
{
	/// <summary>
	/// MainSystem: リプレイ (記録した行動から、入力なしでプレイヤーの行動を作り直す)
	/// </summary>
	public partial class MainSystem
	{
		/// <summary>次の行動までの間 (秒)</summary>
		private const float ReplayActInterval = 0.1f;

		/// <summary>次に記録されている行動を作る。記録が尽きたらリプレイを終える</summary>
		private IEnumerator NextReplayAct(Action<Act> setAct)
		{
			// ReplayWaiting stays set while records are read; ShowReplayItem switches to
			// ReplayItemSelecting and back.
			_state = GameState.ReplayWaiting;
			while (true)
			{
				// With no manager or no records left, the run ends with _resultType null, so
				// RunDungeon saves nothing.
				if (_replayManager == null || !_replayManager.HasNextRecord)
				{
					// リプレイの終わり
					_resultType = null;
					_isFinished = true;
					yield break;
				}

				if (!_replayManager.IsReplaySkipping)
				{
					// The interval is skipped while the replay is being skipped, so skipping plays
					// acts back without pauses.
					yield return new WaitForSeconds(ReplayActInterval);
				}

				// When the manager reports a sort before this record, the player's items are
				// sorted first, reproducing the sort the recorded play did before this act.
				if (_replayManager.PeekItemSorted())
				{
					_player.SortItems();
				}
				var record = _replayManager.NextRecord();
				// A None record means the player went down the stairs. If the player is not
				// standing on the stairs, the record is ignored and the next one is read.
				if (record.Type == PlayerActType.None)
				{
					// 階段を降りた記録 (足元のコマンドで降りたとき)
					if (_player.Loc == _floor.StairsLoc)
					{
						var floorNumber = _dungeon.FloorNumber;
						yield return GoNextFloor();
						// This tells RunTurn to end the turn without an act. It is true when the
						// run finished (for example the dungeon was cleared) or the floor number
						// changed, such as floor 3 becoming 4.
						_floorChangedByInput = _isFinished || floorNumber != _dungeon.FloorNumber;
						yield break;
					}
					continue;
				}
				// Discard records never produce an act.
				if (record.Type == PlayerActType.Discard)
				{
					continue;
				}

				Act act = null;
				// When the record builds no act, the loop reads the next record, waiting the
				// interval again unless skipping.
				yield return CreateActFromRecord(record, a => act = a);
				if (act != null)
				{
					setAct(act);
					yield break;
				}
			}
		}

		private IEnumerator CreateActFromRecord(PlayerActRecord record, Action<Act> setAct)
		{
			var dir = record.Dir;
			// Center and None leave the player's facing unchanged.
			if (dir != Dir.Center && dir != Dir.None)
			{
				_player.UpdateDir(dir);
			}
			// The foot item is looked up once, before any act runs, so every foot-item case below
			// uses what lies under the player right now.
			var footItem = FindFieldItem(_player.Loc);
			switch (record.Type)
			{
				case PlayerActType.Move:
					setAct(CreateMoveAct(dir, WalkingMode.Walking));
					break;
				case PlayerActType.Stepping:
					setAct(CreateMoveAct(dir, WalkingMode.Stepping));
					break;
				case PlayerActType.Attack:
					{
						// An attack with no enemy in front is replayed as a swing.
						var target = FindEnemy(_player.Front());
						setAct(target != null ? new ActPlayerAttack(_player, target) : new ActPlayerSwing(_player));
					}
					break;
				case PlayerActType.Swing:
					setAct(new ActPlayerSwing(_player));
					break;
				case PlayerActType.ShootArrow:
					setAct(new ActPlayerShootArrow(_player, FindFrontCharacter(_player.Loc, _player.Dir)));
					break;
				case PlayerActType.Sleep:
					setAct(new ActPlayerSleep(_player));
					break;
				case PlayerActType.UseOwnItem:
				case PlayerActType.IdentifyOwnItemByOwnItem:
				case PlayerActType.ApplyOwnItemByOwnItem:
					{
						var item = FindOwnItem(record.ItemId);
						// A TargetItemId of 0 means the record has no target item.
						var target = record.TargetItemId != 0 ? FindOwnItem(record.TargetItemId) : null;
						if (item == null)
						{
							// 記録と持ち物が合わない (リプレイのずれ)：この行動は飛ばす
							break;
						}
						yield return ShowReplayItem(item, footItem);
						// Equippable items become equip acts, wands fire at the character in
						// front, and everything else is used on the optional target.
						if (IsEquippable(item))
						{
							setAct(new ActPlayerEquipItem(_player, item));
						}
						else if (item.IsWand)
						{
							setAct(new ActPlayerUseWand(_player, item, FindFrontCharacter(_player.Loc, _player.Dir)));
						}
						else
						{
							setAct(new ActPlayerUseItem(_player, item, target));
						}
					}
					break;
				case PlayerActType.PutOwnItem:
					{
						var item = FindOwnItem(record.ItemId);
						if (item == null)
						{
							break;
						}
						yield return ShowReplayItem(item, footItem);
						setAct(new ActPlayerPutItem(_player, item));
					}
					break;
				case PlayerActType.ThrowOwnItem:
					{
						var item = FindOwnItem(record.ItemId);
						if (item == null)
						{
							break;
						}
						yield return ShowReplayItem(item, footItem);
						// The throw target is searched only within ThrowRange of the player.
						setAct(new ActPlayerThrowItem(_player, item, FindFrontCharacter(_player.Loc, _player.Dir, ThrowRange)));
					}
					break;
				case PlayerActType.UseFootItem:
				case PlayerActType.IdentifyOwnItemByFootItem:
				case PlayerActType.ApplyOwnItemByFootItem:
					// For every foot-item record, an empty tile produces no act, and the replay
					// moves on to the next record.
					if (footItem != null)
					{
						var target = record.TargetItemId != 0 ? FindOwnItem(record.TargetItemId) : null;
						yield return ShowReplayItem(null, footItem);
						if (footItem.Item.IsWand)
						{
							setAct(new ActPlayerUseFootWand(_player, footItem, FindFrontCharacter(_player.Loc, _player.Dir)));
						}
						else
						{
							setAct(new ActPlayerUseFootItem(_player, footItem, target));
						}
					}
					break;
				case PlayerActType.ThrowFootItem:
					if (footItem != null)
					{
						yield return ShowReplayItem(null, footItem);
						setAct(new ActPlayerThrowFootItem(_player, footItem, FindFrontCharacter(_player.Loc, _player.Dir, ThrowRange)));
					}
					break;
				case PlayerActType.TakeFootItem:
					if (footItem != null)
					{
						setAct(new ActPlayerTakeFootItem(_player, footItem));
					}
					break;
				case PlayerActType.SwapFootItem:
					if (footItem != null)
					{
						// The own item is passed as the recorded id, not as a looked-up
						// DungeonItem.
						setAct(new ActPlayerSwapFootItem(_player, record.ItemId, footItem));
					}
					break;
				case PlayerActType.FireTrapByFootCommand:
					{
						// An act is made only when a trap lies at the player's location.
						var trap = FindFieldTrap(_player.Loc);
						if (trap != null)
						{
							setAct(new ActPlayerFireTrap(_player, trap, true));
						}
					}
					break;
			}
		}

		/// <summary>持ち物 (クリスタルを含む) から id のアイテム。なければ null</summary>
		private DungeonItem FindOwnItem(int itemId)
		{
			// Ordinary items are searched before crystals, and the first item with a matching id
			// is returned.
			return _player.Items.Concat(_player.Crystals).FirstOrDefault(e => e.Id == itemId);
		}

		/// <summary>リプレイで使ったアイテムを少しのあいだ見せる (飛ばしているところでは見せない)</summary>
		private IEnumerator ShowReplayItem(DungeonItem useItem, FieldItemContentModel footItem)
		{
			if (_replayManager.IsReplaySkipping)
			{
				yield break;
			}
			var factory = DialogFactory;
			if (factory == null)
			{
				yield break;
			}
			// The state is ReplayItemSelecting only while the dialog is open.
			_state = GameState.ReplayItemSelecting;
			var foot = footItem != null ? footItem.Item : null;
			// A null useItem picks the overload that shows only the foot item.
			var model = useItem != null
				? factory.CreateDungeonItemSelectionReplay(_player, useItem, foot)
				: factory.CreateDungeonItemSelectionReplay(_player, foot);
			// The dialog's result is not used; the wait only keeps the item on screen until the
			// dialog closes.
			var t = this.GetDialogGroup().ShowAsync<DungeonItem>(model);
			while (!t.IsCompleted)
			{
				yield return null;
			}
			_state = GameState.ReplayWaiting;
		}
	}
}
