/*
 * Base for enemy slash and arrow acts whose hit and damage arrive already rolled in a
 * DirectDamageResult. Subclasses call StartMoveOnAttack for the lunge, then HitAttack or
 * MissAttack depending on IsHit. HitAttack applies the damage and may follow it with the enemy's
 * additional skill. IsInvalid drops the act once the target is dead or has left the tile the
 * attack was aimed at.
 */
using System.Collections;
using BrateVo.DotRike.ResourceModel;
using UnityEngine;

namespace InGame
{
	/// <summary>
	/// 敵の直接攻撃（斬りつけ・矢）の基底。命中とダメージは Strategy が行動を決めたときに DirectDamageResult として
	/// 先に抽選済みです（リプレイで同じ結果になるように）。
	/// </summary>
	public abstract class ActEnemyAttackBase : ActEnemyBase
	{
		/// <summary>攻撃のときに前へ踏み込む距離（マップチップに対する割合）</summary>
		private const float StepInRate = 0.25f;

		/// <summary>
		/// Holds the hit flag and damage decided before the act runs; nothing here rolls them
		/// again.
		/// </summary>
		private readonly DirectDamageResult _damage;

		protected ActEnemyAttackBase(Enemy enemy, CharacterBase target, Loc targetLoc, DirectDamageResult damage)
			: base(enemy)
		{
			Assert.IsNotNull(target);
			Target = target;
			TargetLoc = targetLoc;
			_damage = damage;
		}

		public CharacterBase Target { get; private set; }

		public Loc TargetLoc { get; private set; }

		public bool IsHit { get { return _damage.IsHit; } }

		protected int Damage { get { return _damage.Damage; } }

		/// <summary>対象が倒れたか、決めたときの場所にいなければ行いません。</summary>
		public override bool IsInvalid()
		{
			if (Target.Hp <= 0)
			{
				return true;
			}

			// The stored result belongs to TargetLoc, so a target that has moved away cancels the
			// act instead of being hit somewhere else.
			return !Target.IsOccupy(TargetLoc);
		}

		/// <summary>命中：ダメージを与え、生きていれば通常攻撃に付く追加効果のスキル（盾を錆びさせる、毒など）を確率でかけます。</summary>
		protected IEnumerator HitAttack(CharacterBase target, MainSystem sys)
		{
			yield return Proc.DirectDamage(Enemy, target, Damage, sys);

			// 封印されていればかからず、かかるかは敵のスキルの発動確率で決まります
			var skill = Enemy.Skill;
			// The conditions short-circuit, so sys.IsFire is asked only when the skill is
			// additional, the target survived the damage and the enemy can use its skill.
			if (skill != null && skill.IsAdditional && target.Hp > 0 && Enemy.CanInvokeSkill() && sys.IsFire(Enemy.SkillInvokeProbability))
			{
				yield return skill.Apply(Enemy, target, sys);
			}
		}

		/// <summary>外れ：MISS を出します。</summary>
		protected IEnumerator MissAttack(CharacterBase target, bool isArrow, MainSystem sys)
		{
			sys.Play(isArrow ? SoundEffects.EnemyArrowMiss : SoundEffects.EnemyAttackMiss);
			yield return EffectAnim.PopupMiss(target);
		}

		/// <summary>攻撃された側が必要なら攻撃した側を向きます。</summary>
		protected void TurnAroundTargetIfNeeded(CharacterBase target, CharacterBase actor, MainSystem sys)
		{
			Utils.TurnAroundTargetIfNeeded(target, actor, sys);
		}

		/// <summary>攻撃の動きに合わせて少し前へ踏み込み、元の位置へ戻ります。</summary>
		protected IEnumerator StartMoveOnAttack()
		{
			var src = Actor.Position;
			var delta = TargetLoc - Actor.Loc;
			var sign = delta.Sign();
			// Row is negated to get the y of the offset; with a sign of Col 1 and Row 0, the enemy
			// moves a quarter chip along +x.
			var offset = new Vector3(sign.Col, -sign.Row) * (Config.ActualMapChipSize * StepInRate);
			// Going out and coming back each take half a walk, so the whole lunge lasts one
			// WalkingDuration.
			var duration = Config.WalkingDuration * 0.5f;

			yield return CAction.Move(Actor, duration, src + offset);
			yield return CAction.Move(Actor, duration, src);
		}
	}
}
