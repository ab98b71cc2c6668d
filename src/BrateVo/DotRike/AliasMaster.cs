/*
 * Holds one alias record (an integer id, an array of alias strings and a memo) and exposes its
 * fields by position, so the generic record layer in GeneratedCommon.Reflection can read and write
 * it without knowing the type. The static constructor registers positions 0 to 2 with
 * TypeRepository, and Get and Set use those same positions. GetNumber and SetNumber cover only
 * position 0, the one field flagged true. The integer id also supplies the inventory identity.
 */
namespace BrateVo.DotRike
{
	public class AliasMaster : GeneratedCommon.Reflection.IRecordAccessor, GeneratedCommon.Reflection.IRecordNumberAccessor, WelneLio.Inventories.IIdentifiable
	{
		public int Id { get; set; }

		public string[] Aliases { get; set; }

		public string Memo { get; set; }

		public AliasMaster(int id = default(int), string[] aliases = default(string[]), string memo = default(string))
		{
			Id = id;
			Aliases = aliases;
			Memo = memo;
		}

		/// <summary>
		/// This runs when the class is first touched, so the repository has no entry for it before
		/// then; the factory relies on every constructor parameter being optional.
		/// </summary>
		static AliasMaster()
		{
			GeneratedCommon.Reflection.TypeRepository.Register(typeof(AliasMaster), new GeneratedCommon.Reflection.ComplexTypeInfo(typeof(AliasMaster), new GeneratedCommon.Reflection.RecordFieldInfo[]
			{
				new GeneratedCommon.Reflection.RecordFieldInfo(typeof(int), "id", 0, true),
				new GeneratedCommon.Reflection.RecordFieldInfo(typeof(string[]), "aliases", 1, false),
				new GeneratedCommon.Reflection.RecordFieldInfo(typeof(string), "memo", 2, false)
			}, -511967431, () => new AliasMaster(), null));
		}

		object GeneratedCommon.Reflection.IRecordAccessor.Get(int index)
		{
			switch (index)
			{
				case 0: return Id;
				case 1: return Aliases;
				case 2: return Memo;
				// Positions outside 0 to 2 yield null rather than throwing.
				default: return null;
			}
		}

		GeneratedCommon.Serialization.Number GeneratedCommon.Reflection.IRecordNumberAccessor.GetNumber(int index)
		{
			switch (index)
			{
				case 0: return (GeneratedCommon.Serialization.Number)Id;
				default: return default(GeneratedCommon.Serialization.Number);
			}
		}

		void GeneratedCommon.Reflection.IRecordAccessor.Set(int index, object value)
		{
			switch (index)
			{
				// Unboxing needs exactly a boxed int; any other boxed type throws
				// InvalidCastException.
				case 0: Id = (int)value; break;
				case 1: Aliases = (string[])value; break;
				case 2: Memo = (string)value; break;
			}
		}

		void GeneratedCommon.Reflection.IRecordNumberAccessor.SetNumber(int index, GeneratedCommon.Serialization.Number value)
		{
			switch (index)
			{
				case 0: Id = (int)value; break;
			}
		}

		/// <summary>
		/// Explicit implementation, so the int Id stays the public property and the Identity form
		/// is seen only through IIdentifiable.
		/// </summary>
		WelneLio.Inventories.Identity WelneLio.Inventories.IIdentifiable.Id =>
			WelneLio.Inventories.IdentityExtensions.ToIdentity(this.Id)
		;
	}
}
