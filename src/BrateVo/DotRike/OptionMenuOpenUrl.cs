/*
 * Defines a menu entry that carries a display title and a link target, and makes both readable and
 * writable by index for the serialization layer. The static constructor registers a field list, a
 * factory and a nullable integer with TypeRepository. C# runs it the first time the type is
 * touched. Get and Set use the same indices: 0 for title and 1 for url.
 */
using System;

using GeneratedCommon;
using GeneratedCommon.Dependency;
using GeneratedCommon.Reflection;
using GeneratedCommon.Serialization;


namespace BrateVo.DotRike
{
	/// <summary>
	/// BrateVo.DotRike.OptionMenuOpenUrl
	/// </summary>
	public class OptionMenuOpenUrl : global::BrateVo.DotRike.OptionMenu
		, IRecordAccessor
		, IRecordNumberAccessor
	{
		public override BrateVo.DotRike.OptionMenuType Discriminator { get { return OptionMenuType.OpenUrl; } }

		/// <summary>
		/// リンク先URL
		/// </summary>
		public string Url { get; set; }



		#region constructors

		/// <summary>
		/// BrateVo.DotRike.OptionMenuOpenUrl constructor
		///	URL を開くオプションメニュー
		/// </summary>
		/// <param name="title">メニュー表示文字列</param>
		/// <param name="url">リンク先URL</param>
		public OptionMenuOpenUrl( string title = default(string), string url = default(string) ) : base( null )
		{
			this.Title = title;
			this.Url = url;
		}
		#endregion

		#region type registration

		/// <summary>
		/// static constructor
		/// </summary>
		static OptionMenuOpenUrl()
		{
			var type = typeof( OptionMenuOpenUrl);

			var typeHashNum = (Int32?)12;
			
			// The indices in this field list must match the switch cases below. Both fields are
			// flagged false, which matches the number accessors that handle no index.
			var rec = new MergedChildTypeInfo( typeof( OptionMenuOpenUrl),
				new RecordFieldInfo[]
				{
					new RecordFieldInfo( typeof( string),"title", 0, false),
					new RecordFieldInfo( typeof( string),"url", 1, false)
				},
				1266314628,
				() => new OptionMenuOpenUrl()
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
				case 1: return this.Url;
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


		/// <summary>
		/// An index outside 0 and 1 is ignored. A non-string value throws InvalidCastException,
		/// while null is stored.
		/// </summary>
		void IRecordAccessor.Set( int index, object value)
		{
			switch( index)
			{
				case 0: this.Title = (string)value; break;
				case 1: this.Url = (string)value; break;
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
