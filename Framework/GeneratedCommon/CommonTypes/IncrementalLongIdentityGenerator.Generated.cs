/*
 * Issues consecutive longs from a start value, incrementing with Interlocked so concurrent calls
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
	public partial struct IncrementalLongIdentityGenerator : IIdentityGenerator, IIdentityGenerator<long>
	{
		long _id;

		/// <summary>
		/// Holds start minus one so the first Generate returns the start, e.g. 10 then 11; a
		/// default instance yields 1 first.
		/// </summary>
		public IncrementalLongIdentityGenerator(long startId) => _id = startId - 1;
		Identity IIdentityGenerator.Generate() => Generate().ToIdentity();

		public long Generate() => Interlocked.Increment(ref _id);
	}
}
