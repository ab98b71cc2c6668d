/*
 * Supplies the replay dialog with its grid entries and its foot slot. Whether the used item is a
 * crystal decides whether the grid lists crystals or ordinary items. The used item is marked as
 * selected in the grid, and in the foot slot when it is that same object.
 */
using InGame;
using WelneLio;
using WelneLio.ComponentModel;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace BrateVo.DotRike.Pages.Dungeon
{
	public class DungeonItemSelectionReplayDialogModel
		: DisposeOnDetachingBindableBase
	{
		/// <summary>
		/// パーティ情報。
		/// </summary>
		private Player _player;

		/// <summary>
		/// 足元のアイテム。
		/// </summary>
		private DungeonItem _footItem;

		/// <summary>
		/// 使用するアイテム。
		/// </summary>
		private DungeonItem _useItem;


		/// <summary>
		/// Without a used item, UseCrystal is false and no entry is marked selected.
		/// </summary>
		public DungeonItemSelectionReplayDialogModel( Player player, DungeonItem footItem )
			: this( player, null, footItem )
		{
		}

		public DungeonItemSelectionReplayDialogModel( Player player, DungeonItem useItem, DungeonItem footItem )
		{
			_player = player;
			_useItem = useItem;
			_footItem = footItem;
		}



		public bool
		UseCrystal
		{
			get
			{
				return ( _useItem == null ) ? false
					: _useItem.Master.Type == ItemCategoryType.Crystal;
			}
		}



		private bool
		IsSelectedItem( DungeonItem item )
		{
			// Matches by Id, so any instance with the used item's Id is marked.
			return _useItem != null && item.Id == _useItem.Id;
		}

		public IEnumerable< DungeonItemSelectionContentModel >
		CreateDungeonItemSelectionContentModels()
		{
			// ToArray snapshots the collection before iteration starts.
			foreach( DungeonItem item in UseCrystal ? _player.Crystals.ToArray() : _player.Items.ToArray() )
			{
				var isEquipped = _player.IsEquipItem( item );

				yield return new DungeonItemSelectionContentModel( item, isEquipped, IsSelectedItem( item ) );
			}
		}

		public DungeonItemSelectionContentModel
		CreateFootContentModelOrNull()
		{
			if( _footItem == null ) return null;

			if( _useItem == null )
			{
				return new DungeonItemSelectionContentModel( _footItem, false, false );
			}

			// The foot item is shown only when its crystal flag matches the list; e.g. using a
			// crystal while a non-crystal lies underfoot returns null. It is marked only if it is
			// the very object used.
			if( UseCrystal == _footItem.IsCrystal )
			{
				return new DungeonItemSelectionContentModel( _footItem, false, _useItem == _footItem );
			}

			return null;
		}
	}
}
