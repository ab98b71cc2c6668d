/*
 * Raises the strength of the player's equipped shield or weapon. Each subclass takes the item from
 * a Player sender and calls UpgradeInternal. That method rolls for a larger bonus, applies it, and
 * lifts a curse on success. A sender that is not a Player ends with no message at all.
 */
using BrateVo.DotRike.ResourceModel;

namespace InGame {

/// <summary>
/// 装備中の盾または武器を強化する処理
/// </summary>
public abstract class SkillUpgradeEquippedItemBase : SkillBase {

	protected SkillUpgradeEquippedItemBase(BrateVo.DotRike.Skill skill, SkillOwner skillOwner)
		: base(skill, skillOwner) {
	}

	protected System.Collections.IEnumerator UpgradeInternal(DungeonItem equipmentItem, MainSystem sys) {
		bool isSuccess = false;
		if (equipmentItem != null) {
			var name = MessageManager.MessageItemName(equipmentItem);
			if (equipmentItem.CanUpgradeStrength()) {
				var normalUpgradeValue = Value1;
				var superPengMax = Value2;
				var superPengUpgradeValue = Value3;
				// If sys.IsFire succeeds against Value2, Value3 is added; otherwise the normal
				// Value1 is added.
				var addValue = sys.IsFire(superPengMax) ? superPengUpgradeValue : normalUpgradeValue;
				isSuccess = equipmentItem.UpgradeStrength(addValue);
				// メッセージ表示
				if (isSuccess) {
					sys.Play(SoundEffects.EffectGoodness2);
					sys.Message(string.Format(BrateVo.DotRike.TermDefinition.DungeonPage.SkillUpgradeEquippedItemBaseFormat, name));
					// The curse is removed only after a successful upgrade, and its message
					// follows the upgrade message.
					if (equipmentItem.IsCursed) {
						// 「のろい」属性の装備品は、強化された上で属性が無効化される
						equipmentItem.RemoveCurse();
						sys.Msg.RemoveCurse(name);
					}
				}
			}
		}
		// An empty slot, an item that cannot be upgraded, or a false UpgradeStrength all end in
		// the same message.
		if (!isSuccess) {
			sys.Message(BrateVo.DotRike.TermDefinition.DungeonPage.NothingHappened);
		}
		// All the work happens on the first step, and the coroutine yields nothing.
		yield break;
	}

}

/// <summary>
/// 装備中の盾を強化する処理
/// </summary>
public class SkillUpgradeEquippedShield : SkillUpgradeEquippedItemBase {

	public SkillUpgradeEquippedShield(BrateVo.DotRike.Skill skill,
			SkillOwner skillOwner) : base(skill, skillOwner) {
	}

	public override System.Collections.IEnumerator Use(CharacterBase sender, MainSystem sys) {
		var player = sender as Player;
		if (player == null) {
			yield break;
		}
		yield return UpgradeInternal(player.EquippedShield, sys);
	}

}

/// <summary>
/// 装備中の武器を強化する処理
/// </summary>
public class SkillUpgradeEquippedWeapon : SkillUpgradeEquippedItemBase {

	public SkillUpgradeEquippedWeapon(BrateVo.DotRike.Skill skill,
			SkillOwner skillOwner) : base(skill, skillOwner) {
	}

	public override System.Collections.IEnumerator Use(CharacterBase sender, MainSystem sys) {
		var player = sender as Player;
		if (player == null) {
			yield break;
		}
		yield return UpgradeInternal(player.EquippedWeapon, sys);
	}

}

} // namespace InGame
