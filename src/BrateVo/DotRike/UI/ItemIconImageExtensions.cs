using UnityEngine.UI;

namespace BrateVo.DotRike.UI
{
	/// <summary>
	/// アイテムのアイコンを Image にセットする拡張メソッド (画像は InGame.ResourceLoader が種類と画像 ID から読みます)。
	/// </summary>
	public static class ItemIconImageExtensions
	{
		/// <summary>アイテムマスターのアイコンをセットします。</summary>
		public static void SetItemIcon(this Image image, ItemMaster master)
		{
			// master must not be null. Only its type and image id are used.
			image.SetItemIcon(master.Type, master.ImageId);
		}

		/// <summary>種類と画像 ID のアイコンをセットします。</summary>
		public static void SetItemIcon(this Image image, ItemCategoryType type, int imageId)
		{
			image.SetSprite(InGame.ResourceLoader.LoadItemIconSprite(type, imageId));
		}

		/// <summary>種類ごとのアイコン (フロアのアイテムの絵) をセットします。</summary>
		public static void SetItemIcon(this Image image, ItemCategoryType type)
		{
			// Loads the per-type sprite, not one chosen by an image id.
			image.SetSprite(InGame.ResourceLoader.LoadItemIconSprite(type));
		}
	}
}
