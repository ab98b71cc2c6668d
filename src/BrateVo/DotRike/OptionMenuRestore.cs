/*
 * Defines a title-only menu entry that reports Restore as its Discriminator and gives the
 * serialization layer access by index. The static constructor registers one string field, title at
 * index 0, together with a factory and a nullable integer. Get and Set must keep using that same
 * index.
 */
using System;

using GeneratedCommon;
using GeneratedCommon.Dependency;
using GeneratedCommon.Reflection;
using GeneratedCommon.Serialization;


namespace BrateVo.DotRike
{
	/// <summary>
	/// BrateVo.DotRike.OptionMenuRestore
	/// </summary>
	public class OptionMenuRestore : global::BrateVo.DotRike.OptionMenu
		, IRecordAccessor
		, IRecordNumberAccessor
	{
		public override BrateVo.DotRike.OptionMenuType Discriminator { get { return OptionMenuType.Restore; } }



		#region constructors

		/// <summary>
		/// BrateVo.DotRike.OptionMenuRestore constructor
		///	引き継ぎメニュー
		/// </summary>
		/// <param name="title">メニュー表示文字列</param>
		public OptionMenuRestore( string title = default(string) ) : base( null )
		{
			// Title is a base-class property, set after the base constructor has run with a null
			// argument.
			this.Title = title;
		}
		#endregion

		#region type registration

		/// <summary>
		/// static constructor
		/// </summary>
		static OptionMenuRestore()
		{
			var type = typeof( OptionMenuRestore);

			var typeHashNum = (Int32?)10;
			
			var rec = new MergedChildTypeInfo( typeof( OptionMenuRestore),
				new RecordFieldInfo[]
				{
					new RecordFieldInfo( typeof( string),"title", 0, false)
				},
				1475839933,
				() => new OptionMenuRestore()
				, typeHashNum
			);
			TypeRepository.Register( type, rec);
		}
		#endregion

		#region accessors

		object IRecordAccessor.Get( int index)
		{
			switch( index)
			{
				case 0: return this.Title;
			}
			return null;
		}


		Number IRecordNumberAccessor.GetNumber(int index)
		{
			switch( index)
			{
			}
			// No field is numeric, so every index falls through to default(Number).
			return default(Number);
		}


		void IRecordAccessor.Set( int index, object value)
		{
			switch( index)
			{
				// Unknown indices leave the object unchanged.
				case 0: this.Title = (string)value; break;
			}
		}


		void IRecordNumberAccessor.SetNumber( int index, Number value)
		{
			switch( index)
			{
			}
		}
		#endregion
	}

}
