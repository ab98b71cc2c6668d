/*
 * Defines a menu entry that carries a title and an array of DocumentItem entries, and reports
 * Support as its Discriminator. The static constructor registers both fields with TypeRepository:
 * title at index 0 and faq_items at index 1. Get and Set map the same indices to Title and
 * FaqItems.
 */
using System;

using GeneratedCommon;
using GeneratedCommon.Dependency;
using GeneratedCommon.Reflection;
using GeneratedCommon.Serialization;


namespace BrateVo.DotRike
{
	/// <summary>
	/// BrateVo.DotRike.OptionMenuSupport
	/// </summary>
	public class OptionMenuSupport : global::BrateVo.DotRike.OptionMenu
		, IRecordAccessor
		, IRecordNumberAccessor
	{
		public override BrateVo.DotRike.OptionMenuType Discriminator { get { return OptionMenuType.Support; } }

		/// <summary>
		/// faq
		/// </summary>
		public BrateVo.DotRike.DocumentItem[] FaqItems { get; set; }



		#region constructors

		/// <summary>
		/// BrateVo.DotRike.OptionMenuSupport constructor
		///	サポートメニュー
		/// </summary>
		/// <param name="title">メニュー表示文字列</param>
		/// <param name="faqItems">faq</param>
		public OptionMenuSupport( string title = default(string), BrateVo.DotRike.DocumentItem[] faqItems = default(BrateVo.DotRike.DocumentItem[]) ) : base( null )
		{
			this.Title = title;
			// The array reference is stored as given; null is allowed and is also the default.
			this.FaqItems = faqItems;
		}
		#endregion

		#region type registration

		/// <summary>
		/// static constructor
		/// </summary>
		static OptionMenuSupport()
		{
			var type = typeof( OptionMenuSupport);

			var typeHashNum = (Int32?)5;
			
			var rec = new MergedChildTypeInfo( typeof( OptionMenuSupport),
				new RecordFieldInfo[]
				{
					new RecordFieldInfo( typeof( string),"title", 0, false),
					new RecordFieldInfo( typeof( BrateVo.DotRike.DocumentItem[]),"faq_items", 1, false)
				},
				-1767365458,
				() => new OptionMenuSupport()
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
				// Returns the stored array itself, so a caller that changes its elements changes
				// this menu.
				case 1: return this.FaqItems;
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
				case 0: this.Title = (string)value; break;
				// A value of another type throws InvalidCastException; null clears the list.
				case 1: this.FaqItems = (BrateVo.DotRike.DocumentItem[])value; break;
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
