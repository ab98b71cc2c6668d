using System.Diagnostics;
using System.Threading.Tasks;

namespace GeneratedCommon.Tasks
{
	public static class TaskApplicationExtensions
	{
		/// <summary>待たずに走らせ、失敗したらその例外を報告します。</summary>
		public static void FireAndForget(this Task task)
		{
			task.ContinueWith(x => Trace.TraceError(x.Exception.ToString()), TaskContinuationOptions.OnlyOnFaulted);
		}
	}
}
