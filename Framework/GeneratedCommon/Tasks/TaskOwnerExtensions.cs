using System;
using System.Threading.Tasks;

namespace GeneratedCommon.Tasks
{
	/// <summary>持ち主 (ビューなど) がまだあるときだけ続きを実行する Then。</summary>
	public static class TaskOwnerExtensions
	{
		/// <summary>結果によらず、終わったときに owner が破棄されていなければ action を実行します。</summary>
		public static async Task Then(this Task task, Action<Task> action, object owner)
		{
			try
			{
				await task;
			}
			catch
			{
				// 結果は action に渡す task で分かります
			}
			if (owner is UnityEngine.Object unityObject && unityObject == null)
				return;
			action(task);
		}
	}
}
