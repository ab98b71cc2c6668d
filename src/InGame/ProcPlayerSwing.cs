/*
 * Plays a swing at empty air: the swing sound, then the attack animation, then the walk pose
 * again, one after the other.
 */
using System.Collections;
using BrateVo.DotRike.ResourceModel;

namespace InGame
{
	/// <summary>プレイヤーの素振り (正面に攻撃する相手がいない攻撃)。動きだけで、ゲームの状態は何も変えません。</summary>
	public static class ProcPlayerSwing
	{
		public static IEnumerator Run(Player player, MainSystem sys)
		{
			sys.Play(SoundEffects.PlayerWeaponSwing);
			yield return CharacterUtils.DirectAttackAnimation(player, sys);
			yield return CharacterUtils.RestoreWalk(player);
		}
	}
}
