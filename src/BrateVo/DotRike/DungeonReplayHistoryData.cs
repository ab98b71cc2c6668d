/*
 * Records a version number, an integer action history and a Boolean array as an indexed record
 * with no repository dependency. Only the version is numeric, so it is the one index handled by
 * GetNumber and SetNumber; the two arrays move only through Get and Set.
 */
using System;
using GeneratedCommon.Drama;
using GeneratedCommon.Reflection;

namespace BrateVo.DotRike
{
	public class DungeonReplayHistoryData : IRecordAccessor, IRecordNumberAccessor
	{
		public Int32 Version { get; set; }
		public Int32[] ActHistoryData { get; set; }
		public Boolean[] ItemSortedData { get; set; }
		public DungeonReplayHistoryData(Int32 version = 0, Int32[] actHistoryData = null, Boolean[] itemSortedData = null)
		{
			this.Version = version;
			this.ActHistoryData = actHistoryData;
			this.ItemSortedData = itemSortedData;
		}
		static DungeonReplayHistoryData()
		{
			// Indexes 0 to 2 here must stay in step with the case labels below; the factory yields
			// a version of 0 and null arrays.
			TypeRepository.Register(typeof(DungeonReplayHistoryData), new GeneratedCommon.Reflection.ComplexTypeInfo(
				typeof(DungeonReplayHistoryData), 
				new GeneratedCommon.Reflection.RecordFieldInfo[]{
					new GeneratedCommon.Reflection.RecordFieldInfo(typeof(Int32), "version", 0, true),
					new GeneratedCommon.Reflection.RecordFieldInfo(typeof(Int32[]), "act_history_data", 1, false),
					new GeneratedCommon.Reflection.RecordFieldInfo(typeof(Boolean[]), "item_sorted_data", 2, false),
				}, 
				2057086365, 
				() => new DungeonReplayHistoryData(), 
				null));
		}
		
		object IRecordAccessor.Get(int index)
		{
			switch (index)
			{
				case 0:
					return this.Version;
				case 1:
					return this.ActHistoryData;
				case 2:
					return this.ItemSortedData;
			}
			// Unknown indexes return null.
			return null;
		}
		
		GeneratedCommon.Serialization.Number IRecordNumberAccessor.GetNumber(int index)
		{
			switch (index)
			{
				case 0:
					return this.Version;

			}
			return default(GeneratedCommon.Serialization.Number);
		}

		void IRecordAccessor.Set(int index, object value)
		{
			switch (index)
			{
				case 0:
					// Unboxing null here throws a NullReferenceException, whereas null is accepted
					// for the two arrays.
					this.Version = (Int32)value;
					break;
				case 1:
					this.ActHistoryData = (Int32[])value;
					break;
				case 2:
					this.ItemSortedData = (Boolean[])value;
					break;
			}
		}
		
		/// <summary>
		/// Indexes 1 and 2 are arrays and are ignored here, as is any unknown index.
		/// </summary>
		void IRecordNumberAccessor.SetNumber(int index, GeneratedCommon.Serialization.Number value)
		{
			switch (index)
			{
				case 0:
					this.Version = (Int32)value;
					break;

			}
		}

    }
}
