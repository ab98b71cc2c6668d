/*
 * Binds one item row: the thumbnail with the equipped mark, and the colored display name.
 */
using WelneLio;
using BrateVo.DotRike.Common.Thumbnail;

namespace BrateVo.DotRike.Pages.Home
{
	public partial class DungeonConfirmationItemContent
	{
		/// <summary>持ち物のサムネイル (装備中の印つき) と名前を表示します。</summary>
		private void SetBindingThis(DungeonConfirmationItemContentModel value)
		{
			var item = value.Item;
			_thumbnailControl.DataContext = new ItemThumbnailContentModel(item, value.IsEquiped);
			// The name is the master's display name for the item's Value, wrapped as rich text in
			// the item's font color.
			_itemNameText.text = item.ItemMaster.GetDisplayName(item.Value).ToRichText(item.GetFontColor());
		}
	}
}
