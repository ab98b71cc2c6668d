/*
 * Defines a title-only menu entry that reports SelectLanguage as its Discriminator. Registration
 * with TypeRepository happens in the static constructor, so TypeRepository only knows the type
 * once code has touched it. After that, the serialization layer reads and writes Title through
 * index 0 of Get and Set.
 */
using System;

using GeneratedCommon;
using GeneratedCommon.Dependency;
using GeneratedCommon.Reflection;
using GeneratedCommon.Serialization;


namespace BrateVo.DotRike
{
	/// <summary>
	/// BrateVo.DotRike.OptionMenuSelectLanguage
	/// </summary>
	public class OptionMenuSelectLanguage : global::BrateVo.DotRike.OptionMenu
		, IRecordAccessor
		, IRecordNumberAccessor
	{
		public override BrateVo.DotRike.OptionMenuType Discriminator { get { return OptionMenuType.SelectLanguage; } }



		#region constructors

		/// <summary>
		/// BrateVo.DotRike.OptionMenuSelectLanguage constructor
		///	言語設定メニュー
		/// </summary>
		/// <param name="title">メニュー表示文字列</param>
		public OptionMenuSelectLanguage( string title = default(string) ) : base( null )
		{
			this.Title = title;
		}
		#endregion

		#region type registration

		/// <summary>
		/// static constructor
		/// </summary>
		static OptionMenuSelectLanguage()
		{
			var type = typeof( OptionMenuSelectLanguage);

			var typeHashNum = (Int32?)9;
			
			// The single field is flagged false, matching GetNumber and SetNumber, which handle no
			// index.
			var rec = new MergedChildTypeInfo( typeof( OptionMenuSelectLanguage),
				new RecordFieldInfo[]
				{
					new RecordFieldInfo( typeof( string),"title", 0, false)
				},
				1744661195,
				() => new OptionMenuSelectLanguage()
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
			// Indices other than 0 return null.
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
				// A value that is not a string throws InvalidCastException; null is accepted.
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
