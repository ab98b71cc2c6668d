/*
 * Issues consecutive Ids from a start value, incrementing with Interlocked so concurrent calls
 * each get a distinct number.
 */
using System.Threading;
using GeneratedCommon;
using GeneratedCommon.Serialization;
using WelneLio.Inventories;

namespace GeneratedCommon.CommonTypes
{
	/// <remarks>
	/// This is auto-generated code.
	/// </remarks>
	public partial struct IncrementalIdentityGenerator<T> : IIdentityGenerator, IIdentityGenerator<global::GeneratedCommon.CommonTypes.Id<T>>
	{
		int _id;

		/// <summary>
		/// Stores start minus one so the first Generate returns the start, e.g. 1 gives 1, 2, 3; a
		/// default instance also yields 1 first.
		/// </summary>
		public IncrementalIdentityGenerator(Id<T> startId) => _id = startId.Value - 1;
		Identity IIdentityGenerator.Generate() => Generate().ToIdentity();

		public Id<T> Generate() => (Id<T>) Interlocked.Increment(ref _id);
	}
}
