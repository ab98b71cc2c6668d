/*
 * Holds one item with its equip and storage state for the operation dialog. Every value is set
 * once in the constructor.
 */
using BrateVo.DotRike.Game.Children;

namespace BrateVo.DotRike.Pages.Home
{
	public class HomeItemOperationDialogModel : GeneratedCommon.Data.BindableBase
	{
		private ItemModel _itemModel;

		public Item Item { get; private set; }
		public bool CanEquip { get; private set; }
		public bool IsEquipped { get; private set; }
		/// <summary>
		/// ComparisonText is computed on each read, from the item and the stored item model.
		/// </summary>
		public string ComparisonText { get { return Item.GetComparisonText(_itemModel); } }
		public ItemStorageType SelectionType { get; private set; }

		public HomeItemOperationDialogModel(ItemModel itemModel, Item item, bool canEquip, bool isEquipped, ItemStorageType selectionType)
		{
			_itemModel = itemModel; 
			Item = item;
			CanEquip = canEquip;
			IsEquipped = isEquipped;
			SelectionType = selectionType;
		}
	}
}
