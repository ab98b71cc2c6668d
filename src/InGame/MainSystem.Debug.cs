/*
 * Debug actions on the running dungeon: floor jumps, giving equipment, changing enemy or player
 * status, forced death, clearing or leaving, and test log lines. A floor jump only stores a
 * request, and DebugMoveFloorIf carries it out later inside the coroutine flow.
 */
using System.Collections;
using System.Linq;
using BrateVo.DotRike;
using UnityEngine;

namespace InGame
{
	/// <summary>
	/// MainSystem: デバッグメニュー (DebugDungeonDialog) から呼ぶ操作
	/// </summary>
	public partial class MainSystem
	{
		/// <summary>入力待ちのあいだに受けたフロア移動の頼み (次のターンの初めに行う)</summary>
		private int? _debugFloorRequest;

		/// <summary>指定の階へ移る (負の数はチュートリアルなどの固定フロア)</summary>
		public void Debug_MoveDebugFloor(int floorNumber)
		{
			// Overwrites any earlier request, so only the last one made before DebugMoveFloorIf
			// runs is used.
			_debugFloorRequest = floorNumber;
		}

		public void Debug_MoveNextFloor()
		{
			_debugFloorRequest = NextFloorNumber;
		}

		/// <summary>頼まれたフロア移動を行う</summary>
		private IEnumerator DebugMoveFloorIf()
		{
			if (!_debugFloorRequest.HasValue)
			{
				yield break;
			}
			var floorNumber = _debugFloorRequest.Value;
			// The request is cleared before the move starts, so a request made during the move is
			// kept for the next call.
			_debugFloorRequest = null;
			if (floorNumber == NextFloorNumber)
			{
				// 次の階へは階段を降りたときと同じく (そのフロアの報酬、最下層ならクリア)
				yield return GoNextFloor();
				yield break;
			}
			// Other floors skip the stairs flow. The player's OnFloorMoving runs, the floor number
			// is set, the turn count resets and pending acts are dropped, then the floor is
			// entered.
			_player.OnFloorMoving();
			_dungeon.SetFloorNumber(floorNumber);
			_dungeon.ResetFloorTurnCount();
			_actUpdater.Clear();
			yield return EnterFloor(false);
			// 行動によらずに移ったので、リプレイはこのフロアから取り直す
			SaveSnapshot();
		}

		/// <summary>全ての武器・盾を持たせる (持ち物に入るだけ)。装備していない種類は、はじめに入ったものを装備させる</summary>
		public void Debug_GiveEquipItemToPlayer()
		{
			foreach (var master in Masters.Items.Where(e => e.Type == ItemCategoryType.Weapon || e.Type == ItemCategoryType.Shield))
			{
				var item = DungeonItemFactory.Create(master, null, Random, ItemIdentificationType.All);
				// Items that do not fit are skipped. The first weapon and first shield that fit
				// are equipped only when that slot is empty.
				if (!_player.AddItem(item))
				{
					continue;
				}
				switch (master.Type)
				{
					case ItemCategoryType.Weapon when _player.EquippedWeapon == null: _player.EquipWeapon(item); break;
					case ItemCategoryType.Shield when _player.EquippedShield == null: _player.EquipShield(item); break;
				}
			}
			SaveSnapshot();
		}

		public void Debug_RecalcPassageSpotlightScale()
		{
			_mapView?.RecalcPassageSpotlightScale();
		}

		public void Debug_ApplyStatusEnemyAll(StatusType statusType, int turns)
		{
			foreach (var e in _enemies.Where(e => !e.IsUseless))
			{
				e.ApplyStatus(statusType, new StatusParams(turns));
			}
			UpdateEnemyVisible();
		}

		public void Debug_RemoveStatusAllEnemyAll()
		{
			foreach (var e in _enemies.Where(e => !e.IsUseless))
			{
				e.RemoveStatusAll();
			}
			UpdateEnemyVisible();
		}

		public void Debug_ApplyStatusPlayer(StatusType statusType, int turns)
		{
			_player.ApplyStatus(statusType, new StatusParams(turns));
		}

		public void Debug_RemoveStatusAllPlayer()
		{
			_player.RemoveStatusAll();
		}

		/// <summary>プレイヤーを倒す (次の入力待ちで死亡の処理になる)</summary>
		public void Debug_PlayerDie()
		{
			_player.DamageHp(_player.Hp, new DamageCause(CauseType.Enemy, "debug"), Random);
		}

		public void Debug_CompleteDungeon()
		{
			Finish(DungeonResultType.GameClear);
		}

		/// <summary>結果を残さずにタイトルへ戻る</summary>
		public void Debug_GoBackTitle()
		{
			// Clearing _resultType while setting _isFinished ends the run with no result.
			_resultType = null;
			_isFinished = true;
		}

		public void Debug_ShowWarningLog()
		{
			Debug.LogWarning("MainSystem: debug warning log (floor " + FloorNumber + ", turn " + FloorTurnCount + ")");
		}

		public void Debug_ShowErrorLog()
		{
			Debug.LogError("MainSystem: debug error log (floor " + FloorNumber + ", turn " + FloorTurnCount + ")");
		}
	}
}
