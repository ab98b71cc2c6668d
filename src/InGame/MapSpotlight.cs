/*
 * Controls the visibility overlay on dark floors using two lazily created objects on the Spotlight
 * layer: a room mask sized to a room plus its border, and a spotlight that follows the player.
 * Each mode method sets Mode and ActiveRoom, then shows one object and hides the other, or hides
 * both for Bright. Call RecalcPassageSpotlightScale after the screen size changes. Dispose
 * destroys both objects, and they are recreated on next use.
 */
using UnityEngine;

namespace InGame
{
	/// <summary>
	/// 暗いフロアの明かり。部屋にいるときは部屋全体 (RoomMask)、通路ではプレイヤーの周り (Spotlight) だけを見せ、
	/// 目つぶし中はプレイヤーのセルだけ、明るい (Bright) ときは全体を見せる。表示は Spotlight Layer に置く。
	/// </summary>
	public class MapSpotlight
	{
		/// <summary>明かりの状態。</summary>
		public enum SpotlightMode
		{
			None, Room, Passage, Blind, Bright
		}

		/// <summary>通路の明かりが見せる範囲 (セル数、プレイヤーを中心に)。</summary>
		public const int PassageSightCells = 3;

		private readonly int _rows;
		private readonly int _cols;
		private readonly Room[] _rooms;

		private GameObject _roomMask;
		private GameObject _spotlight;

		public MapSpotlight(int rows, int cols, Room[] rooms)
		{
			_rows = rows;
			_cols = cols;
			_rooms = rooms;
			Mode = SpotlightMode.None;
			// No objects exist yet, so this call only computes PassageSpotlightScale.
			RecalcPassageSpotlightScale();
		}

		public SpotlightMode Mode { get; private set; }

		/// <summary>明かりを当てている部屋 (Room のとき)。</summary>
		public Room ActiveRoom { get; private set; }

		/// <summary>通路の明かりの位置。</summary>
		public Vector3 PassageSpotlightPosition { get; private set; }

		/// <summary>通路の明かりの大きさ (マップチップ 1 枚分の倍率 × 見える範囲)。</summary>
		public float PassageSpotlightScale { get; private set; }

		GameObject Layer
		{
			get { return LayerManager.GetLayer(LayerName.Spotlight); }
		}

		GameObject RoomMask
		{
			get
			{
				// Created on first access, even when the caller only wants to hide it, and created
				// again after Dispose has reset the field to null.
				if (_roomMask == null) {
					_roomMask = UnityUtils.Create(BundlePath.GetRoomMask(), Layer);
				}
				return _roomMask;
			}
		}

		GameObject Spotlight
		{
			get
			{
				if (_spotlight == null) {
					_spotlight = UnityUtils.Create(BundlePath.GetSpotlight(), Layer);
				}
				return _spotlight;
			}
		}

		/// <summary>通路の明かりをプレイヤーの位置 (移動中の途中の位置も) に合わせる。</summary>
		public void UpdatePassageSpotlightPosition(Vector3 pos)
		{
			// Keeps the spotlight's current z, so its depth on the layer stays unchanged.
			PassageSpotlightPosition = new Vector3(pos.x, pos.y, Spotlight.transform.position.z);
			Spotlight.transform.position = PassageSpotlightPosition;
		}

		/// <summary>目つぶし: loc のセルだけを見せる。</summary>
		public void Blind(Loc loc)
		{
			Mode = SpotlightMode.Blind;
			ActiveRoom = null;
			RoomMask.SetActive(false);
			Spotlight.SetActive(true);
			// Uses one map chip's scale, so the visible area is a single cell rather than the
			// passage light's PassageSightCells-wide area.
			Spotlight.transform.localScale = Utils.GetMapChipScale();
			UpdatePassageSpotlightPosition(loc.ToPosition());
		}

		/// <summary>フロア全体を見せる。</summary>
		public void Bright()
		{
			Mode = SpotlightMode.Bright;
			ActiveRoom = null;
			RoomMask.SetActive(false);
			Spotlight.SetActive(false);
		}

		/// <summary>通路: loc の周りだけを見せる。</summary>
		public void ActivatePassageSpotlight(Loc loc)
		{
			Mode = SpotlightMode.Passage;
			ActiveRoom = null;
			RoomMask.SetActive(false);
			Spotlight.SetActive(true);
			Spotlight.transform.localScale = new Vector3(PassageSpotlightScale, PassageSpotlightScale, 1f);
			UpdatePassageSpotlightPosition(loc.ToPosition());
		}

		/// <summary>部屋: 部屋とその周囲 1 セル (壁と入口) を見せる。</summary>
		public void ActivateRoomSpotlight(Room room)
		{
			Mode = SpotlightMode.Room;
			ActiveRoom = room;
			Spotlight.SetActive(false);
			var mask = RoomMask;
			mask.SetActive(true);

			var size = Config.ActualMapChipSize;
			var topLeft = new Loc(room.Row - 1, room.Col - 1).ToPosition();
			// The border box runs from the cell at (Row-1, Col-1) to the cell Width+1 columns and
			// Height+1 rows away, so its center lies half that span from the top-left cell, with y
			// going down the screen. For example, a room 4 wide puts the center 2.5 chips to the
			// right.
			var center = new Vector3(topLeft.x + (room.Width + 1) * size / 2f, topLeft.y - (room.Height + 1) * size / 2f, mask.transform.position.z);
			mask.transform.position = center;
			var s = Utils.GetMapChipScale();
			// Width+2 and Height+2 chips cover the room plus one border cell on each side.
			mask.transform.localScale = new Vector3(s.x * (room.Width + 2), s.y * (room.Height + 2), 1f);
		}

		/// <summary>画面の大きさが変わったときに通路の明かりの大きさを計算し直す。</summary>
		public void RecalcPassageSpotlightScale()
		{
			PassageSpotlightScale = Utils.CalcMapChipScaleFactor() * PassageSightCells;
			// Only a visible passage light is resized immediately; in Blind mode the one-chip
			// scale is kept.
			if (_spotlight != null && Mode == SpotlightMode.Passage) {
				_spotlight.transform.localScale = new Vector3(PassageSpotlightScale, PassageSpotlightScale, 1f);
			}
		}

		/// <summary>表示を消す。</summary>
		public void Dispose()
		{
			if (_roomMask != null) {
				Object.Destroy(_roomMask);
				_roomMask = null;
			}
			if (_spotlight != null) {
				Object.Destroy(_spotlight);
				_spotlight = null;
			}
		}

		/// <summary>フロアの大きさ (行数、列数)。</summary>
		public int Rows
		{
			get { return _rows; }
		}

		public int Cols
		{
			get { return _cols; }
		}

		public Room[] Rooms
		{
			get { return _rooms; }
		}
	}
}
