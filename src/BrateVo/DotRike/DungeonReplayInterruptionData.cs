/*
 * Bundles a replay turn count with up to three replay records, primary, secondary and boss death,
 * as one indexed record. The turn count is the only numeric field, so it alone goes through
 * GetNumber and SetNumber, while the three replay records move through Get and Set. SetRepository
 * sits at the top of a chain: it hands the repository to each non-null replay record, each of
 * those hands it to its interruption snapshot, and that snapshot hands it to its item, player and
 * enemy records.
 */
using System;
using GeneratedCommon.Drama;
using GeneratedCommon.Reflection;

namespace BrateVo.DotRike
{
	public class DungeonReplayInterruptionData : IRecordAccessor, IRecordNumberAccessor, GeneratedCommon.IDependent<MasterRepository>
	{
		protected MasterRepository _masters;

		public Int32 ReplayTurns { get; set; }
		public DungeonReplayData Primary { get; set; }
		public DungeonReplayData Secondary { get; set; }
		public DungeonReplayData BossDeath { get; set; }
		public DungeonReplayInterruptionData(Int32 replayTurns = 0, DungeonReplayData primary = null, DungeonReplayData secondary = null, DungeonReplayData bossDeath = null)
		{
			this.ReplayTurns = replayTurns;
			this.Primary = primary;
			this.Secondary = secondary;
			this.BossDeath = bossDeath;
		}
		static DungeonReplayInterruptionData()
		{
			// The three replay fields share one type, so only the index tells them apart; a
			// mismatch between these indexes and the switches would exchange primary, secondary
			// and boss-death data without any cast error.
			TypeRepository.Register(typeof(DungeonReplayInterruptionData), new GeneratedCommon.Reflection.ComplexTypeInfo(
				typeof(DungeonReplayInterruptionData), 
				new GeneratedCommon.Reflection.RecordFieldInfo[]{
					new GeneratedCommon.Reflection.RecordFieldInfo(typeof(Int32), "replay_turns", 0, true),
					new GeneratedCommon.Reflection.RecordFieldInfo(typeof(DungeonReplayData), "primary", 1, false),
					new GeneratedCommon.Reflection.RecordFieldInfo(typeof(DungeonReplayData), "secondary", 2, false),
					new GeneratedCommon.Reflection.RecordFieldInfo(typeof(DungeonReplayData), "boss_death", 3, false),
				}, 
				1625889075, 
				() => new DungeonReplayInterruptionData(), 
				null));
		}
		
		object IRecordAccessor.Get(int index)
		{
			switch (index)
			{
				case 0:
					return this.ReplayTurns;
				case 1:
					return this.Primary;
				case 2:
					return this.Secondary;
				case 3:
					return this.BossDeath;
			}
			return null;
		}
		
		GeneratedCommon.Serialization.Number IRecordNumberAccessor.GetNumber(int index)
		{
			switch (index)
			{
				case 0:
					return this.ReplayTurns;

			}
			// Indexes 1 to 3 and any unknown index give the default Number.
			return default(GeneratedCommon.Serialization.Number);
		}

		void IRecordAccessor.Set(int index, object value)
		{
			switch (index)
			{
				case 0:
					this.ReplayTurns = (Int32)value;
					break;
				case 1:
					this.Primary = (DungeonReplayData)value;
					break;
				case 2:
					this.Secondary = (DungeonReplayData)value;
					break;
				case 3:
					this.BossDeath = (DungeonReplayData)value;
					break;
			}
		}
		
		void IRecordNumberAccessor.SetNumber(int index, GeneratedCommon.Serialization.Number value)
		{
			switch (index)
			{
				case 0:
					this.ReplayTurns = (Int32)value;
					break;

			}
		}

        private MasterRepository MasterRepository => _masters;

        void GeneratedCommon.IDependent<MasterRepository>.SetRepository(MasterRepository repository)
        {
			_masters = repository;
			// Any of the three may be null and is then skipped; replay records assigned after this
			// call are left without a repository.
			if (this.Primary != null) GeneratedCommon.Dependency.DependentExtensions.SetRepository(this.Primary, repository);
			if (this.Secondary != null) GeneratedCommon.Dependency.DependentExtensions.SetRepository(this.Secondary, repository);
			if (this.BossDeath != null) GeneratedCommon.Dependency.DependentExtensions.SetRepository(this.BossDeath, repository);
        }
    }
}
