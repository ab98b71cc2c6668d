/*
 * Tracks which characters the player has unlocked and which one was last selected, reading
 * definitions from the parent's master data and player state from its sync repository. Characters
 * whose master has no unlock condition count as unlocked without being stored; any other character
 * counts as unlocked only once its Id is in the repository list that UnlockCharacter appends to.
 */
using System.Linq;
using GeneratedCommon.Repository;
using WelneLio.Inventories;
using BrateVo.DotRike;
using BrateVo.DotRike.Game.Storages;

namespace BrateVo.DotRike.Game.Children
{
	/// <summary>
	/// キャラクター所持に関わるモデル
	/// </summary>
	public class CharacterModel : ChildModelBase
	{
		private MasterRepository Masters
		{
			get { return Parent.Masters; }
		}

		private SyncRepository Repository
		{
			get { return Parent.Repository; }
		}

		/// <summary>
		/// CharacterIdの一覧
		/// </summary>
		public INotifyItemChangedInventory<Id> UnlockedCharacterIds => Repository.UnlockedCharacterIds;

		/// <summary>
		/// 最後に選択されたCharacterMasterId
		/// 何も選択されていない場合は最初の解放済みキャラクターが返ります。
		/// </summary>
		public int LatestSelectedCharacterId
		{
			get
			{
				if (Repository.LatestSelectedCharacterId.Item != null)
				{
					
					return Repository.LatestSelectedCharacterId.Item.Value;
				}
				// With nothing selected, this falls back to the first master character that
				// IsUnlocked accepts, in master order; First throws if there is none.
				return Masters.Characters.First(x => IsUnlocked(x.Id)).Id;
			}
		}

		/// <summary>
		/// キャラクターが解放済みかどうか
		/// 解放条件の無いキャラクターは常に解放済みとみなします。
		/// </summary>
		public bool IsUnlocked(int characterId)
		{
			var master = Masters.GetCharacter(characterId);
			// A character with no master entry skips this shortcut, so it is unlocked only if its
			// Id was stored, for example by an earlier UnlockCharacter call.
			if (master != null && master.UnlockCondition == null)
			{
				return true;
			}
			return Repository.UnlockedCharacterIds.Items.Any(x => x.Value == characterId);
		}

		/// <summary>
		/// キャラクターを解放します。
		/// </summary>
		public void UnlockCharacter(int characterId)
		{
			// もう持ってたらなんもしない
			if (Repository.UnlockedCharacterIds.Items.Any(x => x.Value == characterId))
			{
				return;
			}
			// The new Id is added to the repository immediately, and then the whole player state
			// is written to disk through the parent.
			Repository.ChangeImmediate(new SyncDifferenceItem("UnlockedCharacterIds",
				InventoryItemChangedArg.Add(new Id(characterId))));
			Parent.SaveAll();
		}

		/// <summary>
		/// キャラクター1人で何個アイテムを持てるか
		/// </summary>
		public int GetBaggageCapacity(int characterMasterId)
		{
			return Masters.GetCharacter(characterMasterId).ItemMaxCount;
		}
	}
}
