/*
 * Holds one salvaged item together with its equip flag and the thumbnail and display name derived
 * from it.
 */
using BrateVo.DotRike.Common.Thumbnail;

namespace BrateVo.DotRike.Pages.Dungeon
{
	/// <summary>
	/// 持ち帰ったアイテム一つの行のモデル。
	/// </summary>
	public class DungeonSalvagedItemContentModel
	{
		public DungeonSalvagedItemContentModel(Item item, bool isEquipped)
		{
			Item = item;
			IsEquipped = isEquipped;
			// The thumbnail and the name are computed once here, so later changes to the item are
			// not reflected.
			Thumbnail = new ItemThumbnailContentModel(item, isEquipped);
			DisplayName = item.GetDisplayName();
		}

		public Item Item { get; private set; }

		/// <summary>装備して持ち帰ったか。</summary>
		public bool IsEquipped { get; private set; }

		public ItemThumbnailContentModel Thumbnail { get; private set; }

		public string DisplayName { get; private set; }
	}
}
