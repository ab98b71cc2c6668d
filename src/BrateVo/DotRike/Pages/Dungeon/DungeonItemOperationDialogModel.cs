/*
 * Decides which operations a dungeon item dialog offers and in what order, and prepares the item's
 * thumbnail, name and description. One constructor serves the special target-selection modes; the
 * other serves items in the baggage or lying underfoot. The operation lists come from small
 * iterator methods, and the labels depend on the item's kind and equip state. Each constructor
 * sets Item and IsEquipped before calling Initialize, which reads them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BrateVo.DotRike.Common.Thumbnail;
using GeneratedCommon.Data;
using InGame;

namespace BrateVo.DotRike.Pages.Dungeon
{
	/// <summary>
	/// ダンジョン内のアイテム一つに対する操作 (使う・投げる・置く・拾う・交換…) を選ぶダイアログのモデル。
	/// 結果は選ばれた <see cref="ItemActionType"/> (閉じたら Close)。
	/// </summary>
	public class DungeonItemOperationDialogModel : BindableBase
	{
		/// <summary>
		/// 対象アイテムを選ぶ操作 (ボーナス能力の引き直し・杖の回数増加・識別・解呪・修理) の確認。
		/// Normal なら手持ちアイテムの操作 (足元の情報なし)。
		/// </summary>
		public DungeonItemOperationDialogModel(DungeonItemOperationMode mode, Player player, DungeonItem item)
		{
			Mode = mode;
			Item = item;
			// IsEquipped feeds both the thumbnail mark and the equip or remove label.
			IsEquipped = player.IsEquipItem(item);
			// In Normal mode no foot item is passed, so the third button is always Put rather than
			// Exchange. Every other mode yields a single Use operation.
			Operations = (mode == DungeonItemOperationMode.Normal
				? CreateBaggageOperations(item, IsEquipped, null)
				: CreateModeOperations(mode)).ToArray();
			// Initialize has to run after Item and IsEquipped are assigned, because it reads both.
			Initialize();
		}

		/// <summary>
		/// 手持ちか足元のアイテムの操作。isPutting なら item は足元に置かれているアイテム (拾う・使う・投げる。装備品は拾う・投げる、ゴールドは拾うだけ)、
		/// そうでなければ手持ち (使う・投げる・置く、足元にアイテムがあれば置くの代わりに交換)。
		/// </summary>
		public DungeonItemOperationDialogModel(Player player, DungeonItem item, bool isPutting, Func<FieldItemContentModel> getFootItem)
		{
			Mode = DungeonItemOperationMode.Normal;
			Item = item;
			IsPutting = isPutting;
			// An item lying underfoot is never treated as equipped, so IsEquipItem is asked only
			// about baggage items.
			IsEquipped = !isPutting && player.IsEquipItem(item);
			// A null delegate or a null result both leave FootItem null, and the baggage list then
			// offers Put.
			var foot = getFootItem == null ? null : getFootItem();
			FootItem = foot == null ? null : foot.Item;
			// ToArray runs the iterator once, so Operations stays fixed for the dialog's lifetime.
			Operations = (isPutting
				? CreateFootOperations(item)
				: CreateBaggageOperations(item, IsEquipped, FootItem)).ToArray();
			Initialize();
		}

		public DungeonItemOperationMode Mode { get; private set; }

		/// <summary>操作するアイテム。</summary>
		public DungeonItem Item { get; private set; }

		/// <summary>足元に置かれているアイテムの操作か。</summary>
		public bool IsPutting { get; private set; }

		/// <summary>足元のアイテム (交換の相手)。なければ null。</summary>
		public DungeonItem FootItem { get; private set; }

		public bool IsEquipped { get; private set; }

		public ItemThumbnailContentModel Thumbnail { get; private set; }

		public string ItemName { get; private set; }

		public string Description { get; private set; }

		/// <summary>並べるボタン (上から)。</summary>
		public DungeonItemOperation[] Operations { get; private set; }

		void Initialize()
		{
			Thumbnail = new ItemThumbnailContentModel(Item, IsEquipped);
			ItemName = Item.GetDungeonItemName();
			Description = Item.Desc;
		}

		static IEnumerable<DungeonItemOperation> CreateModeOperations(DungeonItemOperationMode mode)
		{
			// Only RedrawBonusAbility gets its own label; the other modes show the common Use
			// label.
			var label = mode == DungeonItemOperationMode.RedrawBonusAbility
				? TermDefinition.DungeonItemOperationDialog.RedrawBonusAbility
				: TermDefinition.Common.Use;
			yield return new DungeonItemOperation(ItemActionType.Use, label);
		}

		static IEnumerable<DungeonItemOperation> CreateFootOperations(DungeonItem item)
		{
			// Take always comes first. Gold stops there. An equippable foot item gets Take and
			// Throw, and a potion gets Take, Drink and Throw.
			yield return new DungeonItemOperation(ItemActionType.Take, TermDefinition.Common.PickUp);
			if (item.IsGold)
			{
				yield break;
			}
			// 装備品は足元では使えません (使うと足元から消えるため。装備は拾ってから)
			if (!item.CanEquip)
			{
				yield return new DungeonItemOperation(ItemActionType.Use, GetUseLabel(item, false));
			}
			yield return new DungeonItemOperation(ItemActionType.Throw, GetThrowLabel(item));
		}

		static IEnumerable<DungeonItemOperation> CreateBaggageOperations(DungeonItem item, bool isEquipped, DungeonItem footItem)
		{
			// Baggage items always get exactly three operations (Use, Throw, then Exchange or
			// Put), which fills the dialog's three buttons.
			yield return new DungeonItemOperation(ItemActionType.Use, GetUseLabel(item, isEquipped));
			yield return new DungeonItemOperation(ItemActionType.Throw, GetThrowLabel(item));
			if (footItem != null)
			{
				yield return new DungeonItemOperation(ItemActionType.Exchange, TermDefinition.DungeonItemOperationDialog.Exchange);
			}
			else
			{
				yield return new DungeonItemOperation(ItemActionType.Put, TermDefinition.Common.Put);
			}
		}

		/// <summary>使うボタンの名前 (装備品なら装備/はずす、薬なら飲む…)。</summary>
		static string GetUseLabel(DungeonItem item, bool isEquipped)
		{
			// The checks run in order and the first match decides the label, so an equippable item
			// shows Equip or Remove whatever other flags it has.
			if (item.CanEquip)
			{
				return isEquipped ? TermDefinition.Common.RemoveEquipment : TermDefinition.Common.Equipment;
			}
			if (item.IsPotion)
			{
				return TermDefinition.Common.Drink;
			}
			if (item.IsFood)
			{
				return TermDefinition.Common.Food;
			}
			if (item.IsMagic)
			{
				return TermDefinition.Common.Magic;
			}
			if (item.IsWand)
			{
				return TermDefinition.Common.Wand;
			}
			return TermDefinition.Common.Use;
		}

		static string GetThrowLabel(DungeonItem item)
		{
			// Arrows are shot, and everything else is thrown.
			return item.IsArrow ? TermDefinition.Common.Shoot : TermDefinition.Common.Throw;
		}
	}
}
