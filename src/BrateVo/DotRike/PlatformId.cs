/*
 * Pairs a ClientPlatformType with a string item id and exposes both by index for the serialization
 * layer. The static constructor registers platform at index 0, flagged true, and item_id at index
 * 1, flagged false. The true flag goes with the number accessors, which convert Platform to and
 * from Int32 at index 0 only.
 */
using System;

using GeneratedCommon;
using GeneratedCommon.Dependency;
using GeneratedCommon.Reflection;
using GeneratedCommon.Serialization;


namespace BrateVo.DotRike
{
	/// <summary>
	/// BrateVo.DotRike.PlatformId
	/// </summary>
	public class PlatformId
		: IRecordAccessor
		, IRecordNumberAccessor
	{
		public BrateVo.DotRike.ClientPlatformType Platform { get; set; }

		public string ItemId { get; set; }



		#region constructors

		/// <summary>
		/// BrateVo.DotRike.PlatformId constructor
		/// </summary>
		public PlatformId(
		    BrateVo.DotRike.ClientPlatformType platform = default(BrateVo.DotRike.ClientPlatformType),
		    string itemId = default(string) )
		{
			this.Platform = platform;
			this.ItemId = itemId;
		}
		#endregion

		#region type registration

		/// <summary>
		/// static constructor
		/// </summary>
		static PlatformId()
		{
			var type = typeof( PlatformId);

			
			var rec = new ComplexTypeInfo( typeof( PlatformId),
				new RecordFieldInfo[]
				{
					new RecordFieldInfo( typeof( BrateVo.DotRike.ClientPlatformType),"platform", 0, true),
					new RecordFieldInfo( typeof( string),"item_id", 1, false)
				},
				-658388748,
				() => new PlatformId()
			);
			TypeRepository.Register( type, rec);
		}
		#endregion

		#region accessors

		object IRecordAccessor.Get( int index)
		{
			switch( index)
			{
				// Returns the enum boxed as ClientPlatformType, not as an int.
				case 0: return this.Platform;
				case 1: return this.ItemId;
			}
			return null;
		}


		Number IRecordNumberAccessor.GetNumber(int index)
		{
			switch( index)
			{
				// The enum goes through its Int32 value, so a member whose value is 2 comes back
				// as the Number for 2.
				case 0: return (Int32)this.Platform;
			}
			return default(Number);
		}


		void IRecordAccessor.Set( int index, object value)
		{
			switch( index)
			{
				case 0: this.Platform = (BrateVo.DotRike.ClientPlatformType)value; break;
				case 1: this.ItemId = (string)value; break;
			}
		}


		void IRecordNumberAccessor.SetNumber( int index, Number value)
		{
			switch( index)
			{
				// Converts through Int32 first; a value with no named enum member is still stored.
				case 0: this.Platform = (BrateVo.DotRike.ClientPlatformType)(Int32)value; break;
			}
		}
		#endregion
	}

}
