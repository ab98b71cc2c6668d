/*
 * Applies the end-of-turn persistent poison damage to the player: it plays the sound, writes the
 * message, and then runs Proc.DamageSpecial with a Poison cause.
 */
using System.Collections;
using BrateVo.DotRike.ResourceModel;

namespace InGame
{
	/// <summary>
	/// ターンの終わりの持続性の毒によるプレイヤーのダメージ。プレイヤーの行動ではないので、ターンは進めません。
	/// </summary>
	public class ActPlayerPersistentPoison : Act
	{
		/// <summary>
		/// Derives directly from Act, so the player is kept here in its own field.
		/// </summary>
		private readonly Player _player;
		private readonly int _damage;

		public ActPlayerPersistentPoison(Player player, int damage)
			: base(player)
		{
			Assert.IsNotNull(player);
			_player = player;
			_damage = damage;
		}

		public override int ConsumptionActCount
		{
			get { return 0; }
		}

		protected override IEnumerator Run(MainSystem sys)
		{
			var damageCause = new DamageCause(CauseType.Poison, string.Empty);
			sys.Play(SoundEffects.EffectPersistentPoisonDamage);
			sys.Msg.PersistentPoison(_player, _damage);
			yield return Proc.DamageSpecial(_player, _damage, damageCause, sys);
		}
	}
}
