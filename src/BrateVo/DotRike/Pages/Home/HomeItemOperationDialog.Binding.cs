/*
 * Binds the item operation dialog: the colored name, the cursed icon, the thumbnail, the
 * comparison text and the master description. The equip button is shown only when the model allows
 * equipping.
 */
using WelneLio;
using BrateVo.DotRike.Common.Thumbnail;

namespace BrateVo.DotRike.Pages.Home
{
	public partial class HomeItemOperationDialog
	{
		/// <summary>アイテムの名前、呪いの印、サムネイル、装備中の物との比較、説明を表示し、装備できないなら装備ボタンを隠します。</summary>
		private void SetBindingThis(HomeItemOperationDialogModel value)
		{
			var item = value.Item;
			_titleText.text = item.ItemMaster.GetDisplayName(item.Value).ToRichText(item.GetFontColor());
			_cursedIconImage.gameObject.SetActive(item.IsCursed);
			_thumbnailControl.DataContext = new ItemThumbnailContentModel(item, value.IsEquipped);
			_comparisonText.text = value.ComparisonText;
			_descriptionText.text = item.ItemMaster.Description;
			// The button is deactivated, not disabled, so it disappears from the layout.
			EquipButton.gameObject.SetActive(value.CanEquip);
		}
	}
}
