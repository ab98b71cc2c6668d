/*
 * Defines a title-only menu entry whose Discriminator reports PushNotification. It registers with
 * TypeRepository from the static constructor, which C# runs before the first instance is made or
 * any static member is used. Index 0 is the only field: Get and Set map it to Title, and both
 * number accessors handle no index at all.
 */
using System;

using GeneratedCommon;
using GeneratedCommon.Dependency;
using GeneratedCommon.Reflection;
using GeneratedCommon.Serialization;


namespace BrateVo.DotRike
{
	/// <summary>
	/// BrateVo.DotRike.OptionMenuPushNotification
	/// </summary>
	public class OptionMenuPushNotification : global::BrateVo.DotRike.OptionMenu
		, IRecordAccessor
		, IRecordNumberAccessor
	{
		public override BrateVo.DotRike.OptionMenuType Discriminator { get { return OptionMenuType.PushNotification; } }



		#region constructors

		/// <summary>
		/// BrateVo.DotRike.OptionMenuPushNotification constructor
		///	プッシュ通知設定メニュー
		/// </summary>
		/// <param name="title">メニュー表示文字列</param>
		public OptionMenuPushNotification( string title = default(string) ) : base( null )
		{
			this.Title = title;
		}
		#endregion

		#region type registration

		/// <summary>
		/// static constructor
		/// </summary>
		static OptionMenuPushNotification()
		{
			var type = typeof( OptionMenuPushNotification);

			var typeHashNum = (Int32?)4;
			
			// The factory builds an instance through the constructor defaults, so Title starts
			// null until Set fills it.
			var rec = new MergedChildTypeInfo( typeof( OptionMenuPushNotification),
				new RecordFieldInfo[]
				{
					new RecordFieldInfo( typeof( string),"title", 0, false)
				},
				-171157300,
				() => new OptionMenuPushNotification()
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
			// Any index other than 0 yields null rather than throwing.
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
