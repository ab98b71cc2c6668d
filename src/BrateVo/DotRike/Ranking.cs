/*
 * Wraps an array of RankingItem entries and passes a MasterRepository down to them. The static
 * constructor registers the array, and the serialization layer then reads and writes it through
 * index 0. SetRepository stores the repository and then forwards it to Items when the array is not
 * null.
 */
using GeneratedCommon;
using GeneratedCommon.Dependency;
using GeneratedCommon.Reflection;
using GeneratedCommon.Serialization;

using WelneLio.Inventories;


namespace BrateVo.DotRike
{
	/// <summary>
	/// BrateVo.DotRike.Ranking
	/// </summary>
	public class Ranking
		: IRecordAccessor
		, IRecordNumberAccessor
		, IDependent<MasterRepository>
	{
		public BrateVo.DotRike.RankingItem[] Items { get; set; }



		#region constructors

		/// <summary>
		/// BrateVo.DotRike.Ranking constructor
		/// </summary>
		public Ranking( BrateVo.DotRike.RankingItem[] items = default(BrateVo.DotRike.RankingItem[]) )
		{
			this.Items = items;
		}
		#endregion

		#region type registration

		/// <summary>
		/// static constructor
		/// </summary>
		static Ranking()
		{
			var type = typeof( Ranking);

			
			var rec = new ComplexTypeInfo( typeof( Ranking),
				new RecordFieldInfo[]
				{
					new RecordFieldInfo( typeof( BrateVo.DotRike.RankingItem[]),"items", 0, false)
				},
				1460862241,
				() => new Ranking()
			);
			TypeRepository.Register( type, rec);
		}
		#endregion

		#region accessors

		object IRecordAccessor.Get( int index)
		{
			switch( index)
			{
				case 0: return this.Items;
			}
			return null;
		}


		Number IRecordNumberAccessor.GetNumber(int index)
		{
			switch( index)
			{
			}
			return default(Number);
		}


		void IRecordAccessor.Set( int index, object value)
		{
			switch( index)
			{
				// Replacing the array here does not forward the stored repository, so
				// SetRepository must run again after Items changes.
				case 0: this.Items = (BrateVo.DotRike.RankingItem[])value; break;
			}
		}


		void IRecordNumberAccessor.SetNumber( int index, Number value)
		{
			switch( index)
			{
			}
		}
		#endregion

		/// <summary>
		/// Stays null until SetRepository is called.
		/// </summary>
		protected MasterRepository _masters;
		private MasterRepository MasterRepository { get { return this._masters; } }

		void IDependent<MasterRepository>.SetRepository( MasterRepository repository)
		{
			_masters = repository;

			// A null Items array is skipped, so calling this before the items are filled leaves
			// them without a repository.
			if( Items != null) Items.SetRepository( repository);
		}
	}

}
