/*
 * Pairs two integers, floor_number at 0 and start_player_level at 1, as a positional record. Both
 * are flagged true, so GetNumber and SetNumber cover the same positions as Get and Set. Either
 * path can therefore fill a record built by the registered factory.
 */
namespace BrateVo.DotRike
{
	public class Checkpoint : GeneratedCommon.Reflection.IRecordAccessor, GeneratedCommon.Reflection.IRecordNumberAccessor
	{
		public int FloorNumber { get; set; }

		public int StartPlayerLevel { get; set; }

		public Checkpoint(int floorNumber = default(int), int startPlayerLevel = default(int))
		{
			FloorNumber = floorNumber;
			StartPlayerLevel = startPlayerLevel;
		}

		static Checkpoint()
		{
			GeneratedCommon.Reflection.TypeRepository.Register(typeof(Checkpoint), new GeneratedCommon.Reflection.ComplexTypeInfo(typeof(Checkpoint), new GeneratedCommon.Reflection.RecordFieldInfo[]
			{
				new GeneratedCommon.Reflection.RecordFieldInfo(typeof(int), "floor_number", 0, true),
				new GeneratedCommon.Reflection.RecordFieldInfo(typeof(int), "start_player_level", 1, true)
			}, 1818062196, () => new Checkpoint(), null));
		}

		object GeneratedCommon.Reflection.IRecordAccessor.Get(int index)
		{
			switch (index)
			{
				// Boxes the int; Set needs a boxed int back, so a value read here goes through Set
				// unchanged.
				case 0: return FloorNumber;
				case 1: return StartPlayerLevel;
				default: return null;
			}
		}

		GeneratedCommon.Serialization.Number GeneratedCommon.Reflection.IRecordNumberAccessor.GetNumber(int index)
		{
			switch (index)
			{
				// For example, a checkpoint with floor 10 and start level 5 gives Number 10 here
				// and Number 5 at index 1.
				case 0: return (GeneratedCommon.Serialization.Number)FloorNumber;
				case 1: return (GeneratedCommon.Serialization.Number)StartPlayerLevel;
				default: return default(GeneratedCommon.Serialization.Number);
			}
		}

		void GeneratedCommon.Reflection.IRecordAccessor.Set(int index, object value)
		{
			switch (index)
			{
				case 0: FloorNumber = (int)value; break;
				case 1: StartPlayerLevel = (int)value; break;
			}
		}

		void GeneratedCommon.Reflection.IRecordNumberAccessor.SetNumber(int index, GeneratedCommon.Serialization.Number value)
		{
			switch (index)
			{
				case 0: FloorNumber = (int)value; break;
				// As in Set, indexes beyond 1 are ignored.
				case 1: StartPlayerLevel = (int)value; break;
			}
		}
	}
}
