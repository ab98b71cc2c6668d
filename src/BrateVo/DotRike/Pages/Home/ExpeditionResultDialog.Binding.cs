/*
 * Binds the expedition reward: a message containing the colored item name, a thumbnail, and an
 * effect toggled by the result type.
 */
using WelneLio;
using BrateVo.DotRike.Common.Thumbnail;

namespace BrateVo.DotRike.Pages.Home
{
	public partial class ExpeditionResultDialog
	{
		/// <summary>持ち帰ったアイテムの名前とサムネイルを表示し、レア (Special) なら特別な演出を出します。</summary>
		private void SetBindingThis(ExpeditionResultDialogModel value)
		{
			var item = value.RewardItem;
			var name = item.ItemMaster.GetDisplayName(item.Value).ToRichText(item.GetFontColor());
			_descriptionText.text = string.Format(TermDefinition.ExpeditionResultDialog.AcquireItemMessage, name);
			_thumbnailControl.DataContext = new ItemThumbnailContentModel(item, false);
			// The effect is active only for the Special result type and is turned off for every
			// other type.
			_specialEffect.SetActive(value.ResultType == ResultType.Special);
		}
	}
}
