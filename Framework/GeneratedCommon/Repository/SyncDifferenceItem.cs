/*
 * Pairs the name of a repository property with one inventory change made to it.
 */
using WelneLio.Inventories;

namespace GeneratedCommon.Repository
{
	/// <summary>リポジトリの 1 つのプロパティ (名前で指定) への 1 つの変更です。</summary>
	public struct SyncDifferenceItem
	{
		public string Name { get; }
		public IInventoryItemChangedArg Change { get; }

		public SyncDifferenceItem(string name, IInventoryItemChangedArg change)
		{
			Name = name;
			Change = change;
		}
	}
}
