/*
 * Holds the display data for an item thumbnail, built from an owned Item, from a DungeonItem, or
 * from raw category, image and curse values; nothing changes after construction. Only the
 * DungeonItem form sets IsUnidentified, and the raw form leaves IsEquipped false.
 */
using GeneratedCommon.Data;
using InGame;

namespace BrateVo.DotRike.Common.Thumbnail
{
	public class ItemThumbnailContentModel : BindableBase
	{
		public ItemThumbnailContentModel(Item item, bool isEquipped)
		{
			ItemType = item.ItemMaster.Type;
			ImageId = item.ItemMaster.ImageId;
			IsCursed = item.IsCursed;
			IsEquipped = isEquipped;
		}

		public ItemThumbnailContentModel(DungeonItem item, bool isEquipped)
		{
			ItemType = item.Type;
			ImageId = item.ImageId;
			IsEquipped = isEquipped;
			// An unidentified item never shows as cursed: an item that is cursed and unidentified
			// gives IsCursed false and IsUnidentified true.
			IsCursed = item.IsCursed && !item.IsUnidentified;
			IsUnidentified = item.IsUnidentified;
		}

		public ItemThumbnailContentModel(ItemCategoryType itemCategoryType, int imageId, bool cursedIconVisible)
		{
			ItemType = itemCategoryType;
			ImageId = imageId;
			IsCursed = cursedIconVisible;
		}

		public ItemCategoryType ItemType { get; private set; }

		public int ImageId { get; private set; }

		public bool IsEquipped { get; private set; }

		public bool IsCursed { get; private set; }

		public bool IsUnidentified { get; private set; }
	}
}
