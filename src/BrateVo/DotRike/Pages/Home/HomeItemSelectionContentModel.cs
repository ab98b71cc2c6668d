/*
 * Holds one listed item with its equipped flag, storage type and selection state for a selection
 * row. SellingPrice is computed on each read from the item's master data.
 */
using System;
using System.Reactive.Subjects;
using GeneratedCommon.Data;

namespace BrateVo.DotRike.Pages.Home
{
	public class HomeItemSelectionContentModel : BindableBase
	{
		private bool _selected;
		public ItemStorageType SelectionType;
		private Subject<Null> _toggleChanged = new Subject<Null>();

		public bool Selected
		{
			get { return _selected; }
			set
			{
				SetProperty(ref _selected, value, "Selected");
				// Fires after SetProperty on every assignment, even when the value is unchanged,
				// so listeners see repeated sets as well.
				_toggleChanged.OnNext(null);
			}
		}

		public IObservable<Null> ToggleChanged { get { return _toggleChanged; } }
		public Item Item { get; private set; }
		public bool IsEquipped { get; private set; }
		public int SellingPrice { get { return Item.ItemMaster.GetSellingPrice(Item.Value); } }

		public HomeItemSelectionContentModel(Item item, bool isEquiped, ItemStorageType selectionType)
		{
			Item = item;
			IsEquipped = isEquiped;
			SelectionType = selectionType;
		}
	}
}
