/*
 * Looks up an inventory item by a typed Id by building an Identity from the Id's integer.
 */
using GeneratedCommon;
using GeneratedCommon.Serialization;
using WelneLio.Inventories;

namespace GeneratedCommon.CommonTypes
{
	/// <remarks>
	/// This is auto-generated code.
	/// </remarks>
	public static partial class InventoryExtensions
	{
		public static T GetItem<T>(this IInventory<T> inventory, Id<T> id)
			where T : IIdentifiable => inventory.GetItem(new(id.Value));
	}
}
