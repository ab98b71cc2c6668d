/*
 * Builds the bindable item list for the dungeon item selection dialog. It shows either the party's
 * items or its crystals, together with a count measured against the matching capacity. The
 * constructor only stores the party, the tab flag and the scroll position; the list stays null
 * until Invalidate first runs from OnFirstAttaching. After that, SetIsCrystal and SortItems
 * rebuild it. Every bindable value lives in one NotifyRecord, and each change goes through
 * SetProperty with a cached event args instance.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using InGame;
using WelneLio.ComponentModel;

namespace BrateVo.DotRike.Pages.Dungeon
{
	public class DungeonItemSelectionDialogModel
		: DisposeOnDetachingBindableBase
	{
		private static readonly System.ComponentModel.PropertyChangedEventArgs
			ContentModelsProperty
			= new System.ComponentModel.PropertyChangedEventArgs( "ContentModels" );

		private static readonly System.ComponentModel.PropertyChangedEventArgs
			IsCrystalProperty
			= new System.ComponentModel.PropertyChangedEventArgs( "IsCrystal" );

		private static readonly System.ComponentModel.PropertyChangedEventArgs
			ItemCountProperty
			= new System.ComponentModel.PropertyChangedEventArgs( "ItemCount" );

		/// <summary>
		/// Groups the backing fields so that each property setter can pass SetProperty a ref to its
		/// own slot.
		/// </summary>
		struct NotifyRecord
		{
			public DungeonItemSelectionContentModelBase[] ContentModels;

			public bool IsCrystal;

			public WelneLio.Common.Fraction< int > ItemCount;
		}



		private NotifyRecord _value;



		/// <summary>
		/// パーティ情報。
		/// </summary>
		private Player _player;



		/// <summary>
		/// Setting IsCrystal here goes through SetProperty; ContentModels and ItemCount keep their
		/// defaults until Invalidate runs.
		/// </summary>
		public DungeonItemSelectionDialogModel( Player player, bool isCrystal, float scrollPosition )
		{
			_player = player;
			IsCrystal = isCrystal;
			ScrollPosition = scrollPosition;
		}



		public DungeonItemSelectionContentModelBase[] ContentModels
		{
			get
			{
				return _value.ContentModels;
			}
			set
			{
				SetProperty
				(
					ref _value.ContentModels,
					value,
					ContentModelsProperty
				);
			}
		}



		public bool IsCrystal
		{
			get
			{
				return _value.IsCrystal;
			}
			set
			{
				SetProperty
				(
					ref _value.IsCrystal,
					value,
					IsCrystalProperty
				);
			}
		}



		public WelneLio.Common.Fraction< int > ItemCount
		{
			get
			{
				return _value.ItemCount;
			}
			set
			{
				SetProperty
				(
					ref _value.ItemCount,
					value,
					ItemCountProperty
				);
			}
		}



		/// <summary>
		/// Set only in the constructor and never raised as a change, so views read it once.
		/// </summary>
		public float ScrollPosition{ get; private set; }



		protected override void
		OnFirstAttaching()
		{
			base.OnFirstAttaching();

			// The list is built only after base attachment has finished.
			Invalidate();
		}



		/// <summary>
		/// Returns IsCrystal as it reads after the change; the list is rebuilt even when the value
		/// did not change.
		/// </summary>
		public bool
		SetIsCrystal( bool isCrystal )
		{
			IsCrystal = isCrystal;

			Invalidate();

			return IsCrystal;
		}

		private void
		Invalidate()
		{
			// The tab flag decides both the source collection and the capacity used as the
			// denominator.
			if( IsCrystal )
			{
				ContentModels = CreateDungeonCrystalSelectionContentModels().ToArray();
				// The numerator is the number of models just built, e.g. 3 crystals with
				// CrystalMaxCount 5 gives 3/5.
				ItemCount = new WelneLio.Common.Fraction< int >( ContentModels.Count(), _player.CrystalMaxCount );
			}
			else
			{
				ContentModels = CreateDungeonItemSelectionContentModels().ToArray();
				ItemCount = new WelneLio.Common.Fraction< int >( ContentModels.Count(), _player.ItemMaxCount );
			}

		}

		/// <summary>
		/// Lazy iterator; Invalidate materializes it once with ToArray, so the array and its count
		/// agree.
		/// </summary>
		private IEnumerable< DungeonItemSelectionContentModel >
		CreateDungeonItemSelectionContentModels()
		{
			foreach( DungeonItem item in _player.Items )
			{
				// The equipped flag is captured per item when the list is built and is not tracked
				// afterwards.
				var isEquipped = _player.IsEquipItem( item );
				yield return new DungeonItemSelectionContentModel( item, isEquipped );
			}
		}

		private IEnumerable< DungeonCrystalSelectionContentModel >
		CreateDungeonCrystalSelectionContentModels()
		{
			foreach( DungeonItem item in _player.Crystals )
			{
				yield return new DungeonCrystalSelectionContentModel( item );
			}
		}

		/// <summary>
		/// アイテム並び替え。
		/// </summary>
		public void SortItems()
		{
			_player.SortItems();
			// Rebuilding after the sort makes the array follow the player's new order.
			Invalidate();
		}
	}
}
