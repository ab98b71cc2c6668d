/*
 * Turns the salvaged items into row models and builds the dialog's description, adding a second
 * line about cursed equipment when the flag is set.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GeneratedCommon.Data;

namespace BrateVo.DotRike.Pages.Dungeon
{
	/// <summary>
	/// 冒険の後に持ち帰ったアイテムを見せるダイアログのモデル。
	/// </summary>
	public class DungeonSalvagedItemDialogModel : BindableBase
	{
		public DungeonSalvagedItemDialogModel(IEnumerable<Item> items, Func<Item, bool> isEquipped, bool isEquippedItemCursed)
		{
			// The isEquipped delegate is called once per item, here, and the rows are fixed in an
			// array.
			ContentModels = items
				.Select(x => new DungeonSalvagedItemContentModel(x, isEquipped(x)))
				.ToArray();
			IsEquippedItemCursed = isEquippedItemCursed;
		}

		/// <summary>持ち帰ったアイテム。</summary>
		public DungeonSalvagedItemContentModel[] ContentModels { get; private set; }

		/// <summary>呪われた装備を外して持ち帰ったか (その旨を添えます)。</summary>
		public bool IsEquippedItemCursed { get; private set; }

		/// <summary>説明文。</summary>
		public string Description
		{
			get
			{
				// When the flag is set, the text is the salvaged-items line, then a newline, then
				// the cursed-equipment line; otherwise it is only the first line.
				return IsEquippedItemCursed
					? TermDefinition.DungeonPage.SalvagedItems + "\n" + TermDefinition.DungeonPage.RemoveEquipmentStateOfCursedItems
					: TermDefinition.DungeonPage.SalvagedItems;
			}
		}
	}
}
