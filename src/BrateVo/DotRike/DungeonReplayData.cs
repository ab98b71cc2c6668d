/*
 * Pairs a dungeon interruption snapshot with its replay history as an indexed record of two nested
 * records. Neither field is numeric, so GetNumber and SetNumber have no cases and act as defaults
 * for every index.
 */
using GeneratedCommon.Drama;
using GeneratedCommon.Reflection;

namespace BrateVo.DotRike
{
	public class DungeonReplayData : IRecordAccessor, IRecordNumberAccessor, GeneratedCommon.IDependent<MasterRepository>
	{
		protected MasterRepository _masters;

		public DungeonInterruptionData InterruptionData { get; set; }
		public DungeonReplayHistoryData HistoryData { get; set; }
		public DungeonReplayData(DungeonInterruptionData interruptionData = null, DungeonReplayHistoryData historyData = null)
		{
			this.InterruptionData = interruptionData;
			this.HistoryData = historyData;
		}
		static DungeonReplayData()
		{
			TypeRepository.Register(typeof(DungeonReplayData), new GeneratedCommon.Reflection.ComplexTypeInfo(
				typeof(DungeonReplayData), 
				new GeneratedCommon.Reflection.RecordFieldInfo[]{
					new GeneratedCommon.Reflection.RecordFieldInfo(typeof(DungeonInterruptionData), "interruption_data", 0, false),
					new GeneratedCommon.Reflection.RecordFieldInfo(typeof(DungeonReplayHistoryData), "history_data", 1, false),
				}, 
				650282120, 
				() => new DungeonReplayData(), 
				null));
		}
		
		object IRecordAccessor.Get(int index)
		{
			switch (index)
			{
				case 0:
					return this.InterruptionData;
				case 1:
					return this.HistoryData;
			}
			// Indexes other than 0 and 1 give null, the same as an unset field.
			return null;
		}
		
		GeneratedCommon.Serialization.Number IRecordNumberAccessor.GetNumber(int index)
		{
			switch (index)
			{

			}
			return default(GeneratedCommon.Serialization.Number);
		}

		/// <summary>
		/// Each cast requires the exact nested type or null; anything else throws an
		/// InvalidCastException, and unknown indexes are ignored.
		/// </summary>
		void IRecordAccessor.Set(int index, object value)
		{
			switch (index)
			{
				case 0:
					this.InterruptionData = (DungeonInterruptionData)value;
					break;
				case 1:
					this.HistoryData = (DungeonReplayHistoryData)value;
					break;
			}
		}
		
		void IRecordNumberAccessor.SetNumber(int index, GeneratedCommon.Serialization.Number value)
		{
			switch (index)
			{

			}
		}

        private MasterRepository MasterRepository => _masters;

        /// <summary>
        /// Forwards the repository only to InterruptionData, which passes it on to its own nested
        /// records; HistoryData's class does not implement the dependent interface and gets
        /// nothing. An InterruptionData assigned after this call stays without a repository.
        /// </summary>
        void GeneratedCommon.IDependent<MasterRepository>.SetRepository(MasterRepository repository)
        {
			_masters = repository;
			if (this.InterruptionData != null) GeneratedCommon.Dependency.DependentExtensions.SetRepository(this.InterruptionData, repository);
        }

    }
}
