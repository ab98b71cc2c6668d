/*
 * Holds a description and a section identifier as a positional record, and also accepts a
 * MasterRepository through IDependent. Neither string is numeric, so both table entries are
 * flagged false and the numeric accessors do nothing for any index. The repository is outside the
 * registered field table, so it is not part of the record layout. It must be supplied by a
 * separate SetRepository call and is null until then.
 */
namespace BrateVo.DotRike
{
	public class BranchItem : GeneratedCommon.Reflection.IRecordAccessor, GeneratedCommon.Reflection.IRecordNumberAccessor, GeneratedCommon.IDependent<MasterRepository>
	{
		/// <summary>
		/// Protected, so subclasses see the same reference that SetRepository stores.
		/// </summary>
		protected MasterRepository _masters;

		public string Description { get; set; }

		public string SectionIdentifier { get; set; }

		public BranchItem(string description = default(string), string sectionIdentifier = default(string))
		{
			Description = description;
			SectionIdentifier = sectionIdentifier;
		}

		static BranchItem()
		{
			GeneratedCommon.Reflection.TypeRepository.Register(typeof(BranchItem), new GeneratedCommon.Reflection.ComplexTypeInfo(typeof(BranchItem), new GeneratedCommon.Reflection.RecordFieldInfo[]
			{
				new GeneratedCommon.Reflection.RecordFieldInfo(typeof(string), "description", 0, false),
				new GeneratedCommon.Reflection.RecordFieldInfo(typeof(string), "section_identifier", 1, false)
			}, 617257705, () => new BranchItem(), null));
		}
		#region IRecordAccessor

		object GeneratedCommon.Reflection.IRecordAccessor.Get(int index)
		{
			switch (index)
			{
				case 0: return Description;
				case 1: return SectionIdentifier;
				default: return null;
			}
		}

		GeneratedCommon.Serialization.Number GeneratedCommon.Reflection.IRecordNumberAccessor.GetNumber(int index)
		{
			// No position holds a number, so every index yields a default Number.
			return default(GeneratedCommon.Serialization.Number);
		}

		void GeneratedCommon.Reflection.IRecordAccessor.Set(int index, object value)
		{
			switch (index)
			{
				case 0: Description = (string)value; break;
				case 1: SectionIdentifier = (string)value; break;
			}
		}

		/// <summary>
		/// Empty for the same reason, so a numeric write is dropped.
		/// </summary>
		void GeneratedCommon.Reflection.IRecordNumberAccessor.SetNumber(int index, GeneratedCommon.Serialization.Number value)
		{
		}
		#endregion

		/// <summary>
		/// Reads the field as is and gives null before SetRepository has run.
		/// </summary>
		private MasterRepository MasterRepository =>
			_masters;

		void GeneratedCommon.IDependent<MasterRepository>.SetRepository(MasterRepository repository)
		{
			_masters = repository;
		}
	}
}
