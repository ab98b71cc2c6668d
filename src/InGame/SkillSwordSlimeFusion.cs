/*
 * Enemy skill that fuses the sender with an adjacent enemy. The sender lunges toward the target.
 * Then, under a smoke effect, both are removed and a new enemy with master id Value1 is placed on
 * the target's square with the target's facing.
 */
using System.Collections;
using BrateVo.DotRike;
using ResourceModel = BrateVo.DotRike.ResourceModel;
using UnityEngine;

namespace InGame
{
    /// <summary>
    /// ソードスライム融合
    /// </summary>
    public class SkillSwordSlimeFusion : SkillBase
    {
        public SkillSwordSlimeFusion(Skill skill, SkillOwner skillOwner) : base(skill, skillOwner)
        {
        }

        public override IEnumerator Apply(Enemy sender, CharacterBase target, MainSystem sys)
        {
            // Fusion needs the target on a neighboring square.
            if (!sender.Loc.IsNeighbor(target.Loc))
            {
                yield break;
            }

            // Stops unless the target is the very enemy the system finds on its square.
            if (target != sys.FindEnemy(target.Loc))
            {
                yield break;
            }

            // 頭のある方向 攻撃の見た目が下手なので場合に応じて座標を調整
            float CalcZ()
            {
                // When the target's row is greater than the sender's, the lunge aims at the
                // target's depth minus the character threshold; otherwise it uses the standard
                // attack depth.
                if (sender.Loc.Row < target.Loc.Row)
                {
                    return target.Loc.ToPosition().z - SSCharacter.GetThresholdZ();
                }

                return CharacterUtils.GetAttackPositionZ(sender);
            }

            var targetPosition = Utils.SubstituteZ(target.Position, CalcZ());
            
            sender.PlaySkill(sender.Dir);
            sys.Play(ResourceModel.SoundEffects.EnemyBodyAttack);
            yield return CAction.Move(sender, 0.2f, targetPosition);
            yield return new WaitForSeconds(0.23f);

            var fusionAfterEnemyMasterId = Value1;

            yield return sys.Parallel(
                SSEffect.Smoke(target.ActualPosition),
                Appear(sender, target, fusionAfterEnemyMasterId, target.Loc, target.Dir, sys));
        }

        private IEnumerator Appear(Enemy sender, CharacterBase target, int fusionAfterEnemyMasterId, Loc loc, Dir dir,
            MainSystem sys)
        {
            // The name is read before either death so the message can still use it.
            var senderName = sender.Name;

            sys.Play(ResourceModel.SoundEffects.EnemySlimeFusion);
            yield return new WaitForSeconds(0.2f);

            // The sender is only hidden here; it dies half a second after the message, following
            // the target.
            sender.SetAlpha(0f);
            target.OnDied(DieCauseType.System, sys);

            var fusionAfterEnemy = sys.PlaceEnemy(fusionAfterEnemyMasterId, loc, dir, false);
            // No message is shown if placement fails, but both original enemies are still removed.
            if (fusionAfterEnemy != null)
            {
                sys.Message(string.Format(TermDefinition.DungeonPage.SkillSwordSlimeFusionFormat, senderName,
                    fusionAfterEnemy.Name));
            }

            yield return new WaitForSeconds(0.5f);
            sender.OnDied(DieCauseType.System, sys);
        }
    }
}
