/*
 * Ties an int dungeon master id to an array of AdventureResult entries and forwards a
 * MasterRepository to that array. The static constructor registers dungeon_master_id at index 0,
 * which is flagged true and handled by the number accessors, and items at index 1. Ranking hands
 * its repository to its Items array, which holds entries of this type.
 */
using System;

using GeneratedCommon;
using GeneratedCommon.Dependency;
using GeneratedCommon.Reflection;
using GeneratedCommon.Serialization;

using WelneLio.Inventories;


namespace BrateVo.DotRike
{
	/// <summary>
	/// BrateVo.DotRike.RankingItem
	/// </summary>
	public class RankingItem
		: IRecordAccessor
		, IRecordNumberAccessor
		, IDependent<MasterRepository>
	{
		public int DungeonMasterId { get; set; }

		public BrateVo.DotRike.AdventureResult[] Items { get; set; }



		#region constructors

		/// <summary>
		/// BrateVo.DotRike.RankingItem constructor
		/// </summary>
		public RankingItem(
		    int dungeonMasterId = default(int),
		    BrateVo.DotRike.AdventureResult[] items = default(BrateVo.DotRike.AdventureResult[]) )
		{
			this.DungeonMasterId = dungeonMasterId;
			this.Items = items;
		}
		#endregion

		#region type registration

		/// <summary>
		/// static constructor
		/// </summary>
		static RankingItem()
		{
			var type = typeof( RankingItem);

			
			var rec = new ComplexTypeInfo( typeof( RankingItem),
				new RecordFieldInfo[]
				{
					new RecordFieldInfo( typeof( int),"dungeon_master_id", 0, true),
					new RecordFieldInfo( typeof( BrateVo.DotRike.AdventureResult[]),"items", 1, false)
				},
				-124161485,
				() => new RankingItem()
			);
			TypeRepository.Register( type, rec);
		}
		#endregion

		#region accessors

		object IRecordAccessor.Get( int index)
		{
			switch( index)
			{
				case 0: return this.DungeonMasterId;
				// Returns the stored array itself.
				case 1: return this.Items;
			}
			return null;
		}


		Number IRecordNumberAccessor.GetNumber(int index)
		{
			switch( index)
			{
				case 0: return DungeonMasterId;
			}
			return default(Number);
		}


		void IRecordAccessor.Set( int index, object value)
		{
			switch( index)
			{
				// Unboxing needs a boxed int; null throws NullReferenceException.
				case 0: this.DungeonMasterId = (int)value; break;
				case 1: this.Items = (BrateVo.DotRike.AdventureResult[])value; break;
			}
		}


		void IRecordNumberAccessor.SetNumber( int index, Number value)
		{
			switch( index)
			{
				// Only index 0 is numeric; items at index 1 is ignored here.
				case 0: this.DungeonMasterId = (int)value; break;
			}
		}
		#endregion

		protected MasterRepository _masters;
		private MasterRepository MasterRepository { get { return this._masters; } }

		void IDependent<MasterRepository>.SetRepository( MasterRepository repository)
		{
			_masters = repository;

			// Skipped when Items is null. An array assigned later, through Set or the setter, does
			// not receive the repository until this runs again.
			if( Items != null) Items.SetRepository( repository);
		}
	}

}
