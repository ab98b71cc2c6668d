/*
 * Names of the subfolders that storages open under the root; Keys lists both of them.
 */
namespace BrateVo.DotRike.Game
{
	/// <summary>
	/// 各種ストレージを入れるサブフォルダの名前
	/// </summary>
	public class StorageFolderNames
	{
		public const string SyncResultKey = "SyncResult";
		public const string OptionKey = "Option";

		public static readonly string[] Keys = {SyncResultKey, OptionKey};
	}
}
