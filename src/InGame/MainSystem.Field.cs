/*
 * Keeps the floor's items, traps and hints in step with their views and with what the player can
 * see. It also answers map queries and drives lighting, room entry, the minimap and HUD
 * visibility. Items come in through AddFieldItem or DropItemToFloor, which register the model,
 * apply kind identification, build a view and set discovery; RemoveFieldItem takes the model out
 * of _fieldItems and destroys its view from _fieldItemViews in one step. IsInPlayerSight decides
 * sight, and the discovery updates reuse it. OnRoomEntering reveals the room before it refreshes
 * objects, enemies and the minimap, so each refresh sees the revealed room.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BrateVo.DotRike;
using BrateVo.DotRike.ResourceModel;
using UnityEngine;

namespace InGame
{
	/// <summary>
	/// MainSystem: フィールドのアイテム・罠・ヒント、マップの表示、部屋、ミニマップ、HUD
	/// </summary>
	public partial class MainSystem
	{
		/// <summary>フィールドのアイテムの見た目のプレハブ</summary>
		public const string FieldItemContentPrefabPath = "Prefabs/Item/FieldItemContent";

		private bool _isSpotlightFloor;

		//-------------------------------------------------------------------------
		// アイテム

		public FieldItemContentModel FindFieldItem(Loc loc)
		{
			// Linear scan in list order; returns the first item whose Loc matches, or null when no
			// item stands on loc.
			for (int i = 0; i < _fieldItems.Count; i++)
			{
				if (_fieldItems[i].Loc == loc)
				{
					return _fieldItems[i];
				}
			}
			return null;
		}

		/// <summary>アイテムをフィールドに加え、見た目を作る</summary>
		public void AddFieldItem(FieldItemContentModel fieldItem)
		{
			// Adding a model that is already registered does nothing, so no second view is built
			// for it.
			if (_fieldItems.Contains(fieldItem))
			{
				return;
			}
			_fieldItems.Add(fieldItem);
			// Identification runs before the view is built, so the view is bound to an item whose
			// identified state is already applied.
			IdentifyIfKnownKind(fieldItem.Item);
			CreateFieldItemView(fieldItem);
			UpdateFieldItemDiscovered(fieldItem);
		}

		//-------------------------------------------------------------------------
		// 識別

		/// <summary>種類の分かっているアイテムなら識別する (杖と指輪は回数・効果が分からないので間接的に)</summary>
		private void IdentifyIfKnownKind(DungeonItem item)
		{
			// Nothing changes when there is no player, no item, or the item is already identified.
			// The player's identification manager must also know the item's kind.
			if (_player == null || item == null || !item.IsUnidentified)
			{
				return;
			}
			if (!_player.ItemIdentificationManager.IsIdentified(item.MasterId))
			{
				return;
			}
			// Wands and accessories only get IdentifyIndirectly; every other kind is identified
			// directly.
			if (item.IsWand || item.IsAccessory)
			{
				item.IdentifyIndirectly();
			}
			else
			{
				item.IdentifyDirectly();
			}
		}

		/// <summary>ある種類が識別されたら、持ち物と床の同じ種類のアイテムも識別する</summary>
		private void OnItemKindIdentified(int itemMasterId)
		{
			// ToArray takes a snapshot of matching inventory items and crystals before identifying
			// them, so the live collections are not enumerated while identification runs.
			foreach (var item in _player.Items.Concat(_player.Crystals).Where(e => e.MasterId == itemMasterId).ToArray())
			{
				IdentifyIfKnownKind(item);
			}
			// Floor items of the same kind are matched through their Item's MasterId and are also
			// snapshotted first.
			foreach (var fi in _fieldItems.Where(e => e.Item.MasterId == itemMasterId).ToArray())
			{
				IdentifyIfKnownKind(fi.Item);
			}
		}

		private void CreateFieldItemView(FieldItemContentModel fieldItem)
		{
			var layer = LayerManager.GetLayer(LayerName.ItemLayer);
			var go = UnityUtils.Create(FieldItemContentPrefabPath, layer);
			var view = go.GetComponent<FieldItemContent>();
			// If the prefab has no FieldItemContent, the new object is destroyed and no view is
			// recorded. The model stays in _fieldItems without a view.
			if (view == null)
			{
				Destroy(go);
				return;
			}
			view.DataContext = fieldItem;
			_fieldItemViews[fieldItem] = view;
		}

		/// <summary>アイテムをフィールドから外し、見た目を消す</summary>
		public void RemoveFieldItem(FieldItemContentModel fieldItem)
		{
			// Removing an unregistered model is harmless. The view is removed and destroyed only
			// if one was recorded, and the null check skips one Unity already destroyed.
			_fieldItems.Remove(fieldItem);
			FieldItemContent view;
			if (_fieldItemViews.TryGetValue(fieldItem, out view))
			{
				_fieldItemViews.Remove(fieldItem);
				if (view != null)
				{
					Destroy(view.gameObject);
				}
			}
		}

		/// <summary>アイテムを置けるマス (壁・水・階段・他のアイテム・罠の上は不可)</summary>
		public bool CanPlaceItem(Loc loc)
		{
			// The bounds check comes first, so the _floor wall and water queries only see cells
			// inside the floor.
			if (!InFloor(loc) || _floor.IsWallCell(loc) || _floor.IsWaterCell(loc))
			{
				return false;
			}
			if (loc == _floor.StairsLoc)
			{
				return false;
			}
			return FindFieldItem(loc) == null && FindFieldTrap(loc) == null;
		}

		/// <summary>loc かその近く (近い順、同じ部屋や通路で壁を越えない) の置けるマス</summary>
		private Loc? FindDropLoc(Loc loc)
		{
			if (CanPlaceItem(loc))
			{
				return loc;
			}
			// Breadth-first search in rings around loc, at most 3 steps out. Walls and off-floor
			// cells are marked visited but never expanded, so the search does not pass through
			// walls. Water and occupied cells are expanded but cannot be chosen.
			var visited = new HashSet<Loc> { loc };
			var frontier = new List<Loc> { loc };
			for (int depth = 0; depth < 3 && frontier.Count > 0; depth++)
			{
				var next = new List<Loc>();
				foreach (var cur in frontier)
				{
					foreach (var n in cur.Neighbors())
					{
						if (!visited.Add(n))
						{
							continue;
						}
						if (!InFloor(n) || _floor.IsWallCell(n))
						{
							continue;
						}
						next.Add(n);
					}
				}
				// A cell is picked at random among the placeable cells of the nearest ring that
				// has any. A cell 1 step away therefore always wins over one 2 steps away.
				var candidates = next.Where(CanPlaceItem).ToArray();
				if (candidates.Length > 0)
				{
					return candidates[Random.Next(candidates.Length)];
				}
				frontier = next;
			}
			// Null when no placeable cell lies within 3 steps.
			return null;
		}

		/// <summary>アイテムを loc かその近くに落とす。置く場所がなければ false (アイテムは消える)</summary>
		public bool DropItemToFloor(Loc loc, FieldItemContentModel fieldItem)
		{
			// A registered item is taken out of the list first; otherwise FindFieldItem inside
			// CanPlaceItem would find the item itself at loc and treat its own cell as occupied.
			var wasRegistered = _fieldItems.Contains(fieldItem);
			if (wasRegistered)
			{
				_fieldItems.Remove(fieldItem);
			}
			var dropLoc = FindDropLoc(loc);
			if (!dropLoc.HasValue)
			{
				// The item is re-added only so that RemoveFieldItem clears both the list entry and
				// its view. An unregistered item has no view, so it only gets the lost message.
				if (wasRegistered)
				{
					_fieldItems.Add(fieldItem);
					RemoveFieldItem(fieldItem);
				}
				Message(string.Format(TermDefinition.DungeonPage.LostDropItemFormat, MessageManager.MessageItemName(fieldItem.Item)));
				return false;
			}
			fieldItem.Loc = dropLoc.Value;
			// The Z order is reset after the Loc changes.
			fieldItem.ResetZOrder();
			// A registered model already has a view, so it only needs re-adding and a discovery
			// refresh. A new model goes through AddFieldItem for identification and view creation.
			if (wasRegistered)
			{
				_fieldItems.Add(fieldItem);
				UpdateFieldItemDiscovered(fieldItem);
			}
			else
			{
				AddFieldItem(fieldItem);
			}
			return true;
		}

		/// <summary>アイテムを作って loc かその近くに落とす (敵の矢、罠の矢)</summary>
		public void DropItemToFloor(int itemMasterId, int value, Loc loc)
		{
			// An unknown master id drops nothing and shows no message.
			var master = _masterGetter.FindItemMaster(itemMasterId);
			if (master == null)
			{
				return;
			}
			var item = DungeonItemFactory.CreateWithValue(master, value, null, DungeonItemIdentificationFlags);
			// The model starts at loc; DropItemToFloor may then move it to a nearby cell or
			// discard it.
			DropItemToFloor(loc, new FieldItemContentModel(item, loc));
		}

		/// <summary>プレイヤーにアイテムを持たせる。持てなければ false</summary>
		public bool AddPlayerItem(DungeonItem item)
		{
			// Identifying first means the item enters the inventory already identified when its
			// kind is known.
			IdentifyIfKnownKind(item);
			if (!_player.AddItem(item))
			{
				return false;
			}
			// The achievement and the help are recorded only after AddItem succeeds;
			// _achievementRecorder may be null.
			_achievementRecorder?.RecordItem(item.Master.Id);
			// The help fires only when the item is still unidentified after the identification
			// step.
			if (item.IsUnidentified)
			{
				RequestHelp(HelpIdGetter.UnidentifiedItemGot);
			}
			return true;
		}

		private void UpdateFieldItemDiscovered(FieldItemContentModel fieldItem)
		{
			// Items in sight are marked discovered, with the blindness flag passed on. Items out
			// of sight fall back to ResetVisible.
			if (IsInPlayerSight(fieldItem.Loc))
			{
				fieldItem.OnDiscovered(_player != null && _player.IsBlindness);
			}
			else
			{
				fieldItem.ResetVisible();
			}
		}

		//-------------------------------------------------------------------------
		// 罠

		public FieldTrap FindFieldTrap(Loc loc)
		{
			for (int i = 0; i < _fieldTraps.Count; i++)
			{
				if (_fieldTraps[i].Loc == loc)
				{
					return _fieldTraps[i];
				}
			}
			return null;
		}

		public void AddFieldTrap(FieldTrap fieldTrap)
		{
			// Duplicates are not added again, but the visibility reset still runs.
			if (!_fieldTraps.Contains(fieldTrap))
			{
				_fieldTraps.Add(fieldTrap);
			}
			fieldTrap.ResetVisible();
		}

		public void RemoveFieldTrap(FieldTrap fieldTrap)
		{
			// Dispose runs even when the trap was not in the list.
			_fieldTraps.Remove(fieldTrap);
			fieldTrap.Dispose();
		}

		/// <summary>見つかっている罠だけ見えるようにする (暗闇では見えない)</summary>
		public void UpdateFieldTrapVisible()
		{
			for (int i = 0; i < _fieldTraps.Count; i++)
			{
				_fieldTraps[i].ResetVisible();
			}
		}

		private FieldTips FindFieldTips(Loc loc)
		{
			// Null when no hint lies on loc.
			return _fieldTips.FirstOrDefault(e => e.Loc == loc);
		}

		//-------------------------------------------------------------------------
		// マップ

		public bool IsWallCell(Loc loc)
		{
			// Off-floor locations count as walls, so callers can test any Loc without a bounds
			// check.
			return !InFloor(loc) || _floor.IsWallCell(loc);
		}

		public bool IsPassageCell(Loc loc)
		{
			// Off-floor locations are never passages.
			return InFloor(loc) && _floor.IsPassageCell(loc);
		}

		public Room FindRoom(Loc loc)
		{
			return _floor.FindRoom(loc);
		}

		/// <summary>プレイヤーから見えるマス (同じ部屋・出入口、周り1マス)</summary>
		private bool IsInPlayerSight(Loc loc)
		{
			if (_player == null)
			{
				return false;
			}
			// Chebyshev distance 1 covers the player's cell and its eight neighbours. For example,
			// with the player at (5,5), (6,4) is in sight even when blind.
			if (loc.ChebyshevDistance(_player.Loc) <= 1)
			{
				return true;
			}
			// Blindness limits sight to those adjacent cells.
			if (_player.IsBlindness)
			{
				return false;
			}
			// Beyond one cell, the player must stand in a room (including its outer entrance) and
			// loc must belong to that same room. In a corridor, sight stays one cell.
			return _floor.FindRoomIncludingOuterEntrance(_player.Loc) != null
				&& _floor.IsSameRoomIncludeingOuterEntrance(_player.Loc, loc);
		}

		/// <summary>プレイヤーの周りのアイテムと罠を見つけた扱いにする</summary>
		private void UpdateFieldObjectsDiscovered()
		{
			if (_player == null)
			{
				return;
			}
			// Each item in sight is discovered. An item out of sight is hidden outright while
			// blind; otherwise ResetVisible applies.
			var isBlind = _player.IsBlindness;
			for (int i = 0; i < _fieldItems.Count; i++)
			{
				var fi = _fieldItems[i];
				if (IsInPlayerSight(fi.Loc))
				{
					fi.OnDiscovered(isBlind);
				}
				else if (isBlind)
				{
					fi.Visible = false;
				}
				else
				{
					fi.ResetVisible();
				}
			}
			// 罠は踏むか道具で見つけるまで見えない (見つけた罠だけ見せる)
			for (int i = 0; i < _fieldTraps.Count; i++)
			{
				_fieldTraps[i].ResetVisible();
			}
		}

		//-------------------------------------------------------------------------
		// 灯り

		/// <summary>プレイヤーのいるマスに合わせて灯りを更新する</summary>
		public void UpdateSpot(Loc loc)
		{
			if (_mapView == null)
			{
				return;
			}
			// The map view gets the blindness and Eyewash status so it can shape the light.
			_mapView.UpdateSpotlight(loc, _player.IsBlindness, _player.IsStatus(StatusType.Eyewash));
		}

		public void UpdatePassageSpotlightPosition(Vector3 pos)
		{
			// Does nothing while no map view exists.
			_mapView?.UpdatePassageSpotlightPosition(pos);
		}

		//-------------------------------------------------------------------------
		// 部屋

		/// <summary>部屋に入る直前 (灯りを部屋に、ミニマップを開く)</summary>
		public void OnRoomEntering(Room room, Loc loc)
		{
			// Order matters: the room is revealed before discovery, enemy visibility and the
			// minimap are refreshed, so the minimap draws the revealed room and any newly
			// discovered objects.
			UpdateSpot(loc);
			_floor.RevealRoom(room);
			UpdateFieldObjectsDiscovered();
			UpdateEnemyVisible();
			UpdateMinimap();
		}

		/// <summary>部屋に入ったあと (モンスターハウスを起こす)</summary>
		public void OnRoomEntered(Room room, Loc loc)
		{
			// firstTime is read before IsEntered is set, so the enemy house triggers only on the
			// first entry.
			var firstTime = !room.IsEntered;
			room.IsEntered = true;
			if (room.IsEnemyHouse && firstTime)
			{
				Message(TermDefinition.DungeonPage.EnemyHouse);
				// Sleep-type statuses are cleared on every enemy in the room, outer entrance cells
				// included.
				foreach (var e in CollectEnemyInRoomIncludingOuterEntrance(room))
				{
					e.RemoveStatusSleepFamily();
				}
				RequestHelp(HelpIdGetter.EnemyHouseEntered);
				this.PlayExclusive(Musics.BgmEnemyHouse);
			}
		}

		//-------------------------------------------------------------------------
		// ミニマップ

		/// <summary>プレイヤーの周りをミニマップに記録して描き直す</summary>
		public void UpdateMinimap()
		{
			// Skipped until both the floor and the player exist.
			if (_floor == null || _player == null)
			{
				return;
			}
			_floor.UpdateMinimap(_player.Loc, _player.IsBlindness);
			// With enemies revealed, every non-useless enemy is drawn; otherwise only visible
			// ones. Items and traps appear only once discovered.
			_floor.RefreshMinimapObjects(_player, _isEnemyRevealed ? _enemies.Where(e => !e.IsUseless) : _enemies.Where(e => !e.IsUseless && e.Visible),
				_fieldItems.Where(e => e.IsDiscovered).Select(e => e.Loc),
				_fieldTraps.Where(e => e.IsDiscovered).Select(e => e.Loc));
		}

		/// <summary>フロア全体をミニマップに開く</summary>
		public void RevealMinimap()
		{
			// The whole floor is revealed first, then the minimap is redrawn with the current
			// objects.
			_floor.RevealMinimap();
			UpdateMinimap();
		}

		/// <summary>ミニマップを忘れる</summary>
		public void ForgetMinimap()
		{
			_floor.ForgetMinimap();
			// Forgetting also drops the enemy reveal, so the redraw shows only visible enemies.
			_isEnemyRevealed = false;
			UpdateMinimap();
		}

		//-------------------------------------------------------------------------
		// HUD

		public void ShowUi()
		{
			SetUiVisible(true);
		}

		public void HideUi()
		{
			SetUiVisible(false);
		}

		/// <summary>
		/// Each view is null-checked, so calling this before the HUD exists is harmless.
		/// </summary>
		private void SetUiVisible(bool visible)
		{
			if (_uiView != null)
			{
				_uiView.gameObject.SetActive(visible);
			}
			if (_keyPad != null)
			{
				// The key pad stays hidden during replays even when the HUD is shown.
				_keyPad.gameObject.SetActive(visible && !_isReplaying);
			}
			if (_miniMapView != null)
			{
				_miniMapView.gameObject.SetActive(visible);
			}
		}
	}
}
