/*
 * Puts one item from the inventory onto the player's tile and records it by item Id.
 */
using System.Collections;
using BrateVo.DotRike;
using BrateVo.DotRike.ResourceModel;
using UnityEngine;

namespace InGame
{
	/// <summary>持ち物を足元に置きます（装備していれば外してから）。</summary>
	public class ActPlayerPutItem : ActPlayerBase
	{
		private readonly DungeonItem _item;

		public ActPlayerPutItem(Player player, DungeonItem item)
			: base(player)
		{
			Assert.IsNotNull(item);
			_item = item;
		}

		protected override IEnumerator Run(MainSystem sys)
		{
			// The item leaves the inventory before the drop, whatever DropItemToFloor returns.
			Player.RemoveItem(_item);

			var loc = Player.Loc;
			var fieldItem = FieldItemFactory.CreateWithDiscovered(_item, loc, Player.IsBlindness);
			sys.Play(SoundEffects.SystemMoveItem);
			// The message is shown only when DropItemToFloor returns true.
			if (sys.DropItemToFloor(loc, fieldItem))
			{
				sys.Message(string.Format(TermDefinition.DungeonPage.ActPlayerPutItemFormat, MessageManager.MessageItemName(_item)));
			}
			yield return new WaitForSeconds(0.2f);
		}

		public override PlayerActRecord ToPlayerActRecord()
		{
			return new PlayerActRecord(PlayerActType.PutOwnItem, Player.Dir, _item.Id);
		}
	}
}
