/*
 * Holds an int id, a name and an array of FacialType values, each reachable by index for the
 * serialization layer. The static constructor registers them at indices 0, 1 and 2. Only id is
 * flagged true, matching number accessors that handle index 0 alone. The explicit IIdentifiable.Id
 * converts the int Id into an Identity.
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
	/// BrateVo.DotRike.Portrait
	/// </summary>
	public class Portrait
		: IRecordAccessor
		, IRecordNumberAccessor
		, IIdentifiable
	{
		public int Id { get; set; }

		public string Name { get; set; }

		public BrateVo.DotRike.FacialType[] FacialTypes { get; set; }



		#region constructors

		/// <summary>
		/// BrateVo.DotRike.Portrait constructor
		/// </summary>
		public Portrait(
		    int id = default(int),
		    string name = default(string),
		    BrateVo.DotRike.FacialType[] facialTypes = default(BrateVo.DotRike.FacialType[]) )
		{
			this.Id = id;
			this.Name = name;
			this.FacialTypes = facialTypes;
		}
		#endregion

		#region type registration

		/// <summary>
		/// static constructor
		/// </summary>
		static Portrait()
		{
			var type = typeof( Portrait);

			
			// Keep the indices here in step with every switch below.
			var rec = new ComplexTypeInfo( typeof( Portrait),
				new RecordFieldInfo[]
				{
					new RecordFieldInfo( typeof( int),"id", 0, true),
					new RecordFieldInfo( typeof( string),"name", 1, false),
					new RecordFieldInfo( typeof( BrateVo.DotRike.FacialType[]),"facial_types", 2, false)
				},
				-1326550597,
				() => new Portrait()
			);
			TypeRepository.Register( type, rec);
		}
		#endregion

		#region accessors

		object IRecordAccessor.Get( int index)
		{
			switch( index)
			{
				case 0: return this.Id;
				case 1: return this.Name;
				// Returns the stored array itself, not a copy.
				case 2: return this.FacialTypes;
			}
			return null;
		}


		Number IRecordNumberAccessor.GetNumber(int index)
		{
			switch( index)
			{
				case 0: return Id;
			}
			return default(Number);
		}


		void IRecordAccessor.Set( int index, object value)
		{
			switch( index)
			{
				// Unboxing needs a boxed int: null throws NullReferenceException, and other
				// numeric types throw InvalidCastException.
				case 0: this.Id = (int)value; break;
				case 1: this.Name = (string)value; break;
				case 2: this.FacialTypes = (BrateVo.DotRike.FacialType[])value; break;
			}
		}


		void IRecordNumberAccessor.SetNumber( int index, Number value)
		{
			switch( index)
			{
				case 0: this.Id = (int)value; break;
			}
		}
		#endregion

		/// <summary>
		/// Explicit, so the public Id remains an int.
		/// </summary>
		Identity IIdentifiable.Id { get { return this.Id.ToIdentity(); } }
	}

}
