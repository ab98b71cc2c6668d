/*
 * Defines a title-only menu entry whose Discriminator reports SoundSetting. Its static constructor
 * registers the title field at index 0 with TypeRepository. Get and Set map that index to Title,
 * so the serialization layer can fill or read an instance built by the registered factory.
 */
using System;

using GeneratedCommon;
using GeneratedCommon.Dependency;
using GeneratedCommon.Reflection;
using GeneratedCommon.Serialization;


namespace BrateVo.DotRike
{
	/// <summary>
	/// BrateVo.DotRike.OptionMenuSoundSetting
	/// </summary>
	public class OptionMenuSoundSetting : global::BrateVo.DotRike.OptionMenu
		, IRecordAccessor
		, IRecordNumberAccessor
	{
		public override BrateVo.DotRike.OptionMenuType Discriminator { get { return OptionMenuType.SoundSetting; } }



		#region constructors

		/// <summary>
		/// BrateVo.DotRike.OptionMenuSoundSetting constructor
		///	サウンド設定メニュー
		/// </summary>
		/// <param name="title">メニュー表示文字列</param>
		public OptionMenuSoundSetting( string title = default(string) ) : base( null )
		{
			this.Title = title;
		}
		#endregion

		#region type registration

		/// <summary>
		/// static constructor
		/// </summary>
		static OptionMenuSoundSetting()
		{
			var type = typeof( OptionMenuSoundSetting);

			var typeHashNum = (Int32?)2;
			
			// Adding a field means extending this array, and every switch below, with the same
			// index.
			var rec = new MergedChildTypeInfo( typeof( OptionMenuSoundSetting),
				new RecordFieldInfo[]
				{
					new RecordFieldInfo( typeof( string),"title", 0, false)
				},
				2015882030,
				() => new OptionMenuSoundSetting()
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
			// Reached for any index, since the switch has no case.
			return default(Number);
		}


		void IRecordAccessor.Set( int index, object value)
		{
			switch( index)
			{
				// Other indices are ignored; a non-string value throws InvalidCastException.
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
