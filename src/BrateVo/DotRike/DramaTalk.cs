/*
 * Holds one portrait alignment, a name and a message array as a record that a reflection-driven
 * serializer can read and write by field index. The static constructor registers the three fields
 * with TypeRepository. Get and Set move boxed values by index. GetNumber and SetNumber carry only
 * the alignment, the one field flagged true in that registration. SetRepository only stores the
 * repository and passes it to nothing else.
 */
using System;
using GeneratedCommon.Drama;
using GeneratedCommon.Reflection;

namespace BrateVo.DotRike
{
	public class DramaTalk : IRecordAccessor, IRecordNumberAccessor, GeneratedCommon.IDependent<MasterRepository>
	{
		protected MasterRepository _masters;

		public PortraitAlignment? Alignment { get; set; }
		public String Name { get; set; }
		public DramaMessage[] Messages { get; set; }
		public DramaTalk(PortraitAlignment? alignment = null, String name = null, DramaMessage[] messages = null)
		{
			this.Alignment = alignment;
			this.Name = name;
			this.Messages = messages;
		}
		static DramaTalk()
		{
			// Runs once, before the type is first used, so registration happens lazily; the
			// indexes 0 to 2 given here must match the case labels in all four accessor switches.
			TypeRepository.Register(typeof(DramaTalk), new GeneratedCommon.Reflection.ComplexTypeInfo(
				typeof(DramaTalk), 
				new GeneratedCommon.Reflection.RecordFieldInfo[]{
					new GeneratedCommon.Reflection.RecordFieldInfo(typeof(GeneratedCommon.Drama.PortraitAlignment?), "alignment", 0, true),
					new GeneratedCommon.Reflection.RecordFieldInfo(typeof(String), "name", 1, false),
					new GeneratedCommon.Reflection.RecordFieldInfo(typeof(DramaMessage[]), "messages", 2, false),
				}, 
				208443754, 
				() => new DramaTalk(), 
				null));
		}
		
		object IRecordAccessor.Get(int index)
		{
			switch (index)
			{
				case 0:
					return this.Alignment;
				case 1:
					return this.Name;
                case 2:
                    return this.Messages;
			}
			// Unknown indexes yield null, the same result as an unset Alignment or Name.
			return null;
		}
		
		GeneratedCommon.Serialization.Number IRecordNumberAccessor.GetNumber(int index)
		{
			switch (index)
			{
				case 0:
					// A null Alignment becomes a null Int32? before the conversion to Number, so a
					// missing alignment still goes through the numeric path.
					return (Int32?)this.Alignment;

			}
			return default(GeneratedCommon.Serialization.Number);
		}

		void IRecordAccessor.Set(int index, object value)
		{
			switch (index)
			{
				case 0:
					this.Alignment = (GeneratedCommon.Drama.PortraitAlignment?)value;
					break;
				case 1:
					this.Name = (String)value;
					break;
				case 2:
					this.Messages = (DramaMessage[])value;
					break;
			}
		}
		
		void IRecordNumberAccessor.SetNumber(int index, GeneratedCommon.Serialization.Number value)
		{
			switch (index)
			{
				case 0:
					this.Alignment = (GeneratedCommon.Drama.PortraitAlignment?)(Int32?)value;
					break;

			}
		}

        private MasterRepository MasterRepository => _masters;

        void GeneratedCommon.IDependent<MasterRepository>.SetRepository(MasterRepository repository)
        {
			_masters = repository;
        }
    }
}
